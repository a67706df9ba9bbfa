// The level's prefabs for the production buildings, farms and the hall.
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildingPrefabs(ObjectsManager objects)
		{
		}
	}
}
