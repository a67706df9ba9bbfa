// The level's prefabs for the obstacles that need more than the plain obstacle prefab.
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void ObstaclePrefabs(ObjectsManager objects)
		{
		}
	}
}
