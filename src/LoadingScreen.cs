using UnityEngine;

namespace MelsaVo
{
	/// <summary>
	/// The loading screen shown while the game starts.
	/// </summary>
	public class LoadingScreen : MonoBehaviour
	{
		public void Initialize()
		{
			LoaderController.Instance.LoadingScreenReady = true;
		}
	}
}
