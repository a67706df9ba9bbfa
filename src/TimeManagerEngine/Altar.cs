/*
 * Runs a production building that produces nothing until it is restored, then produces resources
 * in a fixed rotation at random intervals. Init reads a delay range and a resource list from the
 * digits of additionalInfo_2. It then chooses the broken or intact sprite from additionalInfo_1
 * and marks an intact altar restored at once; Restore does the same later, at runtime. The
 * overrides give ProductionBuilding the delay, the next resource and a gate that blocks production
 * until isRestored is set.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Altar : ProductionBuilding
    {
		private const string DEFAULT_CONFIG_STR = "11215213";

		[HideInInspector]
		public bool isRestored = false;
		private int minProductionDelay;
		private int maxProductionDelay;
		private ResourceType[] productionResources;

		private int currentResourceIndex;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

			ParseAdditionalInfo2();

			// Values of additionalInfo_1 other than 0 and 1 keep whatever sprite the base Init
			// left.
			if(additionalInfo_1 == 0)
			{
				spriteObject.SetSprite(objectsAtlas, "altar_broken");
			}
			else if(additionalInfo_1 == 1)
			{
				spriteObject.SetSprite(objectsAtlas, "altar_normal");
			}
			spriteObject.ForceCreateCollider();

			if(additionalInfo_1 == 1)
			{
				Restored();
			}

			spawnPoint = new Vector3(0, 80f, -0.5f);
        }

		private void ParseAdditionalInfo2()
		{
			string configStr = additionalInfo_2.ToString();
			// Digit layout: index 0 is ignored, 1-2 give the minimum delay, 3-4 the maximum, and
			// each digit from index 5 on names one resource. With five digits or fewer there would
			// be no resource, so the default string is used instead. Example: 1030513 gives delays
			// 3 to 5 and resources Gem, Wood.
			if(configStr.Length <= 5)
			{
				configStr = DEFAULT_CONFIG_STR;
			}

			minProductionDelay = int.Parse(configStr[1] + configStr[2].ToString());
			maxProductionDelay = int.Parse(configStr[3] + configStr[4].ToString());

			productionResources = new ResourceType[configStr.Length - 5];
			for(int i = 5; i < configStr.Length; ++i)
			{
				ResourceType resType;
				// Digits 0 to 3 map to Food, Gem, Stone and Wood; any other digit falls back to
				// Food.
				switch(int.Parse(configStr[i].ToString()))
				{
				case 0:
					resType = ResourceType.Res_Food;
					break;
				case 1:
					resType = ResourceType.Res_Gem;
					break;
				case 2:
					resType = ResourceType.Res_Stone;
					break;
				case 3:
					resType = ResourceType.Res_Wood;
					break;
				default:
					resType = ResourceType.Res_Food;
					break;
				}

				productionResources[i - 5] = resType;
			}
		}

		private void Restored()
		{
			isRestored = true;
			currentResourceIndex = 0;
		}

		public void Restore()
		{
			spriteObject.SetSprite(objectsAtlas, "altar_normal");
			spriteObject.ForceCreateCollider();
			Restored();
		}

		protected override int GetProductionTime()
		{
			// Random.Range with ints excludes its upper bound, so the +1 makes the maximum
			// reachable: bounds 3 and 5 yield 3, 4 or 5.
			return Random.Range(minProductionDelay, maxProductionDelay + 1);
		}

		protected override ObjectType GetResType()
		{
			ResourceType resType = productionResources[currentResourceIndex];

			// Round-robin that wraps at the end of the list, so resources repeat in config order.
			++currentResourceIndex;
			currentResourceIndex %= productionResources.Length;

			// Converts by enum name; Enum.Parse throws if ObjectType has no member with the same
			// name.
			return (ObjectType)System.Enum.Parse(typeof(ObjectType), resType.ToString());
		}

		protected override bool ShouldProduce()
		{
			return base.ShouldProduce() && isRestored;
		}

		protected override AudioClipId GetAudioClipId()
		{
			return AudioClipId.sound_altar;
		}
    }
}
