// Stand-in for the Unity engine, not Unity's code: only the members the game's scripts, the example and the
// tests call. It runs frames when its host asks, and prints one line for each change a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class SerializeField : Attribute { }
	public class Space : Attribute { }

	/// <summary>
	/// Not Unity's: the host part that a game's player would be. It registers what each scene builds, runs
	/// frames and starts afresh.
	/// </summary>
	public static class Host
	{
		public const float FrameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static string activeScene;
		internal static int frames;
		static bool quiet;

		public static void Register(string scene, Action build) => scenes[scene] = build;

		internal static void Print(string line)
		{
			if (!quiet) Console.WriteLine(line);
		}

		/// <summary>
		/// Destroys every object not kept, builds the scene, makes it active and raises sceneLoaded.
		/// </summary>
		public static void Load(string scene)
		{
			quiet = true;
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.Kept) Object.Destroy(gameObject);
			}
			activeScene = scene;
			scenes[scene]();
			quiet = false;
			Print("scene " + scene + " loaded, shown: " + string.Join(", ", objects.Where(o => o.activeSelf && !o.Kept).Select(o => o.name)));
			SceneManager.RaiseSceneLoaded(new Scene { name = scene });
		}

		public static void Step()
		{
			frames++;
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.awake && !behaviour.started)
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.started) behaviour.Send("FixedUpdate");
			}
			foreach (var invoke in invokes.ToArray())
			{
				if (invoke.due <= Time.time + 0.0001f && invokes.Remove(invoke)) invoke.owner.Send(invoke.method);
			}
			foreach (var coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && !coroutine.routine.MoveNext()) coroutines.Remove(coroutine);
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				Load(scene);
			}
		}

		public static void Advance(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Step();
		}

		/// <summary>
		/// Destroys everything and forgets scenes, sceneLoaded's handlers and time, for a fresh start.
		/// </summary>
		public static void Reset()
		{
			quiet = true;
			foreach (GameObject gameObject in objects.ToArray()) Object.Destroy(gameObject);
			quiet = false;
			scenes.Clear();
			invokes.Clear();
			coroutines.Clear();
			SceneManager.sceneLoaded = null;
			pendingScene = activeScene = null;
			frames = 0;
		}

		/// <summary>
		/// Only each object's own activeSelf is checked here; Unity also skips behaviours whose
		/// parent is inactive or whose enabled flag is off.
		/// </summary>
		static IEnumerable<MonoBehaviour> Behaviours() =>
			objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray().Where(b => b.gameObject.activeSelf);
	}

	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// Disables and removes the object, and ends its invokes and coroutines.
		/// </summary>
		public static void Destroy(Object obj)
		{
			// Destroys at once, and only GameObjects, since the cast fails for a component; Unity
			// destroys components too and delays destruction until after the current Update.
			GameObject gameObject = (GameObject)obj;
			if (!Host.objects.Remove(gameObject)) return;
			gameObject.SetActive(false);
			Host.invokes.RemoveAll(i => i.owner.gameObject == gameObject);
			Host.coroutines.RemoveAll(c => c.owner.gameObject == gameObject);
		}

		/// <summary>
		/// Only a GameObject is accepted here; Unity also takes a component and keeps its whole
		/// object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf => active;
		internal bool Kept => kept || (transform.parent != null && transform.parent.gameObject.Kept);

		/// <summary>
		/// Wakes each behaviour on its first showing, then enables it; hiding disables them and ends their coroutines.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Host.Print(name + (value ? " shown" : " hidden"));
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
			{
				if (value) behaviour.Enable();
				else behaviour.Send("OnDisable");
			}
			if (!value) Host.coroutines.RemoveAll(c => c.owner.gameObject == this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			if (component is Transform transform)
			{
				// A UI object's RectTransform takes the place of its Transform.
				transform.parent = this.transform.parent;
				components.Remove(this.transform);
				this.transform = transform;
			}
			components.Add(component);
			if (active && component is MonoBehaviour behaviour) behaviour.Enable();
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Hidden objects are found too here; Unity's Find returns only active ones.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name);

		public void SendMessage(string methodName) => Send(methodName, new object[0]);

		public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });

		void Send(string methodName, object[] values)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
			{
				received |= behaviour.Send(methodName, values);
			}
			if (!received) Host.Print("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		Vector3 scale = new Vector3(1, 1, 1);

		public Transform parent { get; set; }
		public Vector3 localScale
		{
			get => scale;
			set { if (scale != value) Host.Print(gameObject.name + " scale " + value); scale = value; }
		}
	}

	public class RectTransform : Transform
	{
		Vector2 position;

		public Vector2 anchoredPosition
		{
			get => position;
			set { position = value; Host.Print(gameObject.name + " position " + value); }
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		internal void Enable()
		{
			if (!awake)
			{
				awake = true;
				Send("Awake");
			}
			Send("OnEnable");
		}

		/// <summary>
		/// Calls the most-derived method of that name, private or public, as Unity's messages do; one that
		/// returns IEnumerator runs as a coroutine.
		/// </summary>
		internal bool Send(string methodName, object[] values = null)
		{
			values = values ?? new object[0];
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == values.Length);
				if (method == null) continue;
				object[] arguments = method.GetParameters().Select((p, i) => Convert.ChangeType(values[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
				if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null) is IEnumerator routine) StartCoroutine(routine);
				return true;
			}
			return false;
		}

		public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

		/// <summary>
		/// Runs the routine to its first yield now, then a step each frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			// The yielded value is ignored, so every yield waits one frame; Unity waits out a
			// yielded WaitForSeconds or nested coroutine.
			if (routine.MoveNext()) Host.coroutines.Add((this, routine));
		}
	}

