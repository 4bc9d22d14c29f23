/*
 * Starts the game: on Awake it registers as the static instance and initializes the splash screen,
 * game, player, options, audio, loading screen and localization in that order. Each subsystem
 * reports back by setting its ready property, and every setter rechecks all six flags; once all
 * are true, the title scene is loaded asynchronously.
 */
using UnityEngine;

namespace MelsaVo
{
	public class LoaderController : MonoBehaviour
	{
		private static LoaderController instance;
		[SerializeField] private SplashScreenController splashScreen;
		[SerializeField] private bool splashScreenReady;
		[SerializeField] private Game game;
		[SerializeField] private bool gameReady;
		[SerializeField] private PlayerController playerController;
		[SerializeField] private bool playerReady;
		[SerializeField] private Options options;
		[SerializeField] private bool optionsReady;
		[SerializeField] private AudioController audio;
		[SerializeField] private bool audioReady;
		[SerializeField] private LoadingScreen loadingScreen;
		[SerializeField] private bool loadingScreenReady;

		public static LoaderController Instance { get => instance; set => instance = value; }
		public bool SplashScreenReady { get => splashScreenReady; set { splashScreenReady = value; Ready(); } }
		public bool GameReady { get => gameReady; set { gameReady = value; Ready(); } }
		public bool PlayerReady { get => playerReady; set { playerReady = value; Ready(); } }
		public bool OptionsReady { get => optionsReady; set { optionsReady = value; Ready(); } }
		public bool AudioReady { get => audioReady; set { audioReady = value; Ready(); } }
		public bool LoadingScreenReady { get => loadingScreenReady; set { loadingScreenReady = value; Ready(); } }

		private void Awake()
		{
			Instance = this;

			splashScreen.Initialize();
			game.Initialize();
			playerController.Initialize();
			options.Initialize();
			audio.Initialize();
			loadingScreen.Initialize();
			Localizator.Initialize();
		}

		/// <summary>
		/// Runs on every flag set, so setting a flag again once all six are true requests the title
		/// load again.
		/// </summary>
		private void Ready()
		{
			if (SplashScreenReady && GameReady && PlayerReady && OptionsReady && AudioReady && LoadingScreenReady)
			{
				ScenesController.LoadSceneAsync(Scenes.Title);
			}
		}
	}
}
