/*
 * Runs the game's scripts without the Unity player. Start registers a builder for each Scenes
 * value with Host, loads Loader and runs two frames. Main then feeds each console line to Handle,
 * which either advances time or sends a message, with a parsed argument, to an object found by
 * name. Each builder makes its objects through Make, which keeps them hidden and listed in made.
 * It wires their references through properties, or through Set for private serialized fields, and
 * ends with ShowMade, so no behaviour wakes before what it refers to is filled in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MelsaVo.Example
{
	/// <summary>
	/// Does the engine's part: builds each scene of the game's own classes as Unity's scene loading would, runs
	/// frames, and sends each typed line to an object as the message a click, a hover or a button would send.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Objects made since the last ShowMade, each with the active state it should end in. Every
		/// builder must end with ShowMade, or its leftovers would be shown by the next scene's
		/// builder.
		/// </summary>
		private static List<(GameObject gameObject, bool shown)> made = new List<(GameObject, bool)>();

		public static void Main()
		{
			Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				try
				{
					Handle(line);
				}
				catch (Exception exception)
				{
					// As Unity logs an exception and goes on.
					Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
				}
			}
		}

		/// <summary>
		/// Starts the game afresh in the Loader scene, then runs the frame that loads Title and the one that
		/// starts it.
		/// </summary>
		public static void Start()
		{
			Host.Reset();
			// The keys are the Scenes names because ScenesController loads by scene.ToString() and
			// Host.Load looks that name up here. A Scenes value with no builder fails with
			// KeyNotFoundException when it is loaded.
			Host.Register(Scenes.Loader.ToString(), BuildLoader);
			Host.Register(Scenes.Title.ToString(), BuildTitle);
			Host.Register(Scenes.Gameplay.ToString(), BuildGameplay);
			Host.Load(Scenes.Loader.ToString());
			Host.Advance(2 * Host.FrameTime);
		}

		/// <summary>
		/// Handles "object method [value]" or "wait seconds".
		/// </summary>
		public static void Handle(string line)
		{
			// Gives at most three words, so a value may itself hold spaces: "a b c d" gives the
			// value "c d". Repeated spaces make no empty words.
			string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			// A lone "wait" lands here too. A malformed number after wait makes float.Parse throw,
			// which Main prints. Find also returns hidden objects, so a hidden window can still be
			// sent SetActive true.
			if (words.Length == 1) Console.WriteLine("usage: <object> <method> [value], or wait <seconds>");
			else if (words[0] == "wait") Host.Advance(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if (GameObject.Find(words[0]) == null) Console.WriteLine("no object named " + words[0]);
			else if (words.Length == 2) GameObject.Find(words[0]).SendMessage(words[1]);
			else GameObject.Find(words[0]).SendMessage(words[1], Parse(words[2]));
		}

		/// <summary>
		/// Tries bool, then int, then float, and otherwise keeps the text: "true" gives a bool, "2"
		/// an int, "0.5" a float and "Star" a string. The engine's message sender converts the
		/// value to the parameter's type, so an int still reaches a float parameter.
		/// </summary>
		private static object Parse(string text)
		{
			if (bool.TryParse(text, out bool flag)) return flag;
			if (int.TryParse(text, out int number)) return number;
			if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) return value;
			return text;
		}

		private static void BuildLoader()
		{
			LoaderController loader = Make("Loader").AddComponent<LoaderController>();
			Set(loader, "splashScreen", Make("SplashScreen").AddComponent<SplashScreenController>());
			Set(loader, "game", Make("Game").AddComponent<Game>());

			PlayerController player = Make("Player").AddComponent<PlayerController>();
			// CurrentBack is 1-based, so Title shows Background2 and hides Background1. World 3 is
			// closed, so its lock sign stays shown.
			player.CurrentPlayerData = new PlayerData
			{
				CurrentBack = 2,
				// Stars per level; -1 is a locked level.
				WorldsData = new List<WorldData> { World(1, true, 3, 0, -1), World(2, true, 0, -1, -1), World(3, false, -1, -1, -1) }
			};
			Set(loader, "playerController", player);

			// The tests expect each track's volume to be its own level times this 0.8, e.g. 0.5 ×
			// 0.8 = 0.4 for the title track. The window is parented to Options, so it is kept
			// across scene loads once Options marks its object.
			Options options = Make("Options").AddComponent<Options>();
			options.MusicVolume = 0.8f;
			options.SoundVolume = 1;
			options.OptionsWindow = Make("OptionsWindow", options.transform, false).AddComponent<Window>();
			Set(loader, "options", options);

			// Every Sound call adds another AudioSource to the Audio object, and each AudioObject
			// holds its own, since GetComponent would only find the first. The length is the
			// clip's seconds, after which the source no longer counts as playing.
			AudioController audio = Make("Audio").AddComponent<AudioController>();
			audio.Tracks = new List<AudioObject>
			{
				Sound(audio, AudioKey.TitleTrack, 0.5f, 60),
				Sound(audio, AudioKey.GameplayTrack1, 0.6f, 3),
				Sound(audio, AudioKey.GameplayTrack2, 0.7f, 4),
				Sound(audio, AudioKey.GameplayTrack3, 0.9f, 5),
				Sound(audio, AudioKey.GameplayTrack4, 0.4f, 6),
			};
			audio.Sounds = new List<AudioObject>
			{
				Sound(audio, AudioKey.Click, 0.3f, 0.2f),
				Sound(audio, AudioKey.LevelComplete, 0.9f, 3),
				Sound(audio, AudioKey.Gameover, 0.8f, 2),
				Sound(audio, AudioKey.Star1, 0.6f, 1),
			};
			audio.Blank = Sound(audio, AudioKey.Blank, 0, 0);
			Set(loader, "audio", audio);

			Set(loader, "loadingScreen", Make("LoadingScreen").AddComponent<LoadingScreen>());
			// ShowMade activates in creation order, so Loader wakes first, and nothing wakes
			// before all the Set calls above.
			ShowMade();
		}

		private static void BuildTitle()
		{
			MapController map = Make("Map").AddComponent<MapController>();
			map.Animator = map.gameObject.AddComponent<Animator>();
			map.UILayersObjects = new List<GameObject> { Make("Layer1"), Make("Layer2") };

			map.Worlds = new List<MapWorld>();
			// lockSign and world are declared inside the loop, so each iteration's lambdas capture
			// that world's own sign and component.
			for (int w = 1; w <= 3; w++)
			{
				MapWorld world = Make("World" + w).AddComponent<MapWorld>();
				GameObject lockSign = Make("World" + w + "Lock");
				world.Id = w;
				world.Animator = world.gameObject.AddComponent<Animator>();
				world.OpenStateEvent = Event(() => lockSign.SetActive(false));
				world.CloseStateEvent = Event(() => lockSign.SetActive(true));
				world.OnMouseEnterEvent = Event(() => world.PlayAnimation("Hover"));
				world.OnMouseExitEvent = Event(() => world.PlayAnimation("Idle"));
				map.Worlds.Add(world);
			}

			// Slots sit at y = −200 × l under Content, and ScrollRectMover sets Content to the
			// negated slot position: Slot3 gives (0, 600), Slot1 gives (0, 200).
			ScrollRect scrollRect = Make("LevelScroll").AddComponent<ScrollRect>();
			scrollRect.content = Make("Content").AddComponent<RectTransform>();
			map.LevelWindowScrollRectMover = scrollRect.gameObject.AddComponent<ScrollRectMover>();
			map.LevelWindowScrollRectMover.ScrollRect = scrollRect;

			map.Levels = new List<MapLevel>();
			for (int l = 1; l <= 3; l++)
			{
				RectTransform slot = Make("Slot" + l, scrollRect.content).AddComponent<RectTransform>();
				slot.anchoredPosition = new Vector2(0, -200 * l);
				string name = "Level" + l;
				MapLevel level = Make(name, slot).AddComponent<MapLevel>();
				level.Id = l;
				level.Data = new LevelData();
				level.StatesObjects = new List<GameObject> { Make(name + "Locked", null, false), Make(name + "Open", null, false), Make(name + "Completed", null, false) };
				level.StarsObjects = new List<GameObject> { Make(name + "Star1", null, false), Make(name + "Star2", null, false), Make(name + "Star3", null, false) };
				level.LevelImage = Make(name + "Image").AddComponent<Image>();
				level.LevelNameText = Make(name + "Name").AddComponent<TMP_Text>();
				map.Levels.Add(level);
			}

			map.LevelWindowHeadText = Make("LevelWindowHead").AddComponent<TMP_Text>();
			map.WorldLockWindow = Make("WorldLockWindow", null, false).AddComponent<Window>();
			map.NoCurrencyWindow = Make("NoCurrencyWindow", null, false).AddComponent<Window>();

			BackgroundController background = Make("Background").AddComponent<BackgroundController>();
			background.BackgroundsObjects = new List<GameObject> { Make("Background1"), Make("Background2") };

			LocalizationModule titleLabel = Make("TitleLabel").AddComponent<LocalizationModule>();
			titleLabel.Key = "title_label";
			titleLabel.LocalizableText = titleLabel.gameObject.AddComponent<TMP_Text>();
			titleLabel.ToLower = true;
			ShowMade();
		}

		private static void BuildGameplay()
		{
			Make("PauseWindow", null, false).AddComponent<WindowPause>();
			Make("HintButton").AddComponent<WindowSelect>();

			GameObject spark = Make("Spark", null, false);
			AnimationEvents effects = Make("Effects").AddComponent<AnimationEvents>();
			effects.Events = new List<UnityEvent> { Event(() => spark.SetActive(true)), Event(() => spark.SetActive(false)) };
			// Two entries share the name Star. The tests expect only the first, which shows Spark
			// and plays Star1, to fire by name.
			effects.CustomEvents = new List<CustomEvent>
			{
				Custom("Star", () => { spark.SetActive(true); AudioController.PlaySound(AudioKey.Star1); }),
				Custom("Complete", () => AudioController.PlaySound(AudioKey.LevelComplete)),
				Custom("Fail", () => AudioController.PlaySound(AudioKey.Gameover)),
				Custom("Star", () => spark.SetActive(false)),
			};
			ShowMade();
		}

		/// <summary>
		/// Makes a hidden object, to be shown by ShowMade once its scene is filled, or left hidden.
		/// </summary>
		private static GameObject Make(string name, Transform parent = null, bool shown = true)
		{
			GameObject gameObject = new GameObject(name);
			// Hidden at once, so AddComponent wakes no behaviour before its fields are set.
			gameObject.SetActive(false);
			gameObject.transform.parent = parent;
			made.Add((gameObject, shown));
			return gameObject;
		}

		private static void ShowMade()
		{
			foreach ((GameObject gameObject, bool shown) in made)
			{
				gameObject.SetActive(shown);
			}
			made.Clear();
		}

		/// <summary>
		/// Fills a [SerializeField] field that has no property, as a scene's saved values would.
		/// </summary>
		private static void Set(object target, string field, object value)
		{
			// Finds non-public instance fields on the runtime type; a private field declared only
			// in a base class is not found. A missing or misspelled name gives a null FieldInfo
			// and a NullReferenceException.
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		private static WorldData World(int id, bool isOpen, params int[] stars)
		{
			WorldData world = new WorldData { Id = id, IsOpen = isOpen, LevelsData = new List<LevelData>() };
			for (int i = 0; i < stars.Length; i++)
			{
				// Level ids follow position from 1, and −1 gives a closed level with 0 stars:
				// World(2, true, 0, −1, −1) makes level 1 open with no stars and levels 2 and 3
				// closed.
				world.LevelsData.Add(new LevelData { Id = i + 1, IsOpen = stars[i] >= 0, StarsCount = Math.Max(stars[i], 0) });
			}
			return world;
		}

		private static AudioObject Sound(Component owner, AudioKey key, float volume, float length)
		{
			AudioSource source = owner.gameObject.AddComponent<AudioSource>();
			source.volume = volume;
			source.clip = new AudioClip { name = key.ToString(), length = length };
			return new AudioObject { Key = key, Source = source };
		}

		private static UnityEvent Event(Action call)
		{
			UnityEvent unityEvent = new UnityEvent();
			unityEvent.AddListener(call);
			return unityEvent;
		}

		private static CustomEvent Custom(string name, Action call)
		{
			return new CustomEvent { Name = name, MainEvent = Event(call) };
		}
	}
}
