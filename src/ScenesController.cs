using System;
using UnityEngine.SceneManagement;

namespace MelsaVo
{
	/// <summary>
	/// Loads scenes by their Scenes value; each scene is named as its value.
	/// </summary>
	public class ScenesController
	{
		public static void LoadSceneAsync(Scenes scene)
		{
			SceneManager.LoadSceneAsync(scene.ToString());
		}

		public static Scenes GetActiveSceneName()
		{
			return (Scenes)Enum.Parse(typeof(Scenes), SceneManager.GetActiveScene().name);
		}
	}
}
