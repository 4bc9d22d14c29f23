using UnityEngine;

namespace MelsaVo
{
	/// <summary>
	/// Game-wide state: the language folder under Resources/Localization and whether any window is shown.
	/// </summary>
	public class Game : MonoBehaviour
	{
		private static string language = "English";
		private static bool anyWindowActive;

		public static string Language { get => language; set => language = value; }
		public static bool AnyWindowActive { get => anyWindowActive; set => anyWindowActive = value; }

		public void Initialize()
		{
			LoaderController.Instance.GameReady = true;
		}
	}
}
