using System;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
	/// <summary>
	/// Serializable UnityEvent with a name, so animations can fire it by name.
	/// </summary>
	[Serializable]
	public class CustomEvent
	{
		[SerializeField] private string name;
		[SerializeField] private UnityEvent mainEvent;

		public string Name { get => name; set => name = value; }
		public UnityEvent MainEvent { get => mainEvent; set => mainEvent = value; }
	}
}
