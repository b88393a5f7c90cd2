/*
 * Keeps the screen awake and listens for commands from the Dialogue component. When the first
 * space-separated word is ChangeScene, it loads the scene named by the second word; it ignores
 * other commands.
 */
using Assets.Title;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsLogic : MonoBehaviour
{
	public Dialogue Dialog;
	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Dialog.Command += OnCommand;
	}

	void OnCommand(string command)
	{
		var args = command.Split(' ');
		switch (args[0])
		{
			case "ChangeScene":
				SceneManager.LoadScene(args[1]);
				break;
		}
	}
}
