// The level's prefabs for the gremlin and the chest.
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void EnemyPrefabs(ObjectsManager objects)
		{
		}
	}
}
