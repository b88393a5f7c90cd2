/*
 * Spins a rigidbody wheel about its local x axis with the up and down arrow keys, and feeds its
 * scaled spin rate to a material for motion vectors. Start raises the spin cap before Update
 * applies torque and writes the clamped value each frame.
 */
using UnityEngine;
// ReSharper disable PossibleLossOfFraction

public class ExampleWheelController : MonoBehaviour
{
    static class Uniforms
    {
        /// <summary>
        /// The property ID is looked up once and reused every frame instead of passing the string.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    // Editor parameters
    public float acceleration;

    public Renderer motionVectorRenderer;

    // Internal variables
    private Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // The same 100 divides the spin rate in Update, so a full-speed spin maps to 1 before
        // clamping.
        m_Rigidbody.maxAngularVelocity = 100.0f;
    }

    void Update()
    {
        if(Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }

        // Up arrow gives negative x spin, so negating makes forward spin positive: -20 rad/s
        // becomes 0.2, and 40 rad/s becomes -0.4, which is then clamped to -0.25.
        float angularVelocity = -m_Rigidbody.angularVelocity.x / 100;

        if (motionVectorRenderer)
        {
           // Assign motion amount to the material, clamped by Unity's default motion vector length
           // If you're not using a post-processing with a clamp value of 0.5, you need to change this value accordingly
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(angularVelocity, -0.25f, 0.25f));
        }
    }
}
