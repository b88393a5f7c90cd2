/*
 * Moves the object every frame by Direction, measured in units per second.
 */
using UnityEngine;

public class CreditsPath : MonoBehaviour
{
	public Vector3 Direction;

	void Update()
	{
		transform.position += Direction * Time.deltaTime;
	}
}
