using UnityEngine;

namespace MelsaVo
{
	/// <summary>
	/// The splash screen shown while the game starts.
	/// </summary>
	public class SplashScreenController : MonoBehaviour
	{
		public void Initialize()
		{
			LoaderController.Instance.SplashScreenReady = true;
		}
	}
}
