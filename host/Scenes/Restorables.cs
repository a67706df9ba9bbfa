// The level's prefabs for the objects a player restores.
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RestorePrefabs(ObjectsManager objects)
		{
		}
	}
}
