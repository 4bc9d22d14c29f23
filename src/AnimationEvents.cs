/*
 * Invokes inspector-assigned UnityEvents by list index, or a custom event's MainEvent by index or
 * by name, and can show or hide its own game object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
	public class AnimationEvents : MonoBehaviour
	{
		[SerializeField] private List<UnityEvent> events;
		[SerializeField] private List<CustomEvent> customEvents;

		public List<UnityEvent> Events { get => events; set => events = value; }
		public List<CustomEvent> CustomEvents { get => customEvents; set => customEvents = value; }

		public void EnableEvent(int value)
		{
			Events[value].Invoke();
		}

		public void EnableCustomEvent(int value)
		{
			CustomEvents[value].MainEvent.Invoke();
		}

		/// <summary>
		/// Only the first custom event whose Name matches is invoked; with no match nothing
		/// happens.
		/// </summary>
		public void EnableCustomWithName(string name)
		{
			for(int i = 0; i < CustomEvents.Count; i++)
			{
				if(CustomEvents[i].Name == name)
				{
					CustomEvents[i].MainEvent.Invoke();
					return;
				}
			}
		}

		public void Enable()
		{
			gameObject.SetActive(true);
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}
	}
}
