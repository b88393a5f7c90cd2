/*
 * Example host: does the engine's part for the game. It builds the scene named on the command
 * line (default Logo), runs frames and reads commands from standard input, one a line:
 *   wait SECONDS | down X Y [button] | move X Y | up [button] | click X Y | key NAME |
 *   keydown NAME | keyup NAME | press NAME | show [FILTER]
 * The second argument sets the quality level (default 5).
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;

namespace GameHost
{
	public static class Program
	{
		/// <summary>
		/// Length in seconds of every simulated frame, 30 frames per simulated second; each command
		/// advances time only in these steps.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		public static int Main(string[] args)
		{
			Scenes.Register();
			// The quality level is parsed invariantly from the second argument; a non-numeric one
			// throws before any scene loads.
			QualitySettings.SetQualityLevel(args.Length > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 5);
			// Subscribed before the first LoadScene so that load is reported too.
			SceneManager.SceneLoaded += name => Console.WriteLine("scene " + name);
			SceneManager.LoadScene(args.Length > 0 ? args[0] : "Logo");
			EngineLoop.Frame(FrameTime);
			string line;
			// Reads until standard input ends; a failing command prints its message and the loop
			// goes on with the next line.
			while((line = Console.ReadLine()) != null)
			{
				try
				{
					Execute(line);
				}
				catch(Exception e)
				{
					Console.WriteLine("error: " + e.Message);
				}
			}
			return 0;
		}

		/// <summary>
		/// runs frames for that many seconds of game time
		/// </summary>
		public static void Wait(float seconds)
		{
			// Counts whole frames: wait 0.05 runs 2 frames (t = 0 and 0.033), wait 0 runs none.
			for(float t = 0; t < seconds; t += FrameTime)
				EngineLoop.Frame(FrameTime);
		}

		public static void Execute(string line)
		{
			// Runs of spaces split as one, and an empty or blank line does nothing.
			string[] args = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if(args.Length == 0)
				return;
			// Everything after the command word with inner spaces kept, so press and show can take
			// names or filters containing spaces.
			string rest = line.Trim().Substring(args[0].Length).Trim();
			switch(args[0])
			{
				// A missing argument throws IndexOutOfRangeException, which Main prints as an
				// error line.
				case "wait":
					Wait(Number(args[1]));
					break;
				case "down":
					Input.SetMousePosition(new Vector2(Number(args[1]), Number(args[2])));
					// The button defaults to 0 when no third argument is given.
					Mouse(args.Length > 3 ? args[3] : "0", true);
					break;
				case "move":
					Input.SetMousePosition(new Vector2(Number(args[1]), Number(args[2])));
					EngineLoop.Frame(FrameTime);
					break;
				case "up":
					Mouse(args.Length > 1 ? args[1] : "0", false);
					break;
				case "click":
					// A down with button 0 then an up, one frame each.
					Execute("down " + args[1] + " " + args[2]);
					Execute("up");
					break;
				case "key":
					// A full press and release, one frame each.
					Key(args[1], true);
					Key(args[1], false);
					break;
				case "keydown":
					Key(args[1], true);
					break;
				case "keyup":
					Key(args[1], false);
					break;
				case "press":
					Press(rest);
					break;
				case "show":
					Console.Write(Show(rest));
					break;
				default:
					throw new ArgumentException("unknown command " + args[0]);
			}
		}

		static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

		static void Mouse(string button, bool pressed)
		{
			Input.SetMouseButton(int.Parse(button, CultureInfo.InvariantCulture), pressed);
			EngineLoop.Frame(FrameTime);
		}

		static void Key(string name, bool pressed)
		{
			// Key names match KeyCode ignoring case, so space and Space both work; an unknown name
			// throws.
			Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true), pressed);
			EngineLoop.Frame(FrameTime);
		}

		/// <summary>
		/// a click on the active UI object of that name: the pointer is over the UI, and the
		/// object's OnClick runs when the button is released
		/// </summary>
		public static void Press(string name)
		{
			// The first active object with exactly that name, in depth-first order from the scene
			// roots.
			GameObject target = Objects().FirstOrDefault(o => o.name == name);
			if(target == null)
				throw new ArgumentException("nothing active is named " + name);
			// The pointer counts as over the UI for the frames of this press and is cleared
			// afterwards.
			if(EventSystem.current != null)
				EventSystem.current.PointerOverUI = true;
			Input.SetMousePosition(ScreenPosition(target.transform));
			// The down frame runs with the button held; the release is then set without a frame of
			// its own, and OnClick is sent before the frame that sees the release.
			Mouse("0", true);
			Input.SetMouseButton(0, false);
			target.SendMessage("OnClick");
			EngineLoop.Frame(FrameTime);
			if(EventSystem.current != null)
				EventSystem.current.PointerOverUI = false;
		}

		static System.Collections.Generic.IEnumerable<GameObject> Objects()
		{
			return GameObject.Roots.SelectMany(Walk);
		}

		static System.Collections.Generic.IEnumerable<GameObject> Walk(GameObject o)
		{
			// An inactive object ends the walk there, so its children are skipped even when active
			// themselves.
			if(!o.activeSelf)
				yield break;
			yield return o;
			for(int i = 0; i < o.transform.childCount; i++)
				foreach(GameObject child in Walk(o.transform.GetChild(i).gameObject))
					yield return child;
		}

		static Vector2 ScreenPosition(Transform transform)
		{
			// UI elements use their rect's screen position; other objects are projected through
			// the main camera, giving zero without a camera and NaN when behind it.
			if(transform is RectTransform rect)
				return RectTransformUtility.GetScreenPosition(rect);
			Camera camera = Camera.main;
			Vector3 screen = camera == null ? Vector3.zero : camera.WorldToScreenPoint(transform.position);
			return screen.z > 0 ? (Vector2)screen : new Vector2(float.NaN, float.NaN);
		}

		/// <summary>
		/// Names joined with slashes from the root, e.g. Canvas/Panel/Button.
		/// </summary>
		static string Path(Transform transform)
			=> transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;

		/// <summary>
		/// active objects whose path contains the filter: path, world and screen position, text,
		/// sprite, material, playing clip, effects and colour
		/// </summary>
		public static string Show(string filter)
		{
			StringBuilder text = new StringBuilder();
			foreach(GameObject o in Objects())
			{
				string path = Path(o.transform);
				// Plain substring match on the full path; an empty filter matches every active
				// object.
				if(!path.Contains(filter))
					continue;
				Vector2 screen = ScreenPosition(o.transform);
				text.Append(path).Append(" world ").Append(o.transform.position).Append(" screen ").Append(screen);
				TextMeshProUGUI label = o.GetComponent<TextMeshProUGUI>();
				if(label != null)
					text.Append(" text \"").Append(label.text.Replace("\n", "\\n")).Append('"');
				Image image = o.GetComponent<Image>();
				if(image != null && image.sprite != null)
					text.Append(" sprite ").Append(image.sprite.name);
				SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
				if(sprite != null && sprite.sprite != null)
					text.Append(" sprite ").Append(sprite.sprite.name);
				MeshRenderer renderer = o.GetComponent<MeshRenderer>();
				if(renderer != null && renderer.material != null)
				{
					text.Append(" material ").Append(renderer.material.name);
					foreach(string property in renderer.material.Floats)
						text.Append(' ').Append(property);
				}
				AudioSource audio = o.GetComponent<AudioSource>();
				if(audio != null && audio.isPlaying)
					text.Append(" playing ").Append(audio.clip.name).Append(string.Format(CultureInfo.InvariantCulture, " at {0:F2}s volume {1:F2}", audio.time, audio.volume));
				PostProcessingBehaviour post = o.GetComponent<PostProcessingBehaviour>();
				if(post != null && post.profile != null)
					text.Append(" antialiasing ").Append(post.profile.antialiasing.enabled).Append(" ambient occlusion ").Append(post.profile.ambientOcclusion.enabled);
				Water water = o.GetComponent<Water>();
				if(water != null)
					text.Append(" water ").Append(water.waterMode);
				Graphic graphic = o.GetComponent<Graphic>();
				if(graphic != null)
					text.Append(" color ").Append(graphic.color);
				// One line per matching object, parts appended only for the components it has.
				text.AppendLine();
			}
			return text.ToString();
		}
	}
}
