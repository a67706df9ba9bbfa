// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation that runs
// OnEnable/OnDisable for the whole subtree at once, component look-ups that match subclasses,
// SendMessage to public and private methods, Find by name. Written from Unity's documented behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keptOnLoad;
		internal bool isAsset;
		Transform m_Transform;

		public string tag = "Untagged";
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.Attach(this);
			this.components.Add(m_Transform);
			Engine.Register(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Engine.ActivationChanged(this, !was);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform.ChildList.ToArray())
				child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type)
					return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(this, false, true, false).ToArray(); }
		public Component[] GetComponents(Type type) { return Array.ConvertAll(Collect<Component>(this, false, true, false).FindAll(c => type.IsInstanceOfType(c)).ToArray(), c => c); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { List<T> l = Collect<T>(this, true, includeInactive, false); return l.Count > 0 ? l[0] : default(T); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return Collect<Component>(this, true, includeInactive, false).Find(c => type.IsInstanceOfType(c)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(this, true, includeInactive, false).ToArray(); }
		public T GetComponentInParent<T>() { List<T> l = Collect<T>(this, false, false, true); return l.Count > 0 ? l[0] : default(T); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Collect<T>(this, false, includeInactive, true).ToArray(); }

		internal static List<T> Collect<T>(GameObject go, bool children, bool includeInactive, bool parents)
		{
			List<T> result = new List<T>();
			AddAll(go, result, children, includeInactive);
			if (parents)
				for (Transform p = go.transform.parent; p != null; p = p.parent)
					if (includeInactive || p.gameObject.activeInHierarchy)
						AddAll(p.gameObject, result, false, includeInactive);
			return result;
		}
		static void AddAll<T>(GameObject go, List<T> result, bool children, bool includeInactive)
		{
			if (!includeInactive && children && !go.activeInHierarchy)
				return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T t)
					result.Add(t);
			if (children)
				foreach (Transform child in go.transform.ChildList)
					AddAll(child.gameObject, result, true, includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					received |= Engine.Send(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>
		/// The options argument is ignored in this stub, so nothing is logged when no component
		/// receives the message, whereas Unity logs an error under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
				Engine.Send(mb, methodName, parameter, true);
		}
		/// <summary>
		/// The options argument is ignored here because every level is sent with
		/// DontRequireReceiver, so a message with no receiver logs nothing, unlike Unity under
		/// RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = transform; t != null; t = t.parent)
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && (go.name == name || (name.Contains("/") && Engine.PathOf(go).EndsWith(name.TrimStart('/')))))
					return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && go.tag == tag)
					return go;
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here, while Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && go.tag == tag)
					list.Add(go);
			return list.ToArray();
		}
		/// <summary>
		/// Every primitive type gets a BoxCollider in this stub, whereas Unity gives a sphere a
		/// SphereCollider, a capsule or cylinder a CapsuleCollider and a plane or quad a
		/// MeshCollider.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().mesh = new Mesh();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}
	}
}
