/*
 * A settings holder found as the root object named Settings, or created if none exists. The object
 * survives scene loads, so Difficulty carries over between scenes.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
	public int Difficulty { get; set; }

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public static GameSettings Get()
	{
		GameObject go = GameObject.Find("/Settings");
		if (go != null)
			return go.GetComponent<GameSettings>();

		go = new GameObject("Settings");
		return go.AddComponent<GameSettings>();
	}
}
