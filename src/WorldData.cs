using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
	/// <summary>
	/// Serializable state of one world: whether it is open, and its levels.
	/// </summary>
	[Serializable]
	public class WorldData
	{
		[SerializeField] private int id;
		[SerializeField] private bool isOpen;
		[SerializeField] private List<LevelData> levelsData;

		public int Id { get => id; set => id = value; }
		public bool IsOpen { get => isOpen; set => isOpen = value; }
		public List<LevelData> LevelsData { get => levelsData; set => levelsData = value; }
	}
}
