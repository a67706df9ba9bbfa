// The level's prefabs for the fireman, wizard and humorist units and their houses.
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void UnitPrefabs(ObjectsManager objects)
		{
			Fireman fireman = UnitPrefab<Fireman>("Fireman", "fireman", "honk", "hit", "runVedro");
			Transform model = fireman.modelTransfrom;
			fireman.bucket = Kit.Sprite(model, "Bucket", "bucket", 20f, 0f, "objects").gameObject;
			fireman.bucket_idle = Kit.Sprite(model, "BucketIdle", "bucket", -20f, 0f, "objects").gameObject;
			fireman.pipe = Kit.Sprite(model, "Pipe", "pipe", 20f, 10f, "objects").gameObject;
			Kit.Add<FiremanAnimationEvents>(model.gameObject, "target", fireman);
			// The honk drives a gremlin off half-way and ends the fireman's work at its end; the hit waters.
			Clip(fireman.animator, "honk").AddEvent(new AnimationEvent(0.5f, "HonkOnEnemyDone"));
			Clip(fireman.animator, "honk").AddEvent(new AnimationEvent(1f, "HonkFinished"));
			Clip(fireman.animator, "hit").AddEvent(new AnimationEvent(1f, "WaterHitFinished"));
			objects.prefab_fireman = fireman.gameObject;

			Wizard wizard = UnitPrefab<Wizard>("Wizard", "wizard", "druidCast");
			wizard.effect_cast = GameKit.Particles(wizard.transform, "CastEffect", false);
			// The cast plays over the work's time; the spell lands early and ends the work at its end.
			wizard.castClip = Clip(wizard.animator, "druidCast");
			wizard.castClip.AddEvent(new AnimationEvent(0.1f, "SpawnCastEffect"));
			wizard.castClip.AddEvent(new AnimationEvent(1f, "CastEffectEnded"));
			Kit.Add<WizardAnimationEvents>(wizard.modelTransfrom.gameObject, "target", wizard);
			objects.prefab_wizard = wizard.gameObject;

			Humorist humorist = UnitPrefab<Humorist>("Humorist", "humorist", "Work");
			Kit.Add<HumoristAnimationEvents>(humorist.modelTransfrom.gameObject, "target", humorist);
			// The trigger reaches down from the units' layer to the buildings' colliders.
			GameObject trigger = Kit.Obj("HumoristCollider", humorist.transform);
			BoxCollider box = trigger.AddComponent<BoxCollider>();
			box.size = new Vector3(60f, 60f, 1000f);
			box.isTrigger = true;
			Kit.Add<HumoristCollider>(trigger, "m_UnitReference", humorist);
			objects.prefab_humorist = humorist.gameObject;

			objects.prefabs_wizardHouses = UnitHouses("WizardHouse", "magichouse", "ico_head_wizard");
			objects.prefabs_firemanHouses = UnitHouses("FiremanHouse", "barracks", "ico_head_fireman");
			objects.prefabs_humoristHouses = UnitHouses("HumoristHouse", "humoristhouse", "ico_head_humorist");
		}

		/// <summary>A unit: a model with an animator playing the named states (one second each), a shadow and a speed trail.</summary>
		static T UnitPrefab<T>(string name, string sprite, params string[] states) where T : Unit
		{
			GameObject go = Kit.Prefab(name);
			T unit = go.AddComponent<T>();
			GameObject model = Kit.Sprite(go.transform, "Model", sprite, 0f, 0f, "objects").gameObject;
			unit.animator = model.AddComponent<Animator>();
			unit.animator.runtimeAnimatorController = new RuntimeAnimatorController();
			List<AnimationClip> clips = new List<AnimationClip> { new AnimationClip("Run", 1f) { wrapMode = WrapMode.Loop }, new AnimationClip("idle", 1f) { wrapMode = WrapMode.Loop } };
			foreach (string state in states)
				clips.Add(new AnimationClip(state, 1f));
			unit.animator.runtimeAnimatorController.animationClips = clips.ToArray();
			unit.modelTransfrom = model.transform;
			unit.modelShadow = Kit.Obj("Shadow", go.transform);
			unit.effect_speedBoost = Kit.Obj("SpeedBoost", go.transform);
			unit.effect_speedBoost.AddComponent<TrailRenderer>();
			return unit;
		}

		static AnimationClip Clip(Animator animator, string state)
		{
			return System.Array.Find(animator.runtimeAnimatorController.animationClips, c => c.name == state);
		}

		/// <summary>The three levels of a unit house: its units' heads over it and the upgrade icon.</summary>
		static List<GameObject> UnitHouses(string name, string sprite, string head)
		{
			List<GameObject> houses = new List<GameObject>();
			for (int level = 1; level <= 3; level++)
			{
				House house = GameKit.MapObject<House>(name + "0" + level, sprite + "0" + level, 3);
				house.iconUnit = new tk2dBaseSprite[level];
				for (int i = 0; i < level; i++)
					house.iconUnit[i] = Kit.Sprite(house.transform, "Unit" + (i + 1), head, -30f + 30f * i, 80f);
				Kit.Add<UpgradeableBuilding>(house.gameObject, "upgradeableIcon", Kit.Sprite(house.transform, "UpgradeIcon", "", 50f, 50f, "objects"));
				houses.Add(house.gameObject);
			}
			return houses;
		}
	}
}
