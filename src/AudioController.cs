/*
 * Keeps one audio player alive across scene loads; the last one to wake is reachable through the
 * static Instance, and static methods play, stop, pause and set the volume of its AudioSources by
 * AudioKey. Initialize must run before playback: it records each entry's base volume, points the
 * current track and sound at Blank, hooks scene loads and reports readiness to LoaderController.
 * Effective volume is the entry's base volume times the Options music or sound volume, and Refresh
 * reapplies it to the current track and sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MelsaVo
{
	public class AudioController : MonoBehaviour
	{
		private static AudioController instance;
		[SerializeField] private List<AudioObject> tracks;
		[SerializeField] private List<AudioObject> sounds;
		[SerializeField] private AudioObject blank;
		[SerializeField] private AudioObject currentTrack;
		[SerializeField] private AudioObject currentSound;
		/// <summary>
		/// Holds the saved music volume while it is lowered; zero means no lowering is in progress.
		/// </summary>
		[SerializeField] private float tempVolume;

		public static AudioController Instance { get => instance; set => instance = value; }
		public List<AudioObject> Tracks { get => tracks; set => tracks = value; }
		public List<AudioObject> Sounds { get => sounds; set => sounds = value; }
		public AudioObject Blank { get => blank; set => blank = value; }
		public AudioObject CurrentTrack { get => currentTrack; set => currentTrack = value; }
		public AudioObject CurrentSound { get => currentSound; set => currentSound = value; }
		public float TempVolume { get => tempVolume; set => tempVolume = value; }

		private void Awake()
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		public void Initialize()
		{
			for (int i = 0; i < Tracks.Count; i++)
			{
				Tracks[i].Initialize();
			}

			for (int i = 0; i < Sounds.Count; i++)
			{
				Sounds[i].Initialize();
			}

			// Starting from Blank gives PlayTrack a source to stop before the first real track
			// plays.
			CurrentTrack = Blank;
			CurrentSound = Blank;

			SceneManager.sceneLoaded += OnSceneLoaded;

			LoaderController.Instance.AudioReady = true;
		}

		/// <summary>
		/// Lowers music to 30% for 2.5 seconds, e.g. 0.8 is saved and becomes 0.24 until
		/// NormalizeVolume restores it; while TempVolume is nonzero, further calls are ignored so
		/// the saved level is not overwritten.
		/// </summary>
		private void LowerVolume()
		{
			if (TempVolume == 0)
			{
				TempVolume = Options.Instance.MusicVolume;
				Options.Instance.MusicVolume = Options.Instance.MusicVolume * 0.3f;
				Refresh();
				Invoke("NormalizeVolume", 2.5f);
			}
		}

		private void NormalizeVolume()
		{
			Options.Instance.MusicVolume = TempVolume;
			TempVolume = 0;
			Refresh();
		}

		/// <summary>
		/// An unknown key leaves the current track playing untouched.
		/// </summary>
		public static void PlayTrack(AudioKey key)
		{
			for(int i = 0; i < Instance.Tracks.Count; i++)
			{
				if(Instance.Tracks[i].Key == key)
				{
					Instance.CurrentTrack.Source.Stop();
					
					Instance.CurrentTrack = Instance.Tracks[i];
					Instance.CurrentTrack.Source.volume = Instance.Tracks[i].Volume * Options.Instance.MusicVolume;
					Instance.CurrentTrack.Source.Play(1);
					break;
				}
			}
		}

		public static void PlaySound(AudioKey key)
		{
			if(Instance != null)
			{
				for (int i = 0; i < Instance.Sounds.Count; i++)
				{
					if (Instance.Sounds[i].Key == key)
					{
						if (Instance.Sounds[i].Key == AudioKey.LevelComplete || Instance.Sounds[i].Key == AudioKey.Gameover)
						{
							Instance.LowerVolume();
						}

						// A sound that is already playing is not restarted, though a
						// level-complete or game-over key still lowers the music.
						if (Instance.Sounds[i].Source.isPlaying == false)
						{
							Instance.CurrentSound = Instance.Sounds[i];
							Instance.CurrentSound.Source.volume = Instance.Sounds[i].Volume * Options.Instance.SoundVolume;
							Instance.CurrentSound.Source.Play();
						}
					}
				}
			}
		}

		public static void StopSound(AudioKey key)
		{
			if (Instance != null)
			{
				for (int i = 0; i < Instance.Sounds.Count; i++)
				{
					if (Instance.Sounds[i].Key == key)
					{
						Instance.Sounds[i].Source.Stop();
					}
				}
			}
		}

		/// <summary>
		/// Any exception, such as there being no instance yet, is swallowed.
		/// </summary>
		public static void PauseTrack()
		{
			try
			{
				Instance.CurrentTrack.Source.Pause();
			}
			catch { }
		}

		public static void ResumeTrack()
		{
			try
			{
				Instance.CurrentTrack.Source.UnPause();
			}
			catch { }
		}

		public static void Refresh()
		{
			try
			{
				Instance.CurrentTrack.Source.volume = Instance.CurrentTrack.Volume * Options.Instance.MusicVolume;
			}
			catch { }
			try
			{
				Instance.CurrentSound.Source.volume = Instance.CurrentSound.Volume * Options.Instance.SoundVolume;
			}
			catch { }
		}

		/// <summary>
		/// Picks 1 to 3, since the int overload excludes the upper bound. A new pick plays that
		/// gameplay key and reschedules after the clip length, while a repeat recurses to draw
		/// again. The repeat check reads Tracks[clip] but playback goes by key, so list order
		/// decides what counts as a repeat.
		/// </summary>
		private void PlayGameplayTracks()
		{
			int clip = Random.Range(1, 4);
			if(CurrentTrack.Key != Tracks[clip].Key)
			{
				switch (clip)
				{
					case 1:
						PlayTrack(AudioKey.GameplayTrack1);
						break;
					case 2:
						PlayTrack(AudioKey.GameplayTrack2);
						break;
					case 3:
						PlayTrack(AudioKey.GameplayTrack3);
						break;
					case 4:
						PlayTrack(AudioKey.GameplayTrack4);
						break;
				}
				Invoke("PlayGameplayTracks", CurrentTrack.Source.clip.length);
			}
			else
			{
				PlayGameplayTracks();
			}
		}

		/// <summary>
		/// Title cancels the gameplay rotation and plays the title track unless it is already
		/// current; Gameplay starts the rotation only when no gameplay track is current, so
		/// reloading gameplay keeps the music going.
		/// </summary>
		private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if(ScenesController.GetActiveSceneName() == Scenes.Title)
			{
				try
				{
					CancelInvoke("PlayGameplayTracks");
				}
				catch { }

				if (CurrentTrack.Key != AudioKey.TitleTrack)
				{
					PlayTrack(AudioKey.TitleTrack);
				}
			}
			if (ScenesController.GetActiveSceneName() == Scenes.Gameplay)
			{
				if (CurrentTrack.Key != AudioKey.GameplayTrack1 &&
					CurrentTrack.Key != AudioKey.GameplayTrack2 &&
					CurrentTrack.Key != AudioKey.GameplayTrack3 &&
					CurrentTrack.Key != AudioKey.GameplayTrack4)
				{
					PlayGameplayTracks();
				}
			}
		}
	}
}
