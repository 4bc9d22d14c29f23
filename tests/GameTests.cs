/*
 * Checks the game end to end through Program.Start and Program.Handle, as a player at the console
 * would. It then reads the engine's state: active flags, texts, scroll positions, animator bools,
 * audio sources and the static singletons. Each test begins with Program.Start, which resets the
 * engine, so no test relies on another's leftovers. Expected volumes, stars and positions follow
 * from the values BuildLoader and BuildTitle set.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using MelsaVo.Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelsaVo.Tests
{
	public class GameTests
	{
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern int GetWindowText(System.IntPtr hwnd, StringBuilder text, int size);

		private static GameObject Find(string name) => GameObject.Find(name);
		private static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;
		/// <summary>
		/// Looks the key up among both tracks and sounds; a key in neither, such as Blank, makes
		/// First throw.
		/// </summary>
		private static AudioSource Source(AudioKey key) => AudioController.Instance.Tracks.Concat(AudioController.Instance.Sounds).First(a => a.Key == key).Source;

		/// <summary>
		/// Selects World 1 and requests its open Level1. Of the two frames, the first ends by
		/// loading the pending Gameplay scene and the second runs Start on its behaviours.
		/// </summary>
		private static void StartInGameplay()
		{
			Program.Start();
			Program.Handle("World1 OnMouseDown");
			Program.Handle("Level1 RequestLoadLevel");
			Program.Handle("wait 0.04");
		}

		[Fact]
		public void StartReportsAllReadyLoadsTitlePlaysItsTrackAndSetsTheWindowTitle()
		{
			Program.Start();
			LoaderController loader = LoaderController.Instance;
			Assert.True(loader.SplashScreenReady && loader.GameReady && loader.PlayerReady && loader.OptionsReady && loader.AudioReady && loader.LoadingScreenReady);
			Assert.Equal(Scenes.Title, ScenesController.GetActiveSceneName());
			Assert.True(Source(AudioKey.TitleTrack).isPlaying);
			// 0.5 is the title track's own level and 0.8 the MusicVolume set in BuildLoader.
			Assert.Equal(0.5f * 0.8f, Source(AudioKey.TitleTrack).volume);
			StringBuilder title = new StringBuilder(256);
			GetWindowText(System.IntPtr.Zero, title, title.Capacity);
			Assert.Equal("Picture Puzzles", title.ToString());
		}

		[Fact]
		public void TextsComeFromStringsXmlAndMissingKeysGiveTheKey()
		{
			Program.Start();
			Assert.Equal("Meadow", Localizator.GetText("world_1_name"));
			Assert.Equal("no_such_key", Localizator.GetText("no_such_key"));
			Assert.Equal("Stars: 5 of 3", Localizator.GetRegexText("Stars: X. of 3", "X", "5"));
			Assert.Equal("PAINT THE GRID", Text("TitleLabel"));
		}

		[Fact]
		public void SelectingAWorldShowsItsLevelsScrollsAndSetsTheAnimator()
		{
			Program.Start();
			Assert.True(Find("Layer1").activeSelf);
			Assert.False(Find("Layer2").activeSelf);
			Assert.False(Find("World1Lock").activeSelf);
			Assert.True(Find("World3Lock").activeSelf);

			Program.Handle("World1 OnMouseDown");
			Assert.Equal(1, PlayerController.Instance.CurrentPlayerData.CurrentWorld);
			// World 1's data is 3, 0, −1 stars: Level1 completed with its third star shown, Level2
			// open with none, Level3 locked.
			Assert.True(Find("Level1Completed").activeSelf && Find("Level1Star3").activeSelf);
			Assert.True(Find("Level2Open").activeSelf && !Find("Level2Star1").activeSelf);
			Assert.True(Find("Level3Locked").activeSelf);
			Assert.Equal("Sunflower", Text("Level2Name"));
			Assert.Equal("Level 2", Find("Level2Image").GetComponent<Image>().sprite.name);
			Assert.Equal("MEADOW", Text("LevelWindowHead"));
			// 600 is Slot3's y of −600, negated by ScrollTo.
			Assert.Equal(600, Find("Content").GetComponent<RectTransform>().anchoredPosition.y);
			Assert.True(Find("Map").GetComponent<Animator>().GetBool("Is World 1"));

			Program.Handle("Map DeselectWorld");
			Assert.False(Find("Map").GetComponent<Animator>().GetBool("Is World 1"));
		}

		[Fact]
		public void SelectingAWorldScrollsToTheLevelBeforeItsFirstLockedOne()
		{
			Program.Start();
			Program.Handle("World2 OnMouseDown");
			// 200 is Slot1's y of −200, negated; World 2's data 0, −1, −1 leaves only Level1 open.
			Assert.Equal(200, Find("Content").GetComponent<RectTransform>().anchoredPosition.y);
			Assert.True(Find("Level1Open").activeSelf && !Find("Level1Star1").activeSelf);
		}

		[Fact]
		public void ALockedWorldShowsItsWindowWhichBlocksWorldClicksUntilHidden()
		{
			Program.Start();
			Program.Handle("World3 OnMouseDown");
			Assert.True(Find("WorldLockWindow").activeSelf);
			Program.Handle("wait 0.02");
			Program.Handle("World1 OnMouseDown");
			// The click on World1 is ignored while the lock window shows, even after a frame has
			// passed.
			Assert.Null(MapController.Instance.CurrentWorld);

			// "false" is parsed as a bool and delivered as a message, so it reaches a
			// SetActive(bool) method on the window's component. GameObject.SetActive is no message
			// target.
			Program.Handle("WorldLockWindow SetActive false");
			Program.Handle("World1 OnMouseDown");
			Assert.Equal(1, MapController.Instance.CurrentWorld.Id);
		}

		[Fact]
		public void MapLayersOptionsAndBackToTitle()
		{
			Program.Start();
			Program.Handle("Map EnableUILayer 2");
			Assert.True(Find("Layer2").activeSelf);
			Program.Handle("Map DisableUILayer 2");
			Assert.False(Find("Layer2").activeSelf);
			Program.Handle("Map EnableOptions");
			Assert.True(Find("OptionsWindow").activeSelf);

			MapController map = MapController.Instance;
			Program.Handle("Map BackToTitle");
			// One frame runs the pending load, which destroys the old Map and builds a new one,
			// hence a different Instance.
			Program.Handle("wait 0.02");
			Assert.NotSame(map, MapController.Instance);
			Assert.Equal(Scenes.Title, ScenesController.GetActiveSceneName());
		}

		[Fact]
		public void AnOpenLevelIsSavedAndLoadsGameplayButALockedOneDoesNothing()
		{
			Program.Start();
			Program.Handle("World1 OnMouseDown");
			Program.Handle("Level3 RequestLoadLevel");
			Program.Handle("wait 0.02");
			Assert.Equal(Scenes.Title, ScenesController.GetActiveSceneName());

			Program.Handle("Level2 RequestLoadLevel");
			Program.Handle("wait 0.02");
			Assert.Equal(2, PlayerController.Instance.CurrentPlayerData.CurrentLevel);
			Assert.Equal(1, PlayerController.Instance.CurrentPlayerData.CurrentWorld);
			Assert.Equal(Scenes.Gameplay, ScenesController.GetActiveSceneName());
		}

		[Fact]
		public void OnlyThePlayersBackgroundIsShown()
		{
			Program.Start();
			Assert.False(Find("Background1").activeSelf);
			Assert.True(Find("Background2").activeSelf);
		}

		[Fact]
		public void GameplayRotatesTracksWithoutRepeatsUntilTitlePlaysItsTrackAgain()
		{
			StartInGameplay();
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			// Output is captured because the engine prints each "plays" line to Console.Out. 40 s
			// is 2000 frames, and with gameplay tracks of 3 to 6 s at least eight plays are
			// expected.
			Program.Handle("wait 40");
			Console.SetOut(console);
			string[] plays = output.ToString().Split('\n').Where(line => line.EndsWith(" plays")).ToArray();
			Assert.True(plays.Length >= 8);
			Assert.All(plays, line => Assert.Matches("^GameplayTrack[123] plays$", line));
			for (int i = 1; i < plays.Length; i++)
			{
				Assert.NotEqual(plays[i - 1], plays[i]);
			}
			AudioObject track = AudioController.Instance.CurrentTrack;
			Assert.True(track.Source.isPlaying);
			Assert.Equal(track.Volume * 0.8f, track.Source.volume);

			ScenesController.LoadSceneAsync(Scenes.Title);
			Program.Handle("wait 10");
			Assert.Equal(AudioKey.TitleTrack, AudioController.Instance.CurrentTrack.Key);
			Assert.True(Source(AudioKey.TitleTrack).isPlaying);
		}

		[Fact]
		public void SoundsPlayOnceAtTheirVolumeAndEndingsLowerTheMusicForAWhile()
		{
			Program.Start();
			Options.Instance.SoundVolume = 0.5f;
			AudioController.PlaySound(AudioKey.Click);
			// 0.3 × 0.5 = 0.15, the click's own level times the SoundVolume just set.
			Assert.Equal(0.3f * 0.5f, Source(AudioKey.Click).volume);
			Program.Handle("wait 0.1");
			AudioController.PlaySound(AudioKey.Click);
			Program.Handle("wait 0.12");
			// The clip lasts 0.2 s. 0.22 s have passed since the first play but only 0.12 s since
			// the second, so this holds only if the second PlaySound, made while the click still
			// played, did not restart it.
			Assert.False(Source(AudioKey.Click).isPlaying);
			AudioController.PlaySound(AudioKey.Star1);
			AudioController.StopSound(AudioKey.Star1);
			Assert.False(Source(AudioKey.Star1).isPlaying);

			AudioSource music = Source(AudioKey.TitleTrack);
			AudioController.PlaySound(AudioKey.LevelComplete);
			// The title music is 0.5 × 0.8 = 0.4, and LevelComplete lowers it to 0.3 of that,
			// 0.12.
			Assert.Equal(0.4f * 0.3f, music.volume, 5);
			Program.Handle("wait 1");
			AudioController.PlaySound(AudioKey.Gameover);
			Assert.Equal(0.4f * 0.3f, music.volume, 5);
			Program.Handle("wait 1.5");
			Assert.Equal(0.4f, music.volume, 5);
		}

		[Fact]
		public void ThePauseWindowPausesTheMusicUntilHiddenOrDestroyed()
		{
			StartInGameplay();
			AudioSource music = AudioController.Instance.CurrentTrack.Source;
			Program.Handle("PauseWindow SetActive true");
			Assert.False(music.isPlaying);
			Assert.True(Game.AnyWindowActive);
			Program.Handle("PauseWindow SetActive false");
			Assert.True(music.isPlaying);

			Program.Handle("PauseWindow SetActive true");
			// Object.Destroy is static and messages only reach instance methods, so this calls a
			// Destroy method of the window's own class. Find then gives null because destroyed
			// objects leave the engine's list at once.
			Program.Handle("PauseWindow Destroy");
			Assert.True(music.isPlaying);
			Assert.False(Game.AnyWindowActive);
			Assert.Null(Find("PauseWindow"));
		}

		[Fact]
		public void HoverScalesTheButtonAndPulsateSwingsItFrameByFrame()
		{
			StartInGameplay();
			Transform button = Find("HintButton").transform;
			Program.Handle("HintButton OnMouseEnter");
			Assert.True(button.localScale == new Vector3(1.1f, 1.1f, 1.1f));
			Program.Handle("HintButton OnMouseExit");
			Assert.True(button.localScale == new Vector3(1, 1, 1));

			// MoveTowards steps 0.025 along the diagonal, so each way takes 7 steps.
			Program.Handle("HintButton Pulsate");
			// The diagonal from scale 1 to 1.1 is 0.1 × √3 ≈ 0.173, and 0.12 s is six frames.
			// StartCoroutine runs a routine to its first yield at once, which allows the seventh
			// step.
			Program.Handle("wait 0.12");
			Assert.True(button.localScale == new Vector3(1.1f, 1.1f, 1.1f));
			Program.Handle("wait 0.16");
			Assert.True(button.localScale == new Vector3(1, 1, 1));
			Program.Handle("wait 0.04");
			// One step up from 1 adds 0.025 / √3 ≈ 0.0144 to each axis, giving x ≈ 1.014.
			Assert.InRange(button.localScale.x, 1.01f, 1.02f);
		}

		[Fact]
		public void AnimationEventsFireByIndexAndOnlyTheFirstOfAName()
		{
			StartInGameplay();
			Program.Handle("Effects EnableEvent 0");
			Assert.True(Find("Spark").activeSelf);
			Program.Handle("Effects EnableEvent 1");
			Assert.False(Find("Spark").activeSelf);
			// Index 2 is the Fail entry, which plays Gameover.
			Program.Handle("Effects EnableCustomEvent 2");
			Assert.True(Source(AudioKey.Gameover).isPlaying);

			Program.Handle("Effects EnableCustomWithName Star");
			// Of the two Star entries only the first fired: the second would have hidden Spark
			// again.
			Assert.True(Find("Spark").activeSelf);
			Assert.True(Source(AudioKey.Star1).isPlaying);
			// No entry has this name. Outside Main nothing catches, so an exception here would
			// fail the test.
			Program.Handle("Effects EnableCustomWithName Nothing");

			Program.Handle("Effects Disable");
			Assert.False(Find("Effects").activeSelf);
			Program.Handle("Effects Enable");
			Assert.True(Find("Effects").activeSelf);
		}
	}
}
