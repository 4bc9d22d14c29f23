/*
 * Sets the shared Game.AnyWindowActive flag while enabled and again each physics step, so after
 * one window closes, another open one sets it back.
 */
using UnityEngine;

namespace MelsaVo
{
	public class Window : MonoBehaviour
	{
		private void OnEnable()
		{
			Game.AnyWindowActive = true;
		}

		private void OnDisable()
		{
			Game.AnyWindowActive = false;
		}

		private void FixedUpdate()
		{
			Game.AnyWindowActive = true;
		}

		public void SetActive(bool value)
		{
			gameObject.SetActive(value);
		}

		public void Destroy()
		{
			Destroy(gameObject);
		}
	}
}
