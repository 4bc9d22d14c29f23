/*
 * Publishes itself through the static Instance when it wakes and marks its object to outlive scene
 * loads. It holds the volume levels other code reads and the window that EnableOptionsWindow shows
 * or hides. Initialize only reports readiness to LoaderController, whose Instance must already be
 * set, and a later Options overwrites Instance.
 */
using UnityEngine;

namespace MelsaVo
{
	/// <summary>
	/// Persistent music and sound volumes and the options window. It survives scene loads.
	/// </summary>
	public class Options : MonoBehaviour
	{
		private static Options instance;
		[SerializeField] private float musicVolume;
		[SerializeField] private float soundVolume;
		[SerializeField] private Window optionsWindow;

		public static Options Instance { get => instance; set => instance = value; }
		public float MusicVolume { get => musicVolume; set => musicVolume = value; }
		public float SoundVolume { get => soundVolume; set => soundVolume = value; }
		public Window OptionsWindow { get => optionsWindow; set => optionsWindow = value; }

		private void Awake()
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		public void Initialize()
		{
			LoaderController.Instance.OptionsReady = true;
		}

		public void EnableOptionsWindow(bool value)
		{
			OptionsWindow.SetActive(value);
		}
	}
}
