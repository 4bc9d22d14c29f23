/*
 * Scales its object on hover: entering grows it toward 1.1 and exiting returns it to 1, each in a
 * coroutine, and Pulsate swings the scale between 1 and 1.1 by 0.025 per frame.
 */
using System.Collections;
using UnityEngine;

namespace MelsaVo
{
	public class WindowSelect : MonoBehaviour
	{
		public void OnMouseEnter()
		{
			StartCoroutine(Scale());
		}

		public void OnMouseExit()
		{
			StartCoroutine(Normalize());
		}

		public IEnumerator Scale()
		{
			// The whole loop runs before the single yield, so the scale reaches the target within
			// one frame; MoveTowards lands exactly on it, which ends the loop.
			while (gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
			{
				gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.01f);
			}

			yield return null;
		}

		public IEnumerator Normalize()
		{
			while (gameObject.transform.localScale != new Vector3(1f, 1f, 1f))
			{
				gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1f, 1f, 1f), 0.1f);
			}

			yield return null;
		}

		/// <summary>
		/// Never ends on its own; it takes one step per frame until it is stopped or the object is
		/// disabled.
		/// </summary>
		public IEnumerator Pulsate()
		{
			bool growing = true;

			while (true)
			{
				if (growing)
				{
					if (gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
					{
						gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.025f);
					}
					else
					{
						growing = false;
					}
				}
				else
				{
					if (gameObject.transform.localScale != new Vector3(1f, 1f, 1f))
					{
						gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1f, 1f, 1f), 0.025f);
					}
					else
					{
						growing = true;
					}
				}

				yield return null;
			}
		}
	}
}
