using System;
using UnityEngine;

namespace MelsaVo
{
	/// <summary>
	/// Serializable state of one level: whether it is open, and the stars earned on it.
	/// </summary>
	[Serializable]
	public class LevelData
	{
		[SerializeField] private int id;
		[SerializeField] private bool isOpen;
		[SerializeField] private int starsCount;

		public int Id { get => id; set => id = value; }
		public bool IsOpen { get => isOpen; set => isOpen = value; }
		public int StarsCount { get => starsCount; set => starsCount = value; }
	}
}
