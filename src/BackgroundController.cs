/*
 * Shows only the background chosen by the player's one-based background number (1 selects the
 * first entry), hiding the rest on Start and on every enable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
	public class BackgroundController : MonoBehaviour
	{
		[Space][SerializeField] private List<GameObject> backgroundsObjects;

		public List<GameObject> BackgroundsObjects { get => backgroundsObjects; set => backgroundsObjects = value; }

		private void Start()
		{
			ResetBackground();
		}

		private void OnEnable()
		{
			ResetBackground();
		}

		public void ResetBackground()
		{
			for (int i = 0; i < BackgroundsObjects.Count; i++)
			{
				BackgroundsObjects[i].SetActive(false);
			}
			BackgroundsObjects[PlayerController.Instance.GetCurrentBack() - 1].SetActive(true);
		}
	}
}
