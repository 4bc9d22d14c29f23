/*
 * Drives the world map through a static instance: it initializes each MapWorld from player data,
 * tracks the selected world, fills the level window when a world opens and loads gameplay for a
 * chosen level. Selecting a world writes its id to player data, reinitializes every MapLevel with
 * that world's data, sets the window title, scrolls to the furthest reachable level and sets an
 * animator bool named after the world id.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace MelsaVo
{
	public class MapController : MonoBehaviour
	{
		private static MapController instance;
		[Space][SerializeField] private Animator animator;
		[Space][SerializeField] private List<MapWorld> worlds;
		[Space][SerializeField] private List<MapLevel> levels;
		[Space][SerializeField] private List<GameObject> uiLayersObjects;
		[Space][SerializeField] private TMP_Text levelWindowHeadText;
		[Space][SerializeField] private ScrollRectMover levelWindowScrollRectMover;
		[Space][SerializeField] private Window worldLockWindow;
		[Space][SerializeField] private Window noCurrencyWindow;
		[Space][SerializeField] private MapWorld currentWorld;
		/// <summary>
		/// Ends up as the last world in list order whose data is open.
		/// </summary>
		[Space][SerializeField] private MapWorld maxOpenWorld;

		public static MapController Instance { get => instance; set => instance = value; }
		public Animator Animator { get => animator; set => animator = value; }
		public List<MapWorld> Worlds { get => worlds; set => worlds = value; }
		public List<MapLevel> Levels { get => levels; set => levels = value; }
		public List<GameObject> UILayersObjects { get => uiLayersObjects; set => uiLayersObjects = value; }
		public TMP_Text LevelWindowHeadText { get => levelWindowHeadText; set => levelWindowHeadText = value; }
		public ScrollRectMover LevelWindowScrollRectMover { get => levelWindowScrollRectMover; set => levelWindowScrollRectMover = value; }
		public Window WorldLockWindow { get => worldLockWindow; set => worldLockWindow = value; }
		public Window NoCurrencyWindow { get => noCurrencyWindow; set => noCurrencyWindow = value; }
		public MapWorld CurrentWorld { get => currentWorld; set => currentWorld = value; }
		public MapWorld MaxOpenWorld { get => maxOpenWorld; set => maxOpenWorld = value; }

		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			Initialize(false);
		}

		public void Initialize(bool deselectWorld)
		{
			// Deselecting first clears the previous world's animator bool; Start passes false.
			if (CurrentWorld != null && deselectWorld == true)
			{
				DeselectWorld();
			}
			DisableAllUILayers();
			EnableUILayer(1);

			for(int i = 0; i < Worlds.Count; i++)
			{
				Worlds[i].Initialize();
				if (Worlds[i].Data.IsOpen == true)//Кешуєм максимальний відкритий світ
				{
					MaxOpenWorld = Worlds[i];
				}
			}
		}

		public void SelectWorld(MapWorld world)
		{
			// Reselecting the current world does nothing; a locked world shows the lock window
			// instead.
			if (CurrentWorld != world)
			{
				if (world.Data.IsOpen == true)
				{
					PlayerController.Instance.CurrentPlayerData.CurrentWorld = world.Id;
					CurrentWorld = world;

					for (int i = 0; i < Levels.Count; i++)
					{
						Levels[i].Initialize(CurrentWorld.Data);
					}

					LevelWindowHeadText.text = Localizator.GetText("world_" + CurrentWorld.Id + "_name").ToUpper();

					for (int i = 0; i < Levels.Count; i++)//скролим до фінальної цілі
					{
						// Targets the level before the first locked one, or the last level, whose
						// own state is not checked, e.g. levels 1-3 open and 4 locked scrolls to
						// level 3.
						if(i < Levels.Count - 1)
						{
							if (Levels[i].Data.IsOpen == false)
							{
								LevelWindowScrollRectMover.ScrollTo(Levels[i - 1].transform.parent.GetComponent<RectTransform>());
								break;
							}
						}
						else
						{
							LevelWindowScrollRectMover.ScrollTo(Levels[i].transform.parent.GetComponent<RectTransform>());
							break;
						}
					}

					// The parameter name comes from the id, e.g. world 2 sets "Is World 2", the
					// same name that DeselectWorld clears.
					Animator.SetBool("Is World " + CurrentWorld.Id, true);
				}
				else
				{
					WorldLockWindow.SetActive(true);
				}
			}
		}

		public void DeselectWorld()
		{
			Animator.SetBool("Is World " + CurrentWorld.Id, false);
			CurrentWorld = null;
		}

		/// <summary>
		/// Reads CurrentWorld, so a world must be selected before a level loads.
		/// </summary>
		public void LoadLevel(MapLevel level)
		{
			PlayerController.Instance.CurrentPlayerData.CurrentWorld = CurrentWorld.Id;
			PlayerController.Instance.CurrentPlayerData.CurrentLevel = level.Id;

			ScenesController.LoadSceneAsync(Scenes.Gameplay);
		}

		/// <summary>
		/// Ids are one-based: id 1 toggles UILayersObjects[0].
		/// </summary>
		public void EnableUILayer(int id)
		{
			UILayersObjects[id - 1].SetActive(true);
		}

		public void DisableUILayer(int id)
		{
			UILayersObjects[id - 1].SetActive(false);
		}

		public void DisableAllUILayers()
		{
			for(int i = 0; i < UILayersObjects.Count; i++)
			{
				UILayersObjects[i].SetActive(false);
			}
		}

		public void EnableOptions()
		{
			Options.Instance.EnableOptionsWindow(true);
		}

		public void BackToTitle()
		{
			ScenesController.LoadSceneAsync(Scenes.Title);
		}
	}
}
