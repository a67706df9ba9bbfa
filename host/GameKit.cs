// What the level's scene adds to the scene kit: map object prefabs (a sprite, a clickable item and
// work points on the root), effect prefabs, resource icons, and the names the console shows for
// the map objects the level creates.
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static class GameKit
	{
		/// <summary>A map object prefab: the sprite, its renderer and a clickable item on the root, and work points around it.</summary>
		public static T MapObject<T>(string name, string sprite, int workPoints) where T : BaseMapObject
		{
			GameObject go = Kit.Prefab(name);
			go.AddComponent<MeshRenderer>();
			tk2dSprite s = go.AddComponent<tk2dSprite>();
			s.SetSprite(Kit.Atlas("objects"), sprite);
			go.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
			T obj = go.AddComponent<T>();
			Kit.Set(obj, "objectsAtlas", Kit.Atlas("objects"), "spriteObject", s, "uiItem", go.AddComponent<tk2dUIItem>());
			obj.workPoints = new List<WorkPoint>();
			for (int i = 0; i < workPoints; i++)
				obj.workPoints.Add(new WorkPoint { visualPoint = Kit.Obj("WorkPoint" + (i + 1), go.transform, -40f + 40f * i, -40f).transform });
			return obj;
		}

		/// <summary>A prefab that is a sprite.</summary>
		public static GameObject SpritePrefab(string name, string sprite, string atlas = "objects")
		{
			return Engine.MakePrefab(Kit.Sprite(null, name, sprite, 0f, 0f, atlas).gameObject);
		}

		/// <summary>An effect prefab with its effect component.</summary>
		public static T Effect<T>(string name, params object[] fields) where T : EffectBase
		{
			return Kit.Add<T>(Kit.Prefab(name), fields);
		}

		/// <summary>A resource icon: its sprite, from the GUI atlas.</summary>
		public static GameIconView Icon(Transform parent, string name, float x = 0f, float y = 0f)
		{
			tk2dSprite s = Kit.Sprite(parent, name, "", x, y);
			return Kit.Add<GameIconView>(s.gameObject, "iconSprite", s, "iconsAtlas", Kit.Atlas("gui"));
		}

		/// <summary>A row of icons each with a value label (icon1, value1, ...).</summary>
		public static void IconRow(Transform parent, int count, out GameIconView[] icons, out tk2dTextMesh[] values)
		{
			icons = new GameIconView[count];
			values = new tk2dTextMesh[count];
			for (int i = 0; i < count; i++)
			{
				icons[i] = Icon(parent, "icon" + (i + 1), -100f + 80f * i);
				values[i] = Kit.Label(parent, "value" + (i + 1), "", null, -70f + 80f * i);
			}
		}

		/// <summary>An animation with one clip that Play() plays.</summary>
		public static Animation Anim(GameObject go, string clip, float length = 0.5f)
		{
			Animation anim = Kit.Anim(go);
			anim.clip = new AnimationClip(clip, length);
			return anim;
		}

		public static ParticleSystem Particles(Transform parent, string name, bool active = true)
		{
			return Kit.Obj(name, parent, 0f, 0f, active).AddComponent<ParticleSystem>();
		}
	}

	/// <summary>
	/// The console's names for the map objects: the level makes every obstacle and resource from one
	/// prefab, so each object under the objects manager is named after its type (and its id, when a
	/// sibling has that type too), as a player tells them apart by their look.
	/// </summary>
	public class MapObjectNames : MonoBehaviour
	{
		void LateUpdate()
		{
			HashSet<string> used = new HashSet<string>();
			foreach (BaseObject obj in GetComponentsInChildren<BaseObject>())
			{
				string name = obj.ObjectType.ToString();
				if (!used.Add(obj.transform.parent.GetInstanceID() + "/" + name))
					name += "_" + obj.ObjectID;
				obj.gameObject.name = name;
			}
		}
	}
}
