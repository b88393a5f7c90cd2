/*
 * Loads Scene as soon as the left mouse button is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangeOnClick : MonoBehaviour
{
	public string Scene;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
			SceneManager.LoadScene(Scene);
	}
}
