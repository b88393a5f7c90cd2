/*
 * Plays a scripted ending scene. After a 5 s pause it reads the Dialogue text line by line and
 * shows each line in the speaker's box for that line's time. After the last line it cycles through
 * the credit texts. A "!SinkBalloon" line starts lowering the balloon in parallel. A left click at
 * any moment returns to the title scene.
 */
using System.Collections;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour
{
	void Awake()
	{
		// Keeps the screen from sleeping while the scene plays without input.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public TextAsset Dialogue;
	public DialogBox Bill;
	public DialogBox Dave;
	public DialogBox Jon;
	public TextMeshProUGUI CreditsUI;
	public GameObject Balloon;

	void Start()
	{
		StartCoroutine(PlayDialogue());
	}

	void Update()
	{
		if(Input.GetMouseButtonUp(0))
			SceneManager.LoadScene("TitleMenu");
	}

	IEnumerator PlayDialogue()
	{
		yield return new WaitForSeconds(5);
		// Each line has tab-separated fields: speaker, seconds, text. For example, "Dave", "2.5",
		// "Hi" shows Hi in Dave's box for 2.5 s. Lines are split on '\n' only, so a trailing '\r'
		// from CRLF text stays at the end of the text field.
		string[] lines = Dialogue.text.Split(new[] { '\n' });
		foreach (string line in lines)
		{
			if (string.IsNullOrWhiteSpace(line))
				continue;
			// The balloon coroutine runs on its own, so the next line starts immediately with no
			// wait.
			if (line.StartsWith("!SinkBalloon"))
				StartCoroutine(SinkBalloon());
			else
			{
				string[] data = line.Split(new[] { '\t' });
				// Seconds are parsed with the invariant culture, so "2.5" reads the same on every
				// system locale.
				var time = float.Parse(data[1], CultureInfo.InvariantCulture);
				switch (data[0])
				{
					case "Dave":
						Dave.Show(data[2]);
						break;
					case "Bill":
						Bill.Show(data[2]);
						break;
					case "Jon":
						Jon.Show(data[2]);
						break;
				}
				// An unknown speaker name shows nothing but still waits for its time. Hiding all
				// three boxes afterwards means only one speaker is ever visible at a time.
				yield return new WaitForSeconds(time);
				Bill.Hide();
				Dave.Hide();
				Jon.Hide();
			}
		}

		StartCoroutine(StartCredits());
	}

	IEnumerator SinkBalloon()
	{
		while (Balloon.transform.position.y > -5)
		{
			// The balloon drifts mostly downward at 0.03 units per second and stops once it is
			// below y = -5.
			Balloon.transform.position += new Vector3(0.08f, -0.3f, -0.03f) * 0.1f * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Shows the credit texts one after another. Most are held for 5 s and the long closing note
	/// for 15 s. The last message stays on screen after the coroutine ends.
	/// </summary>
	IEnumerator StartCredits()
	{
		// The title is shown alone for 3 s before the subtitle line is added below it.
		CreditsUI.text = "<size=56>Escape from Sytlanta</size>\r\n ";
		yield return new WaitForSeconds(3);
		CreditsUI.text = "<size=56>Escape from Sytlanta</size>\nby <color=#94C6FF>Lantern Fox Studio</color> for Ludum Dare 38";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>Mara Holt</color>\n<size=40>Modeling</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>Mara Holt</color>\n<size=40>2D Art</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>Mara Holt</color>\n<size=40>Public Relations</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>Pavel Drost</color>\n<size=40>Modeling</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>Pavel Drost</color>\n<size=40>Quality Assurance</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>Kiran Vale</color>\n<size=40>Programming</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>Kiran Vale</color>\n<size=40>Sound Effects</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>Kiran Vale</color>\n<size=40>Music</size>";		
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>https://thenounproject.com/</color>\n<size=40>Additional Icons</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>http://game-icons.net/</color>\n<size=40>Additional Icons</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>http://kenney.nl/</color>\n<size=40>Additional Sound Effects</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<color=#94C6FF>http://www.freesfx.co.uk</color>\n<size=40>Additional Sound Effects</size>";
		yield return new WaitForSeconds(5);
		CreditsUI.text = "<size=32>This game was heavily inspired by the board game \"Forbidden Island\" (created by <color=#94C6FF>Matt Leacock</color>). If you like this game you should probably buy the original board game.</size>";
		yield return new WaitForSeconds(15);
		CreditsUI.text = "You may leave this screen now ...";
		yield return new WaitForSeconds(5);

	}
}
