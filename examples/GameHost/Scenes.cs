/*
 * Builds each scene from code the way its scene file would: objects, components, their fields,
 * placeholder art and clips, and prefabs that live outside the scene.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Board;
using Assets.Board.IslandTiles;
using Assets.Board.Items;
using Assets.Game;
using Assets.Title;
using Assets.UI;
using Assets.UI.Inventory;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityStandardAssets.Water;

namespace GameHost
{
	public static class Scenes
	{
		/// <summary>
		/// Each builder is stored under its name and run by SceneManager.LoadNow after the previous
		/// scene's unkept roots are destroyed. LoadNow wraps it in EngineLoop.Build, so no Awake
		/// fires until the builder returns, and fields assigned after AddComponent are in place
		/// when Awake runs. Registering a name again keeps only the later builder.
		/// </summary>
		public static void Register()
		{
			SceneManager.RegisterScene("Logo", Logo);
			SceneManager.RegisterScene("TitleMenu", TitleMenu);
			SceneManager.RegisterScene("Help", Help);
			SceneManager.RegisterScene("Credits", CreditsScene);
			SceneManager.RegisterScene("Game", Game);
			SceneManager.RegisterScene("Ending", Ending);
			SceneManager.RegisterScene("Wheel", Wheel);
		}

		static void Logo()
		{
			MainCamera();
			Transform canvas = Canvas();
			ApeHead ape = UI("Ape", canvas, 0, -100).AddComponent<ApeHead>();
			ape.GetComponent<Image>().sprite = Art("Ape");
			ape.NegativeEmotion = Art("ApeHit");
			ape.Sound = new AudioClip("Jump", 0.3f);
			ape.JumpImpulse = 500;
			ape.Gravitation = -1500;
			ape.Jumps = new[] { 1f, 1.2f, 1.4f };
			LogoScript logo = new GameObject("Logo").AddComponent<LogoScript>();
			logo.Ape = ape;
			logo.TeamName = Text("TeamName", canvas, 0, 150, "Lantern Fox Studio");
			// Alpha 0 hides the team name at first, while its object stays active and still
			// awakes.
			logo.TeamName.color = new Color(1, 1, 1, 0);
			logo.SpankImage = Picture("Spank", canvas, 80, -60, Art("Spank"));
			// EngineLoop.Awaken skips objects that are not active in the hierarchy, so the spank
			// image's components awake only when something activates it.
			logo.SpankImage.gameObject.SetActive(false);
			logo.SpankSound = new AudioClip("Spank", 0.5f);
			logo.LogoSound = new AudioClip("LogoJingle", 2f);
			// With no sprite the image is just its colour, here solid black.
			logo.Fadeout = Picture("Fadeout", canvas, 0, 0, null);
			logo.Fadeout.color = Color.black;
		}

		static void TitleMenu()
		{
			MainCamera();
			Transform canvas = Canvas();
			// The black fade-in image is created before the buttons and handed to the music
			// starter, which is the only thing here holding it.
			Music("Title", 0, 0, FadeIn(canvas));
			Text("Title", canvas, 0, 280, "Escape from Sytlanta");
			// Buttons stack 60 apart from y=120 down to -120. The three Game buttons differ only
			// in Difficulty 1, 2 and 3, the others pass 0, and every target name matches one in
			// Register.
			SceneButton("Easy", canvas, 0, 120, "Game", 1);
			SceneButton("Normal", canvas, 0, 60, "Game", 2);
			SceneButton("Hard", canvas, 0, 0, "Game", 3);
			SceneButton("HelpButton", canvas, 0, -60, "Help", 0);
			SceneButton("CreditsButton", canvas, 0, -120, "Credits", 0);
			Dialogue dialogue = new GameObject("Dialogue").AddComponent<Dialogue>();
			dialogue.Boxes = new[] { Box("Box0", canvas, -350, -250), Box("Box1", canvas, 350, -250) };
			Chatter chatter = dialogue.gameObject.AddComponent<Chatter>();
			chatter.Dialogue = dialogue;
			chatter.StartTime = 2;
			chatter.NextScript = 0;
			// Both chatter scripts are read from disk while the scene builds, one JSON and one
			// plain text file.
			chatter.Scripts = new[] { Script("TitleChatter1.json"), Script("TitleChatter2.txt") };
		}

		static void Help()
		{
			MainCamera();
			Transform canvas = Canvas();
			Music("Title", 0, 0, null);
			Text("HelpText", canvas, 0, 0, "Gather four crystals of a kind and open their ruins. Bring all four artifacts back to the camp before the flood takes the island.");
			new GameObject("HelpInput").AddComponent<HelpInput>();
		}

		static void CreditsScene()
		{
			MainCamera();
			Transform canvas = Canvas();
			Music("Title", 0, 0, null);
			Dialogue dialogue = new GameObject("Dialogue").AddComponent<Dialogue>();
			dialogue.Boxes = new[] { Box("Box0", canvas, -350, 0), Box("Box1", canvas, 350, 0) };
			DialogStarter starter = dialogue.gameObject.AddComponent<DialogStarter>();
			starter.Dialogue = dialogue;
			starter.Script = Script("CreditsDialogue.json");
			starter.StartTime = 1;
			// DialogStarter and CreditsLogic sit on the Dialogue's object and are both given that
			// same Dialogue.
			dialogue.gameObject.AddComponent<CreditsLogic>().Dialog = dialogue;
			new GameObject("SceneChangeOnClick").AddComponent<SceneChangeOnClick>().Scene = "TitleMenu";
		}

		static void Ending()
		{
			MainCamera();
			Transform canvas = Canvas();
			Music("Ending", 0, 0, null);
			Credits credits = new GameObject("Credits").AddComponent<Credits>();
			credits.Dialogue = Script("Ending.txt");
			// The three boxes are spaced 400 apart across the top, and Box leaves each inactive
			// until shown.
			credits.Bill = Box("Bill", canvas, -400, 200);
			credits.Dave = Box("Dave", canvas, 0, 200);
			credits.Jon = Box("Jon", canvas, 400, 200);
			credits.CreditsUI = Text("CreditsText", canvas, 0, -250, "");
			credits.Balloon = new GameObject("Balloon");
			// The balloon is a world-space SpriteRenderer, not a canvas element, placed 5 units
			// along z.
			credits.Balloon.transform.position = new Vector3(0, 2, 5);
			credits.Balloon.AddComponent<SpriteRenderer>().sprite = Art("Balloon");
			CreditsPath clouds = new GameObject("Clouds").AddComponent<CreditsPath>();
			clouds.Direction = new Vector3(-0.2f, 0, 0);
		}

		static void Wheel()
		{
			MainCamera();
			GameObject wheel = new GameObject("Wheel");
			wheel.transform.position = new Vector3(0, 0, 5);
			// Because the wheel is active, EngineLoop.Frame steps this Rigidbody each frame before
			// any Start or Update runs.
			wheel.AddComponent<Rigidbody>();
			ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
			controller.acceleration = 20;
			GameObject blur = new GameObject("MotionVectors");
			// Passing false keeps the child's zero local offset, so the motion-vector renderer
			// sits exactly on the wheel.
			blur.transform.SetParent(wheel.transform, false);
			controller.motionVectorRenderer = blur.AddComponent<MeshRenderer>();
			controller.motionVectorRenderer.material = new Material { name = "MotionVectors" };
		}

		static void Game()
		{
			Camera camera = MainCamera();
			camera.transform.position = new Vector3(6, 8, -4);
			camera.transform.rotation = Quaternion.Euler(53, 0, 0);
			// The profile starts with only antialiasing and ambient occlusion enabled;
			// QualityChanger holds this same behaviour together with a Water object.
			PostProcessingBehaviour post = camera.gameObject.AddComponent<PostProcessingBehaviour>();
			post.profile = new PostProcessingProfile();
			post.profile.antialiasing.enabled = true;
			post.profile.ambientOcclusion.enabled = true;
			QualityChanger quality = new GameObject("Quality").AddComponent<QualityChanger>();
			quality.PostProcessing = post;
			quality.Water = new GameObject("Water").AddComponent<Water>();
			new GameObject("EventSystem").AddComponent<EventSystem>();
			Transform canvas = Canvas();
			// The Island track is a 60-second clip (see Music), so the loop points 8 and 40 both
			// fall inside it.
			Music("Island", 8, 40, FadeIn(canvas));

			// AudioSource, Island, IslandSelector and ItemFinder all share this one board object.
			GameObject board = new GameObject("Island");
			board.AddComponent<AudioSource>();
			Island island = board.AddComponent<Island>();
			island.Width = 8;
			island.Height = 12;
			island.Sound_StartDay = new AudioClip("StartDay", 1);
			island.Sound_Dig = new AudioClip("Dig", 0.3f);
			island.Sound_Loot = new AudioClip("Loot", 0.5f);
			board.AddComponent<IslandSelector>().SelectionColors = Enumerable.Range(0, 4).Select(i => new Material { name = "Flood" + i }).ToArray();
			MapCamera mapcamera = camera.gameObject.AddComponent<MapCamera>();
			// Island and MapCamera refer to each other; both links are set before any Awake can
			// run.
			mapcamera.Island = island;
			island.Camera = mapcamera;
			ItemFinder finder = board.AddComponent<ItemFinder>();
			finder.Camera = mapcamera;
			// ItemType values below zero are left out, with the same filter as KeySprites, so
			// ItemTemplates[k] and KeySprites[k] belong to the same item type in ascending enum
			// order.
			finder.ItemTemplates = Enum.GetValues(typeof(ItemType)).Cast<ItemType>().Where(i => i >= 0).Select(LootPrefab).ToArray();
			// Arguments are minimum, maximum, flood chance and rate in that order: Camp gets 1 and
			// 1, Ruins 4 and 4, and Desert a rate of 0.7.
			island.TilePool = new[]
			{
				Tile(BoardType.Camp, 1, 1, 1, 1), Tile(BoardType.Ruins, 4, 4, 1, 1),
				Tile(BoardType.Forest, 0, 40, 1, 1), Tile(BoardType.Green, 0, 40, 1, 1), Tile(BoardType.Desert, 0, 30, 1, 0.7f),
				Tile(BoardType.Cave, 0, 20, 0.5f, 0.4f), Tile(BoardType.Lake, 0, 20, 1.5f, 0.5f), Tile(BoardType.Mountains, 0, 20, 0.5f, 0.5f)
			};
			island.PlayerTiles = Enum.GetValues(typeof(PlayerType)).Cast<PlayerType>().Select(PlayerPrefab).ToArray();
			island.KeySprites = Enum.GetValues(typeof(ItemType)).Cast<ItemType>().Where(i => i >= 0).Select(i => Art(i.ToString())).ToArray();
			// CrystalImages reuses the first four key sprites, those of the four lowest
			// non-negative ItemType values.
			island.CrystalImages = island.KeySprites.Take(4).ToArray();
			island.UnexploredImage = Art("Unexplored");
			// Avatars sit 140 apart starting at x=-560, so index 2 lands at -280; their count
			// follows PlayerTiles.
			island.AvatarSlots = island.PlayerTiles.Select((p, i) => Avatar(canvas, island, p.Type, -560 + i * 140)).ToArray();
			island.FloodLevelUI = Text("FloodLevel", canvas, 560, 320, "");
			island.Help = Text("Help", canvas, 0, -300, "");
			island.Help.gameObject.SetActive(false);

			GameLogic game = new GameObject("GameLogic").AddComponent<GameLogic>();
			game.Island = island;
			// GameLogic holds the FadeBanner component added to the text object, not the text
			// itself.
			game.Banner = Text("Banner", canvas, 0, 200, "").gameObject.AddComponent<FadeBanner>();
			game.GameOverText = Text("GameOver", canvas, 0, 0, "");
			game.GameOverText.gameObject.SetActive(false);
			// GameLogic and Island refer to each other, like Island and MapCamera above.
			island.Game = game;

			InformationUI information = UI("Information", canvas, 0, 0).AddComponent<InformationUI>();
			// The templates are parentless prefab roots from Hint; only the flood warning gets
			// fixed text.
			information.RuinsTemplate = Hint<RuinsInformation>("RuinsInfo", null);
			information.CampTemplate = Hint<CampInformation>("CampInfo", null);
			information.FloodWarningTemplate = Hint<FloodWarning>("FloodWarning", "The flood rises here!");
			island.InformationUI = information;

			PointerInput pointer = camera.gameObject.AddComponent<PointerInput>();
			pointer.Island = island;
			pointer.Canvas = canvas.GetComponent<Canvas>();
			pointer.ActionArc = Arc(canvas, island);
		}

		/// <summary>
		/// Builds one tile prefab whose sprite is named after the type. Its child "Explored" sprite
		/// starts inactive, so that child's components do not awake until it is switched on.
		/// </summary>
		static BoardTile Tile(BoardType type, int minimum, int maximum, float floodchance, float rate)
		{
			GameObject o = new GameObject(type.ToString()).AsPrefab();
			o.AddComponent<SpriteRenderer>().sprite = Art(type.ToString());
			BoardTile tile = o.AddComponent<BoardTile>();
			tile.Type = type;
			tile.MinimumOccurence = minimum;
			tile.MaximumOccurence = maximum;
			tile.FloodChance = floodchance;
			tile.Rate = rate;
			GameObject explored = new GameObject("Explored");
			explored.transform.SetParent(o.transform, false);
			tile.ExploredImage = explored.AddComponent<SpriteRenderer>();
			tile.ExploredImage.sprite = Art("Explored");
			explored.SetActive(false);
			return tile;
		}

		static Player PlayerPrefab(PlayerType type)
		{
			GameObject o = new GameObject(type.ToString()).AsPrefab();
			o.AddComponent<SpriteRenderer>().sprite = Art(type.ToString());
			Player player = o.AddComponent<Player>();
			player.Type = type;
			return player;
		}

		/// <summary>
		/// The object is named after the item plus "Loot", while its sprite uses the bare item
		/// name, the same name as its key sprite.
		/// </summary>
		static Loot LootPrefab(ItemType item)
		{
			GameObject o = new GameObject(item + "Loot").AsPrefab();
			o.AddComponent<SpriteRenderer>().sprite = Art(item.ToString());
			return o.AddComponent<Loot>();
		}

		/// <summary>
		/// The eight item slots form two rows of four, 40 apart: slot 5 gives x = -60 + 1*40 = -20
		/// and y = -90 - 1*40 = -130.
		/// </summary>
		static PlayerAvatar Avatar(Transform canvas, Island island, PlayerType type, float x)
		{
			PlayerAvatar avatar = UI("Avatar" + type, canvas, x, 300).AddComponent<PlayerAvatar>();
			avatar.gameObject.AddComponent<Image>().sprite = Art(type.ToString());
			avatar.Island = island;
			avatar.Selection = Picture("Selected", avatar.transform, 0, 0, Art("Selection")).gameObject;
			avatar.Selection.SetActive(false);
			avatar.Health = Text("Health", avatar.transform, -40, -50, "");
			avatar.ActionPoints = Text("ActionPoints", avatar.transform, 40, -50, "");
			avatar.Items = Enumerable.Range(0, 8).Select(i => Picture("Item" + i, avatar.transform, -60 + i % 4 * 40, -90 - i / 4 * 40, null)).ToArray();
			return avatar;
		}

		/// <summary>
		/// The root has no parent, and its name doubles as the icon's sprite name; a null text
		/// becomes an empty string.
		/// </summary>
		static T Hint<T>(string name, string text) where T : Assets.UI.Hints.InfoIcon
		{
			GameObject o = UI(name, null, 0, 0).AsPrefab();
			T hint = o.AddComponent<T>();
			hint.Image = Picture("Image", o.transform, 0, 0, Art(name));
			hint.Text = Text("Text", o.transform, 0, -40, text ?? "");
			return hint;
		}

		/// <summary>
		/// Move sits at the centre. The three side segments lie about 90 from it, since the square
		/// root of 78² + 45² is about 90, spaced 120 degrees apart. The whole arc starts inactive.
		/// </summary>
		static ArcActions Arc(Transform canvas, Island island)
		{
			ArcActions arc = UI("ActionArc", canvas, 0, 0).AddComponent<ArcActions>();
			arc.Island = island;
			arc.Canvas = canvas.GetComponent<Canvas>();
			arc.MainAction = ArcSegment(arc.transform, ActionType.Move, 0, 0);
			arc.SideActions = new[] { ArcSegment(arc.transform, ActionType.RaiseTile, 78, 45), ArcSegment(arc.transform, ActionType.Loot, 0, -90), ArcSegment(arc.transform, ActionType.Special, -78, 45) };
			arc.gameObject.SetActive(false);
			return arc;
		}

		/// <summary>
		/// Icon and circle both start in InactiveColor, half-transparent white, while LockedColor
		/// is a dimmer grey at the same alpha.
		/// </summary>
		static ArcAction ArcSegment(Transform arc, ActionType type, float x, float y)
		{
			ArcAction action = UI(type.ToString(), arc, x, y).AddComponent<ArcAction>();
			action.Action = type;
			action.InactiveColor = new Color(1, 1, 1, 0.5f);
			action.ActiveColor = Color.white;
			action.LockedColor = new Color(0.3f, 0.3f, 0.3f, 0.5f);
			action.GetComponent<UICircle>().color = action.InactiveColor;
			action.Image = Picture("Icon", action.transform, 0, 0, Art(type.ToString()));
			action.Image.color = action.InactiveColor;
			return action;
		}

		/// <summary>
		/// The camera gets an AudioSource that EngineLoop.Frame advances each frame; each scene
		/// builder makes a fresh one.
		/// </summary>
		static Camera MainCamera()
		{
			GameObject o = new GameObject("Main Camera");
			o.tag = "MainCamera";
			o.AddComponent<AudioSource>();
			return o.AddComponent<Camera>();
		}

		/// <summary>
		/// Returns the root transform that every canvas element in a scene is parented under.
		/// </summary>
		static Transform Canvas()
		{
			GameObject o = UI("Canvas", null, 0, 0);
			o.AddComponent<Canvas>();
			return o.transform;
		}

		static FadeIn FadeIn(Transform canvas)
		{
			Image image = Picture("FadeIn", canvas, 0, 0, null);
			image.color = Color.black;
			return image.gameObject.AddComponent<FadeIn>();
		}

		/// <summary>
		/// Every track is a silent 60-second clip named after the track; a null fade is passed on
		/// as is.
		/// </summary>
		static void Music(string track, float loopstart, float loopend, FadeIn fade)
		{
			BackgroundMusicStarter starter = new GameObject("Music").AddComponent<BackgroundMusicStarter>();
			starter.Track = new AudioClip(track, 60);
			starter.loopstart = loopstart;
			starter.loopend = loopend;
			starter.Fade = fade;
		}

		/// <summary>
		/// The label drops "Button" from the name, so "HelpButton" shows "Help" and "Easy" stays
		/// "Easy".
		/// </summary>
		static void SceneButton(string name, Transform canvas, float x, float y, string scene, int difficulty)
		{
			LoadSceneButton button = UI(name, canvas, x, y).AddComponent<LoadSceneButton>();
			button.gameObject.AddComponent<Image>().sprite = Art("Button");
			button.Scene = scene;
			button.Difficulty = difficulty;
			button.Sound = new AudioClip("Click", 0.2f);
			Text("Label", button.transform, 0, 0, name.Replace("Button", ""));
		}

		/// <summary>
		/// The box starts inactive, so it awakes only once shown; its text gets a 20 by 10 margin
		/// around it.
		/// </summary>
		static DialogBox Box(string name, Transform canvas, float x, float y)
		{
			DialogBox box = UI(name, canvas, x, y).AddComponent<DialogBox>();
			box.Background = Picture("Background", box.transform, 0, 0, Art("Bubble"));
			box.TextObject = Text("Text", box.transform, 0, 0, "");
			box.Margin = new Vector2(20, 10);
			box.gameObject.SetActive(false);
			return box;
		}

		/// <summary>
		/// A null parent makes a root object. Otherwise SetParent with false keeps local values,
		/// and the anchored position set afterwards is relative to that parent.
		/// </summary>
		static GameObject UI(string name, Transform parent, float x, float y)
		{
			GameObject o = new GameObject(name);
			RectTransform rect = o.AddComponent<RectTransform>();
			if(parent != null)
				rect.SetParent(parent, false);
			rect.anchoredPosition = new Vector2(x, y);
			return o;
		}

		static TextMeshProUGUI Text(string name, Transform parent, float x, float y, string text)
		{
			TextMeshProUGUI label = UI(name, parent, x, y).AddComponent<TextMeshProUGUI>();
			label.text = text;
			return label;
		}

		static Image Picture(string name, Transform parent, float x, float y, Sprite sprite)
		{
			Image image = UI(name, parent, x, y).AddComponent<Image>();
			image.sprite = sprite;
			return image;
		}

		/// <summary>
		/// Each call makes a new placeholder sprite, so two calls with the same name give distinct
		/// objects that share the name.
		/// </summary>
		static Sprite Art(string name) => new Sprite { name = name };

		/// <summary>
		/// Reads the file from the Data folder next to the program while the builder runs. A
		/// missing file throws out of Build and out of Frame; Build's finally still awakes what was
		/// already built, but SceneLoaded is not raised.
		/// </summary>
		static TextAsset Script(string file)
			=> new TextAsset(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Data", file))) { name = file };
	}
}
