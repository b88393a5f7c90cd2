/*
 * Checks the game's scenes end to end: each test loads a scene by name, advances it with command
 * strings such as "wait 0.5", "press Hard", "click 10 10" or "keydown UpArrow", then reads scene
 * objects, the active scene name, the shared music player's AudioSource and game settings. Timings
 * are cumulative, so each assertion depends on every wait before it in the same test. The music
 * player outlives a Load, which the fade, loop and same-track tests rely on. Expected dialogue is
 * read from the script files in the Data folder beside the test binaries rather than written out
 * here.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Credits;
using Assets.Title;
using CaldeLia.Japi.Json;
using TMPro;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Xunit;

namespace Assets.Tests
{
	public class MenuTests : EngineTest
	{
		/// <summary>
		/// read anew on every use, so a check after Run sees whatever scene the commands just
		/// switched to
		/// </summary>
		static string Scene => SceneManager.ActiveSceneName;

		/// <summary>
		/// looked up on every use instead of cached, so tests always see the player's current clip,
		/// time and volume
		/// </summary>
		static AudioSource Music => MusicPlayer.Player.GetComponent<AudioSource>();

		/// <summary>
		/// resolves against AppContext.BaseDirectory, so the files must be copied to a Data folder
		/// in the test output
		/// </summary>
		static string Data(string file) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file));

		/// <summary>
		/// when no object has that name, the ?. gives null and Assert.IsType fails the test, so
		/// callers always get a real DialogBox
		/// </summary>
		static DialogBox Box(string name) => Assert.IsType<DialogBox>(Named(name)?.GetComponent<DialogBox>());

		[Fact]
		public void LogoFadesInApeJumpsAndLandsHitThenTeamNameThenTitleMenu()
		{
			Load("Logo");
			RectTransform ape = Named("Ape").GetComponent<RectTransform>();
			Run("wait 0.5");
			// at 0.5 seconds the fade must be partly done: an alpha strictly between 0.1 and 0.9
			// rules out both its start and its end
			Assert.InRange(Named("Fadeout").GetComponent<Image>().color.a, 0.1f, 0.9f);
			Run("wait 1.2");
			// at 1.7 seconds in all, the ape is above its landing height of -100 and the team name
			// has not started to show
			Assert.True(ape.anchoredPosition.y > -100);
			Assert.Equal(0, Named("TeamName").GetComponent<TextMeshProUGUI>().color.a);
			Run("wait 3");
			// at 4.7 seconds the ape has landed exactly at -100, switched to its hit sprite, and
			// the team name is fully opaque
			Assert.Equal(-100, ape.anchoredPosition.y);
			Assert.Equal("ApeHit", ape.GetComponent<Image>().sprite.name);
			Assert.Equal(1, Named("TeamName").GetComponent<TextMeshProUGUI>().color.a);
			// by 12.7 seconds the logo scene has moved on by itself
			Run("wait 8");
			Assert.Equal("TitleMenu", Scene);
		}

		[Fact]
		public void TitleMenuPlaysMusicFadesInAndChatters()
		{
			Load("TitleMenu");
			Run("wait 0.5");
			Assert.Equal("Title", MusicPlayer.Player.Clip.name);
			Assert.InRange(Named("FadeIn").GetComponent<Image>().color.a, 0.1f, 0.9f);
			Run("wait 1");
			// at 1.5 seconds the fade-in object is gone, yet no chatter box has opened
			Assert.Null(Named("FadeIn"));
			Assert.Null(Named("Box0"));
			Run("wait 1");
			// at 2.5 seconds the first box shows the first line parsed from the chatter script
			Assert.Equal(JSON.Read<DialogScript>(Data("TitleChatter1.json")).Lines[0].Text, Box("Box0").Text);
		}

		[Fact]
		public void StartButtonSetsTheDifficultyAndLoadsGame()
		{
			Load("TitleMenu");
			Run("press Hard");
			Assert.Equal("Game", Scene);
			// pressing Hard leaves difficulty 3 in the settings that the Game scene reads
			Assert.Equal(3, GameSettings.Get().Difficulty);
		}

		[Fact]
		public void HelpAndCreditsButtonsLoadTheirScenes()
		{
			Load("TitleMenu");
			Run("press HelpButton");
			Assert.Equal("Help", Scene);
			// reloaded because the first press left the Help scene active
			Load("TitleMenu");
			Run("press CreditsButton");
			Assert.Equal("Credits", Scene);
		}

		[Fact]
		public void HelpReturnsToTitleMenuOnClick()
		{
			Load("Help");
			Run("click 100 100");
			Assert.Equal("TitleMenu", Scene);
		}

		[Fact]
		public void CreditsDialoguePlaysAndItsCommandChangesTheScene()
		{
			Load("Credits");
			DialogLine[] lines = JSON.Read<DialogScript>(Data("CreditsDialogue.json")).Lines;
			Run("wait 1.5");
			Assert.Equal(lines[0].Text, Box("Box" + lines[0].Box).Text);
			// the sum of every line's time, formatted with the invariant culture so a decimal
			// comma can't break the command, plays the whole script; the second space-separated
			// word of the last line's command is the scene expected afterwards
			Run("wait " + lines.Sum(l => l.Time).ToString(CultureInfo.InvariantCulture));
			Assert.Equal(lines.Last().Command.Split(' ')[1], Scene);
		}

		[Fact]
		public void BrokenScriptIsLoggedAndNothingPlays()
		{
			Load("Credits");
			// the time field "soon" is not a number, and the script is swapped in before any wait
			// lets the starter read it
			Find<DialogStarter>().Script = new TextAsset("0\tsoon\tHello");
			TextWriter stderr = Console.Error;
			StringWriter log = new StringWriter();
			// errors are captured in memory and the real stream is put back in finally, so a
			// failing Run can't leave later tests writing to the StringWriter
			Console.SetError(log);
			try
			{
				Run("wait 2");
			}
			finally
			{
				Console.SetError(stderr);
			}
			// exactly one non-empty line of error output, with no boxes opened and no talking
			// afterwards
			Assert.Single(log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
			Assert.Null(Named("Box0"));
			Assert.Null(Named("Box1"));
			Assert.False(Find<Dialogue>().Talking);
		}

		[Fact]
		public void EndingPlaysSpeakersSinksBalloonRunsCreditsAndReturnsOnClick()
		{
			Load("Ending");
			// the speakers' lines end with a newline
			Find<global::Credits>().Dialogue = new TextAsset(Data("Ending.txt") + "\n");
			Run("wait 5.2");
			// each line of Ending.txt not starting with "!" is split on tabs into box name,
			// seconds and text; its text is checked, then its time is waited out before the next
			// line
			foreach(string[] line in Data("Ending.txt").Split('\n').Where(l => !l.StartsWith("!")).Select(l => l.Split('\t')))
			{
				Assert.Equal(line[2], Box(line[0]).Text);
				Run("wait " + line[1]);
			}
			// once the speakers are done, the balloon has sunk below a height of 2
			Assert.True(Named("Balloon").transform.position.y < 2);
			TextMeshProUGUI credits = Named("CreditsText").GetComponent<TextMeshProUGUI>();
			string first = credits.text;
			Run("wait 3");
			Assert.NotEmpty(first);
			// the credits text is non-empty at first and differs 3 seconds later, so it is moving
			// on
			Assert.NotEqual(first, credits.text);
			Run("click 10 10");
			Assert.Equal("TitleMenu", Scene);
		}

		[Fact]
		public void PlainTrackLoops()
		{
			Load("Help");
			// after 61 seconds the looping source still plays with its time back between 0.5 and
			// 1.5, so playback has wrapped around to the start
			Run("wait 61");
			Assert.True(Music.loop);
			Assert.True(Music.isPlaying);
			Assert.InRange(Music.time, 0.5f, 1.5f);
		}

		[Fact]
		public void IntroTrackLoopsBetweenItsPoints()
		{
			Load("Game");
			// at 38.5 seconds the position is still 38 to 39; one second later it is 39 to 40, and
			// one more second brings it back to 8 to 9, so the loop end lies between 40 and 41
			Run("wait 38.5");
			Assert.InRange(MusicPlayer.Player.Position, 38, 39);
			// no jump before the loop's end, then on from its start
			Run("wait 1");
			Assert.InRange(MusicPlayer.Player.Position, 39, 40);
			Run("wait 1");
			Assert.InRange(MusicPlayer.Player.Position, 8, 9);
		}

		[Fact]
		public void TrackChangeFadesOutFirst()
		{
			Load("TitleMenu");
			Run("wait 1");
			Load("Ending");
			// 0.5 seconds after the new scene the old Title clip is still on, with its volume part
			// way through fading out
			Run("wait 0.5");
			Assert.Equal("Title", Music.clip.name);
			Assert.InRange(Music.volume, 0.1f, 0.9f);
			// at 1.5 seconds the Ending clip has replaced it at full volume
			Run("wait 1");
			Assert.Equal("Ending", Music.clip.name);
			Assert.Equal(1, Music.volume);
			Assert.True(Music.isPlaying);
		}

		[Fact]
		public void SameTrackKeepsPlaying()
		{
			Load("TitleMenu");
			Run("wait 2");
			float time = Music.time;
			// time only moved on by 1 to 1.2 seconds and volume stayed at 1, so the shared Title
			// track was neither restarted nor faded
			Run("press HelpButton", "wait 1");
			Assert.Equal("Help", Scene);
			Assert.InRange(Music.time, time + 1, time + 1.2f);
			Assert.Equal(1, Music.volume);
		}

		[Theory]
		[InlineData(0, false, Water.WaterMode.Simple)]
		[InlineData(2, false, Water.WaterMode.Refractive)]
		[InlineData(3, true, Water.WaterMode.Refractive)]
		public void LowQualityTurnsOffEffects(int level, bool effects, Water.WaterMode water)
		{
			// set before Load so the scene is built with that level: levels 0 and 2 turn off
			// antialiasing and ambient occlusion, only level 0 also falls back to simple water
			QualitySettings.SetQualityLevel(level);
			Load("Game");
			PostProcessingProfile profile = Find<PostProcessingBehaviour>().profile;
			Assert.Equal(effects, profile.antialiasing.enabled);
			Assert.Equal(effects, profile.ambientOcclusion.enabled);
			Assert.Equal(water, Find<Water>().waterMode);
		}

		[Fact]
		public void ArrowKeysSpinTheWheelAndItsMotionAmountFollowsCapped()
		{
			Load("Wheel");
			Material material = Find<ExampleWheelController>().motionVectorRenderer.material;
			// the shader property's integer id, needed for GetFloat on the material
			int motion = Shader.PropertyToID("_MotionAmount");
			Run("keydown UpArrow", "wait 0.5");
			// 0.5 seconds into holding UpArrow the motion amount is between 0.05 and 0.2, and 2
			// seconds later it is held at the 0.25 cap
			Assert.InRange(material.GetFloat(motion), 0.05f, 0.2f);
			Run("wait 2");
			Assert.Equal(0.25f, material.GetFloat(motion));
			// holding DownArrow for 8 seconds drives it to -0.25, the same cap with the sign
			// turned
			Run("keyup UpArrow", "keydown DownArrow", "wait 8");
			Assert.Equal(-0.25f, material.GetFloat(motion));
		}
	}
}
