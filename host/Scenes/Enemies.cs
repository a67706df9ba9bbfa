// The level's prefabs for the gremlin and the chest.
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void EnemyPrefabs(ObjectsManager objects)
		{
			Gremlin gremlin = EnemyPrefab<Gremlin>("Gremlin", "gremlin", "Run", "Idle", "PickUp", "ReturnToSpawn");
			gremlin.m_ResourceIcon = Kit.Sprite(gremlin.transform, "Resource", "", 0f, 60f, "objects");
			// The loot leaves the ground half-way through the pick-up.
			gremlin.animator.runtimeAnimatorController.animationClips[2].AddEvent(new AnimationEvent(0.5f, "PickUpResource"));
			Kit.Add<GremlinAnimationEvents>(gremlin.modelTransfrom.gameObject, "m_TargetUnit", gremlin);
			GameObject trigger = Kit.Obj("GremlinCollider", gremlin.transform);
			BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
			box.size = new Vector2(60f, 60f);
			box.isTrigger = true;
			gremlin.aCollider = Kit.Add<GremlinCollider>(trigger, "m_TargetUnit", gremlin);
			objects.prefab_gremlin = gremlin.gameObject;

			// Each click blinks the chest; the last one plays Dead, whose end opens it.
			Chest chest = EnemyPrefab<Chest>("Chest", "chest", "Run", "idle", "Blink", "Dead");
			chest.animator.runtimeAnimatorController.animationClips[3].AddEvent(new AnimationEvent(1f, "DeadEvent"));
			chest.animator.runtimeAnimatorController.transitions.Add(new KeyValuePair<string, string>("Blink", "Blink"));
			chest.animator.runtimeAnimatorController.transitions.Add(new KeyValuePair<string, string>("Dead", "Dead"));
			Kit.Add<ChestAnimationEvents>(chest.modelTransfrom.gameObject, "m_Target", chest);
			objects.prefab_chest = chest.gameObject;
		}

		/// <summary>An enemy: its sound, a model with an animator playing the named states (one second each, the first two looping), a shadow, and a clickable body.</summary>
		static T EnemyPrefab<T>(string name, string sprite, params string[] states) where T : BaseMoveableObject
		{
			GameObject go = Kit.Prefab(name);
			go.AddComponent<AudioSource>().clip = new AudioClip("sound_" + sprite, 1f);
			T enemy = go.AddComponent<T>();
			GameObject model = Kit.Sprite(go.transform, "Model", sprite, 0f, 0f, "objects").gameObject;
			enemy.animator = model.AddComponent<Animator>();
			enemy.animator.runtimeAnimatorController = new RuntimeAnimatorController();
			enemy.animator.runtimeAnimatorController.animationClips = System.Array.ConvertAll(states, s => new AnimationClip(s, 1f));
			enemy.animator.runtimeAnimatorController.animationClips[0].wrapMode = WrapMode.Loop;
			enemy.animator.runtimeAnimatorController.animationClips[1].wrapMode = WrapMode.Loop;
			enemy.modelTransfrom = model.transform;
			enemy.modelShadow = Kit.Obj("Shadow", go.transform);
			// The body is a child: running home hides it, and the enemy with it stays.
			GameObject body = Kit.Obj("Body", go.transform);
			body.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
			Kit.Set(enemy, "objectsAtlas", Kit.Atlas("objects"), "uiItem", body.AddComponent<tk2dUIItem>());
			return enemy;
		}
	}
}
