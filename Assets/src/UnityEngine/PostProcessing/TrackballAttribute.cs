/*
 * Defines a field attribute that names a static method used to draw a trackball for the field in
 * the PostProcessingProfile editor, as in the example below. The attribute stores only the
 * method's name as a string, so the string must match the method's actual name exactly. Renaming
 * the method without updating the argument leaves the string pointing at no method.
 */
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// This attribute exposes a private or public static method in PostProcessingProfile
    /// editor to allow the creation of trackballs.
    /// </summary>
    /// <example>
    /// <code>
    /// [Trackball("DrawLiftGammaGain")]
    /// public Vector4 gain = new Vector4(1f, 1f, 1f, 0f);
    ///
    /// static Vector4 DrawLiftGammaGain(Rect rect, Vector4 value)
    /// {
    ///     [...]
    ///     return value;
    /// }
    /// </code>
    /// </example>
    public sealed class TrackballAttribute : PropertyAttribute
    {
        /// <summary>
        /// The name of the method to use to draw the trackball in the editor.
        /// </summary>
        public readonly string method;

        /// <summary>
        /// The constructor for the attribute.
        /// </summary>
        /// <param name="method">The name of a private static method that will be found automatically.</param>
        public TrackballAttribute(string method)
        {
            this.method = method;
        }
    }
}
