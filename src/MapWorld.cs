/*
 * One clickable world on the map: Initialize binds the WorldData with a matching id from the
 * player's saved worlds and fires either the open or the closed state event. Mouse enter, exit and
 * click are ignored while any window is active; clicking an open world asks MapController to
 * select it, and clicking a locked one shows the lock window.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
	public class MapWorld : MonoBehaviour
	{
		[Space][SerializeField] private int id;
		[Space][SerializeField] private Animator animator;
		[Space][SerializeField] private WorldData data;
		[Space][SerializeField] private UnityEvent closeStateEvent;
		[Space][SerializeField] private UnityEvent openStateEvent;
		[Space][SerializeField] private UnityEvent onMouseEnterEvent;
		[Space][SerializeField] private UnityEvent onMouseExitEvent;

		public int Id { get => id; set => id = value; }
		public Animator Animator { get => animator; set => animator = value; }
		public WorldData Data { get => data; set => data = value; }
		public UnityEvent CloseStateEvent { get => closeStateEvent; set => closeStateEvent = value; }
		public UnityEvent OpenStateEvent { get => openStateEvent; set => openStateEvent = value; }
		public UnityEvent OnMouseEnterEvent { get => onMouseEnterEvent; set => onMouseEnterEvent = value; }
		public UnityEvent OnMouseExitEvent { get => onMouseExitEvent; set => onMouseExitEvent = value; }

		public void Initialize()
		{
			// With no matching id, Data keeps whatever it held before, such as the inspector
			// value.
			for(int i = 0; i < PlayerController.Instance.CurrentPlayerData.WorldsData.Count; i++)
			{
				if(Id == PlayerController.Instance.CurrentPlayerData.WorldsData[i].Id)
				{
					Data = PlayerController.Instance.CurrentPlayerData.WorldsData[i];
					break;
				}
			}
			if(Data.IsOpen == true)
			{
				OpenStateEvent.Invoke();
			}
			else
			{
				CloseStateEvent.Invoke();
			}
		}

		public void PlayAnimation(string name)
		{
			Animator.Play(name);
		}

		private void OnMouseEnter()
		{
			if (Game.AnyWindowActive == false)
			{
				// The null-conditional call skips unassigned events.
				OnMouseEnterEvent?.Invoke();
			}
		}

		private void OnMouseExit()
		{
			if (Game.AnyWindowActive == false)
			{
				OnMouseExitEvent?.Invoke();
			}
		}

		private void OnMouseDown()
		{
			if (Game.AnyWindowActive == false)
			{
				if (Data.IsOpen == true)
				{
					MapController.Instance.SelectWorld(this);
				}
				else
				{
					MapController.Instance.WorldLockWindow.SetActive(true);
				}
			}
		}
	}
}
