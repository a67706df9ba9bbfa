/*
 * Level marker on the meta map that reflects the player's progress and selects its level when
 * clicked. HandleOnMapButtonUpdate picks a spot sprite for locked, unlocked or current state. For
 * the current level it also moves the shared select effect there and shows the earned stars and
 * the flag. It runs on start, on each press and release, and whenever MetaMapManager raises
 * OnMapButtonUpdate. A click sets Player.CurrentLevel and has MetaMapManager refresh every button.
 */
using System;
using TimeManagerEngine;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TimeManagerEngine
{
	/// <summary>
	/// Map level button.
	/// </summary>
	public class MapLevelButton : MonoBehaviour
	{
		/// <summary>
		/// One-based: levelStars is read at levelNum - 1.
		/// </summary>
		public int levelNum;
		public Collider btnCollider;

		public Renderer btnRenderer;
		

		public tk2dSpriteCollectionData mapButtonAtlas;
		public tk2dBaseSprite buttonSprite;
		
		public GameObject flag, starsGroup, road;
		public GameObject[] stars;
	
		tk2dUIItem uiItem;
		int i;


		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
			uiItem = gameObject.GetComponent<tk2dUIItem>();
			uiItem.OnClick += HandleOnClick;
			uiItem.OnDown += HandleOnDown;
			uiItem.OnUp += HandleOnRelease;

			MetaMapManager.Instance.OnMapButtonUpdate += HandleOnMapButtonUpdate;

			HandleOnMapButtonUpdate();
		}
    
    
		/// <summary>
		/// Handles the on release.
		/// </summary>
		void HandleOnRelease()
		{
			HandleOnMapButtonUpdate();
		}
    
    
		/// <summary>
		/// Handles the on down.
		/// </summary>
		void HandleOnDown()
		{
			HandleOnMapButtonUpdate();
		}
		
		
		/// <summary>
		/// Handles the on click.
		/// </summary>
		void HandleOnClick()
		{
			// Clicks on locked levels change nothing but still trigger the refresh.
			if (Player.Instance.MaxAvailableLevel >= levelNum)
			{
				Player.Instance.CurrentLevel = levelNum;
			}
			
			MetaMapManager.Instance.UpdateButtons();
		}


		/// <summary>
		/// Handles the map button update event.
		/// </summary>
		public void HandleOnMapButtonUpdate()
		{
			Player player = Player.Instance;
			
			if (player.MaxAvailableLevel < levelNum)
			{
				buttonSprite.SetSprite(mapButtonAtlas, "spot_1");

				flag.SetActive(false);
				starsGroup.SetActive(false);
			}
			else if (player.CurrentLevel != levelNum)
			{
				// Non-current unlocked levels show stars via the sprite: MAX_STARS or more gives
				// spot_5, 2 gives spot_4, 1 gives spot_3, anything else spot_2.
				if (player.levelStars[levelNum - 1] >= Player.MAX_STARS)
				{
					buttonSprite.SetSprite(mapButtonAtlas, "spot_5");
				}
				else if (player.levelStars[levelNum - 1] == 2)
				{
					buttonSprite.SetSprite(mapButtonAtlas, "spot_4");
				}
				else if (player.levelStars[levelNum - 1] == 1)
				{
					buttonSprite.SetSprite(mapButtonAtlas, "spot_3");
				}
				else
				{
					buttonSprite.SetSprite(mapButtonAtlas, "spot_2");
				}

				flag.SetActive(false);
				starsGroup.SetActive(false);
			}
			else
			{
				MetaMapManager.Instance.selectEffect.transform.position = transform.position;
				buttonSprite.SetSprite(mapButtonAtlas, "spot_2");

				for (i = 0; i < stars.Length; i++)
				{
					// With 2 stars earned, stars[0] and stars[1] are shown and the rest hidden.
					if (i < player.levelStars[levelNum - 1])
					{
						stars[i].SetActive(true);
					}
					else
					{
						stars[i].SetActive(false);
					}
				}
				
				flag.SetActive(true);
				
				// A negative count hides the whole star group.
				if (player.levelStars[levelNum - 1] < 0)
				{
					starsGroup.SetActive(false);
				}
				else
				{
					starsGroup.SetActive(true);
				}
			}
		}
	}
}
