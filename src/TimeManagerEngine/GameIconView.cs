/*
 * Sets an icon sprite from an atlas, either by resource type or by an explicit sprite name. The
 * renderer is hidden for types outside the Res_Food to Res_Limit range.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	[RequireComponent(typeof(tk2dSprite))]
	public class GameIconView : MonoBehaviour
	{
		public tk2dSprite iconSprite;
		public tk2dSpriteCollectionData iconsAtlas;

		public void SetIcon(ResourceType type)
		{
			// Types below Res_Food, or at or past Res_Limit, have no icon, so the renderer is
			// hidden rather than left showing an older sprite.
			if (type < ResourceType.Res_Food || type >= ResourceType.Res_Limit)
			{
				iconSprite.GetComponent<Renderer>().enabled = false;
				return;
			}

			if (!iconSprite.GetComponent<Renderer>().enabled) 
			{
				iconSprite.GetComponent<Renderer>().enabled = true;
			}

			// A type inside the range but missing from this switch leaves the renderer enabled
			// with whatever sprite was set before.
			switch (type) 
			{
			case ResourceType.Res_Food:
				iconSprite.SetSprite (iconsAtlas, "resurses_food_1");
				break;
			case ResourceType.Res_Wood:
				iconSprite.SetSprite (iconsAtlas, "resurses_wood_1");
				break;
			case ResourceType.Res_Stone:
				iconSprite.SetSprite (iconsAtlas, "resurses_stone_1");
				break;
			case ResourceType.Res_Gem:
				iconSprite.SetSprite (iconsAtlas, "resurses_cristall_1");
				break;
			case ResourceType.Res_Worker:
				iconSprite.SetSprite (iconsAtlas, "ico_head_builder");
				break;
			case ResourceType.Res_Fireman:
				iconSprite.SetSprite (iconsAtlas, "ico_head_firefighter");
				break;
			case ResourceType.Res_Wizard:
				iconSprite.SetSprite (iconsAtlas, "ico_head_mage");
				break;
			case ResourceType.Res_Humorist:
				iconSprite.SetSprite (iconsAtlas, "ico_head_humorist");
				break;
			}
		}
		
		public void SetIcon(string name)
		{
			iconSprite.GetComponent<Renderer>().enabled = true;
			iconSprite.SetSprite(iconsAtlas, name);
		}
	}
}
