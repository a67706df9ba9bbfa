// The level's prefabs for the fireman, wizard and humorist units and their houses.
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void UnitPrefabs(ObjectsManager objects)
		{
		}
	}
}
