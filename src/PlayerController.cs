using UnityEngine;

namespace MelsaVo
{
	/// <summary>
	/// Persistent holder of the player's progress. It survives scene loads.
	/// </summary>
	public class PlayerController : MonoBehaviour
	{
		private static PlayerController instance;
		[SerializeField] private PlayerData currentPlayerData;

		public static PlayerController Instance { get => instance; set => instance = value; }
		public PlayerData CurrentPlayerData { get => currentPlayerData; set => currentPlayerData = value; }

		private void Awake()
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		public void Initialize()
		{
			LoaderController.Instance.PlayerReady = true;
		}

		/// <summary>
		/// The current background, 1-based.
		/// </summary>
		public int GetCurrentBack()
		{
			return CurrentPlayerData.CurrentBack;
		}
	}
}