#pragma warning disable 660, 661
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		/// <summary>
		/// Moves current towards target by at most maxDistanceDelta, landing exactly on target.
		/// </summary>
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = (target - current).magnitude;
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}
#pragma warning restore 660, 661

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator -(Vector2 a) => new Vector2(0 - a.x, 0 - a.y);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>
		/// The upper bound is left out.
		/// </summary>
		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
	}

	public static class Time
	{
		public static float time => Host.frames * Host.FrameTime;
	}

	public static class Application
	{
		/// <summary>
		/// Here these are the program's directory and its app domain name; Unity gives the Assets
		/// or player data folder and the product name from the player settings.
		/// </summary>
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string productName => AppDomain.CurrentDomain.FriendlyName;
	}

	public static class Resources
	{
		/// <summary>
		/// Loads a file under dataPath/Resources, named without its extension: a .png as a Sprite, any other as
		/// a TextAsset; null when it is missing.
		/// </summary>
		public static Object Load(string path)
		{
			string directory = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
			string file = Directory.Exists(directory) ? Directory.GetFiles(directory, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			if (file.EndsWith(".png")) return new Sprite { name = Path.GetFileName(path) };
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object { }

	public class Animator : Component
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			if (GetBool(name) != value) Host.Print(gameObject.name + " animator " + name + " = " + value);
			bools[name] = value;
		}

		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

		public void Play(string stateName) => Host.Print(gameObject.name + " animator plays " + stateName);
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>
	/// Plays from Play until Stop, Pause, or the clip's length has passed; UnPause goes on from where Pause left it.
	/// </summary>
	public class AudioSource : Component
	{
		float level = 1, started, position;
		bool playing, paused;

		public AudioClip clip { get; set; }
		string Name => clip != null ? clip.name : gameObject.name;
		public bool isPlaying => playing && clip != null && Time.time - started < clip.length - 0.0001f;

		/// <summary>
		/// No clamping here; Unity keeps volume between 0 and 1.
		/// </summary>
		public float volume
		{
			get => level;
			set
			{
				if (level != value) Host.Print(Name + " volume " + value.ToString("0.###", CultureInfo.InvariantCulture));
				level = value;
			}
		}

		public void Play()
		{
			playing = true;
			paused = false;
			started = Time.time;
			Host.Print(Name + " plays");
		}

		/// <summary>
		/// The delay is ignored; Unity's Play(ulong) starts after that many samples.
		/// </summary>
		public void Play(ulong delay) => Play();

		public void Stop()
		{
			if (isPlaying || paused) Host.Print(Name + " stopped");
			playing = paused = false;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			position = Time.time - started;
			playing = false;
			paused = true;
			Host.Print(Name + " paused");
		}

		public void UnPause()
		{
			if (!paused) return;
			started = Time.time - position;
			playing = true;
			paused = false;
			Host.Print(Name + " resumed");
		}
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		event Action listeners;

		public void AddListener(Action call) => listeners += call;

		public void Invoke() => listeners?.Invoke();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		public static Action<Scene, LoadSceneMode> sceneLoaded;

		internal static void RaiseSceneLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);

		/// <summary>
		/// The scene loads on the next frame.
		/// </summary>
		public static void LoadSceneAsync(string sceneName) => Host.pendingScene = sceneName;

		public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		Sprite image;

		public Sprite sprite
		{
			get => image;
			set { image = value; Host.Print(gameObject.name + " sprite " + (value != null ? value.name : "none")); }
		}
	}

	public class ScrollRect : Component
	{
		public RectTransform content { get; set; }
	}
}

namespace TMPro
{
	/// <summary>
	/// TextMeshPro's TMP_Text is abstract, so only here can it be added as a component itself.
	/// </summary>
	public class TMP_Text : UnityEngine.Component
	{
		string value;

		public string text
		{
			get => value;
			set { this.value = value; UnityEngine.Host.Print(gameObject.name + " text \"" + value + "\""); }
		}

		public void SetText(string text) => this.text = text;
	}
}
