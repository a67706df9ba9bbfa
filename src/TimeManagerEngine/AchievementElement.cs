/*
 * Shows one achievement trophy whose sprite reflects whether the current player has earned it, and
 * drives the shared description popup while the trophy is pressed. UpdateGraphics reads the
 * player's achievement counter for the assigned type and picks the matching sprite from the atlas.
 * It uses the disabled variant when that counter is below one. It runs on every enable and after
 * Init changes the type, so the trophy follows progress each time it reappears. Press and release
 * forward to the AchievementDescription singleton, which is shown with this element and hidden
 * again.
 */
namespace TimeManagerEngine
{
	using UnityEngine;

	/// <summary>
	/// Achievement element.
	/// </summary>
	public class AchievementElement : MonoBehaviour
	{
		/// <summary>
		/// Selects both the sprite name and the slot read from Player.Instance.achievements; its
		/// integer value is used directly as that array index.
		/// </summary>
		public AchievementType type;
		public tk2dSpriteCollectionData trophieAtlas;
		public tk2dBaseSprite trophieSprite;
		/// <summary>
		/// Passed unchanged to AchievementDescription.Show on press; set per instance in the
		/// inspector.
		/// </summary>
		public float offsetDirection = 1.0F;

		string suffix = string.Empty;


		/// <summary>
		/// Raises the enable event.
		/// </summary>
		void OnEnable()
		{
			UpdateGraphics();
		}


		public void Init(AchievementType val)
		{
			type = val;
			UpdateGraphics();
		}


		/// <summary>
		/// Raises the button achievement down event.
		/// </summary>
		public void OnButtonAchievement_Down()
		{
			AchievementDescription.Instance.Show(this, offsetDirection);
		}


		/// <summary>
		/// Raises the button achievement up event.
		/// </summary>
		public void OnButtonAchievement_Up()
		{
			AchievementDescription.Instance.Hide();
		}


		/// <summary>
		/// Update graphics
		/// </summary>
		void UpdateGraphics()
		{
			// Reset first so an earned achievement drops a "_dis" left over from an earlier call.
			suffix = string.Empty;
			// A counter below one means not earned: Gardener with 0 gives "gardener_dis", with 1
			// or more gives "gardener".
			if (Player.Instance.achievements[(int)type] < 1)
				suffix = "_dis";
			// A type with no case here leaves the current sprite unchanged.
			switch(type)
			{
			case AchievementType.Sinker:
				trophieSprite.SetSprite(trophieAtlas, "sinker" + suffix);
				break;
			case AchievementType.Gardener:
				trophieSprite.SetSprite(trophieAtlas, "gardener" + suffix);
				break;
			case AchievementType.Builder:
				trophieSprite.SetSprite(trophieAtlas, "builder" + suffix);
				break;
			case AchievementType.NatureUnity:
				trophieSprite.SetSprite(trophieAtlas, "nature_unity" + suffix);
				break;
			case AchievementType.FirstSeed:
				trophieSprite.SetSprite(trophieAtlas, "first_seed" + suffix);
				break;
			case AchievementType.SecondSeed:
				trophieSprite.SetSprite(trophieAtlas, "second_seed" + suffix);
				break;
			case AchievementType.ThirdSeed:
				trophieSprite.SetSprite(trophieAtlas, "third_seed" + suffix);
				break;
			case AchievementType.FourthSeed:
				trophieSprite.SetSprite(trophieAtlas, "fourth_seed" + suffix);
				break;
			case AchievementType.FifthSeed:
				trophieSprite.SetSprite(trophieAtlas, "fifth_seed" + suffix);
				break;
			case AchievementType.SixthSeed:
				trophieSprite.SetSprite(trophieAtlas, "sixth_seed" + suffix);
				break;
			case AchievementType.SeventhSeed:
				trophieSprite.SetSprite(trophieAtlas, "seventh_seed" + suffix);
				break;
			case AchievementType.MusicLover:
				trophieSprite.SetSprite(trophieAtlas, "music_lover" + suffix);
				break;
			case AchievementType.Pupil:
				trophieSprite.SetSprite(trophieAtlas, "pupil" + suffix);
				break;
			case AchievementType.TimeMasters:
				trophieSprite.SetSprite(trophieAtlas, "time_masters" + suffix);
				break;
			case AchievementType.Architect:
				trophieSprite.SetSprite(trophieAtlas, "architect" + suffix);
				break;
			case AchievementType.Lifeguard:
				trophieSprite.SetSprite(trophieAtlas, "lifeguard" + suffix);
				break;
			case AchievementType.Wizard:
				trophieSprite.SetSprite(trophieAtlas, "wizard" + suffix);
				break;
			case AchievementType.Boatman:
				trophieSprite.SetSprite(trophieAtlas, "boatman" + suffix);
				break;
			case AchievementType.FathersDaughter:
				trophieSprite.SetSprite(trophieAtlas, "fathers_daughter" + suffix);
				break;
			case AchievementType.Expert01:
				trophieSprite.SetSprite(trophieAtlas, "expert01" + suffix);
				break;
			case AchievementType.Expert02:
				trophieSprite.SetSprite(trophieAtlas, "expert02" + suffix);
				break;
			case AchievementType.Expert03:
				trophieSprite.SetSprite(trophieAtlas, "expert03" + suffix);
				break;
			case AchievementType.AllTrophies:
				trophieSprite.SetSprite(trophieAtlas, "all_trophies" + suffix);
				break;
			}
		}
	}
}
