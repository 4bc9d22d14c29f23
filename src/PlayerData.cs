using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
	/// <summary>
	/// Serializable progress of a player: the chosen world, level and background, and every world's data.
	/// </summary>
	[Serializable]
	public class PlayerData
	{
		[SerializeField] private int currentWorld;
		[SerializeField] private int currentLevel;
		[SerializeField] private int currentBack;
		[SerializeField] private List<WorldData> worldsData;

		public int CurrentWorld { get => currentWorld; set => currentWorld = value; }
		public int CurrentLevel { get => currentLevel; set => currentLevel = value; }
		public int CurrentBack { get => currentBack; set => currentBack = value; }
		public List<WorldData> WorldsData { get => worldsData; set => worldsData = value; }
	}
}
