/*
 * A window that also pauses the current music track while enabled and resumes it when disabled or
 * removed through its own Destroy.
 */
using UnityEngine;

namespace MelsaVo
{
	public class WindowPause : Window
	{
		private void OnEnable()
		{
			Game.AnyWindowActive = true;
			AudioController.PauseTrack();
		}

		private void OnDisable()
		{
			Game.AnyWindowActive = false;
			AudioController.ResumeTrack();
		}

		private void FixedUpdate()
		{
			Game.AnyWindowActive = true;
		}

		new public void Destroy()
		{
			AudioController.ResumeTrack();
			Destroy(gameObject);
		}
	}
}
