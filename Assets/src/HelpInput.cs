/*
 * Returns to the title scene on any left mouse release.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HelpInput : MonoBehaviour
{
	void Update()
	{
		if (Input.GetMouseButtonUp(0))
			SceneManager.LoadScene("TitleMenu");
	}
}
