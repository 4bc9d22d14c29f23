/*
 * Shows one level button on the map. Initialize finds the LevelData with a matching id in the
 * given world's data, then activates state object 0 when the level is not open, 1 when it is open
 * with no stars, or 2 when it has stars. With stars, it also lights that many star objects. It
 * loads a preview sprite and a localized name keyed by world and level id, and a click requests a
 * load only for open levels.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
	public class MapLevel : MonoBehaviour
	{
		[Space][SerializeField] private int id;
		[Space][SerializeField] private LevelData data;
		[Space][SerializeField] private List<GameObject> statesObjects;
		[Space][SerializeField] private List<GameObject> starsObjects;
		[Space][SerializeField] private Image levelImage;
		[Space][SerializeField] private TMP_Text levelNameText;

		public int Id { get => id; set => id = value; }
		public LevelData Data { get => data; set => data = value; }
		public List<GameObject> StatesObjects { get => statesObjects; set => statesObjects = value; }
		public List<GameObject> StarsObjects { get => starsObjects; set => starsObjects = value; }
		public Image LevelImage { get => levelImage; set => levelImage = value; }
		public TMP_Text LevelNameText { get => levelNameText; set => levelNameText = value; }

		public void Initialize(WorldData worldData)
		{
			// If no entry matches, Data keeps its previous value.
			for (int i = 0; i < worldData.LevelsData.Count; i++)
			{
				if (worldData.LevelsData[i].Id == Id)
				{
					Data = worldData.LevelsData[i];
					break;
				}
			}

			for (int i = 0; i < StarsObjects.Count; i++)
			{
				StarsObjects[i].SetActive(false);
			}

			if (Data.IsOpen == true)
			{
				if (Data.StarsCount > 0)
				{
					StatesObjects[0].SetActive(false);
					StatesObjects[1].SetActive(false);
					StatesObjects[2].SetActive(true);

					for (int i = 0; i < Data.StarsCount; i++)
					{
						StarsObjects[i].SetActive(true);
					}
				}
				else
				{
					StatesObjects[0].SetActive(false);
					StatesObjects[1].SetActive(true);
					StatesObjects[2].SetActive(false);
				}
			}
			else
			{
				StatesObjects[0].SetActive(true);
				StatesObjects[1].SetActive(false);
				StatesObjects[2].SetActive(false);
			}

			// Example: world 2, level 5 loads "Level Preview/World 2/Level 5".
			LevelImage.sprite = Resources.Load<Sprite>("Level Preview/World " + worldData.Id + "/Level " + Id);

			LevelNameText.text = Localizator.GetText("world_" + worldData.Id + "_level_" + Id + "_name");
		}

		public void RequestLoadLevel()
		{
			if (Data.IsOpen == true)
			{
				MapController.Instance.LoadLevel(this);
			}
		}
	}
}
