// The level's prefabs for the obstacles that need more than the plain obstacle prefab: the plain
// one gets a mesh collider on its root (bridges, pits and swamps turn it off once passable, an open
// fern too) and the fern's path blocker; the fern and the kraken, which a fern and a kraken's
// waterlily put under themselves; the sleepyhead and the troll, which a wizard removes.
using System.Collections.Generic;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void ObstaclePrefabs(ObjectsManager objects)
		{
			GameObject obstacle = objects.prefab_obstacle;
			Object.DestroyImmediate(obstacle.GetComponent<BoxCollider>());
			obstacle.AddComponent<MeshCollider>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(100f, 100f, 1f)) };
			GameObject blocker = Kit.Sprite(obstacle.transform, "PathBlocker", "fern_path_blocker", 0f, 0f, "objects").gameObject;
			blocker.SetActive(false);
			obstacle.GetComponent<Obstacle>().renderer_pathBlocker = blocker.GetComponent<Renderer>();

			objects.prefab_kraken = GameKit.SpritePrefab("Kraken", "kraken");

			// The fern: closed until IsOpened is set, which plays its opening.
			GameObject fern = GameKit.SpritePrefab("Fern", "fern");
			RuntimeAnimatorController fernStates = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip("fern_open", 0.5f) } };
			fernStates.transitions.Add(new KeyValuePair<string, string>("IsOpened", "fern_open"));
			fern.AddComponent<Animator>().runtimeAnimatorController = fernStates;
			GameKit.Particles(fern.transform, "IdleParticles");
			objects.prefab_fern = fern;

			// The sleepyhead: a model turned towards its spawn point, that dies in "sleepDead".
			Sleepyhead sleepyhead = GameKit.MapObject<Sleepyhead>("Sleepyhead", "", 2);
			sleepyhead.modelPivot = Kit.Obj("Pivot", sleepyhead.transform).transform;
			GameObject model = Kit.Sprite(sleepyhead.modelPivot, "Model", "sleepyhead", 0f, 0f, "objects").gameObject;
			sleepyhead.animator = model.AddComponent<Animator>();
			sleepyhead.animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip("sleepDead", 1f) } };
			sleepyhead.renderer_pathBlocker = Kit.Sprite(sleepyhead.transform, "PathBlocker", "sleepyhead_path_blocker", 0f, 0f, "objects").GetComponent<Renderer>();
			objects.prefab_sleepyhead = sleepyhead.gameObject;

			// The troll: stands, and yawns after every fifth stand, each clip played once.
			Troll troll = GameKit.MapObject<Troll>("Troll", "", 2);
			tk2dSpriteAnimation clips = troll.gameObject.AddComponent<tk2dSpriteAnimation>();
			clips.clips = new[] { "stand_left", "stand_right", "yawn_left", "yawn_right" }.Select(c => Kit.AnimClip("Troll_" + c, tk2dSpriteAnimationClip.WrapMode.Once, "troll_" + c + "_1", "troll_" + c + "_2")).ToArray();
			troll.animator = troll.gameObject.AddComponent<tk2dSpriteAnimator>();
			troll.animator.Library = clips;
			Kit.Set(troll, "render", troll.GetComponent<MeshRenderer>());
			objects.prefab_troll = troll.gameObject;
		}
	}
}
