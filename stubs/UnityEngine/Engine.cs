// Stand-in for the Unity engine's player loop, which a host program drives: scenes built by
// registered builders, Awake/OnEnable/Start/Main/Update/LateUpdate/OnDisable/OnDestroy found by
// name on the runtime type, coroutines, Invoke, trigger enter/exit by overlapping bounds, Destroy
// at the end of the frame and scene loads. Time advances a fixed step a frame, so runs repeat.
// Exceptions thrown inside a message are written to standard error and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 0.02f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly HashSet<long> touching = new HashSet<long>();
		static int building;
		internal static string pendingScene;
		internal static AsyncOperation pendingOperation;

		/// <summary>Name of the scene that is loaded.</summary>
		public static string SceneName { get; private set; }
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>Number of exceptions and errors written to standard error.</summary>
		public static int ErrorCount { get; private set; }
		/// <summary>Frames run since the start.</summary>
		public static int FrameCount { get; private set; }

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneOrder.Add(name);
			scenes[name] = build;
		}
		public static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
		public static string SceneAt(int index) { return sceneOrder[index]; }

		/// <summary>Forgets every object and starts the clock again (a new start of the program).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			toDestroy.Clear();
			timedDestroys.Clear();
			touching.Clear();
			pendingScene = null;
			pendingOperation = null;
			SceneName = null;
			QuitRequested = false;
			ErrorCount = 0;
			FrameCount = 0;
			building = 0;
			Time.Reset();
			Input.Reset();
		}

		/// <summary>Builds the named scene at once, after destroying what it replaces.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keptOnLoad && !go.destroyed)
					DestroyNow(go);
			SceneName = name;
			Build(build);
		}

		/// <summary>Runs the builder with messages held back, then wakes what it made.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0)
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null)
						Wake(go);
		}

		/// <summary>Marks an object's hierarchy as an asset (a prefab): out of the scene, never run.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.isAsset = true;
				objects.Remove(t.gameObject);
			}
			return go;
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			FrameCount++;
			Time.Advance(FrameStep);
			Input.BeginFrame();
			List<MonoBehaviour> behaviours = Running();
			foreach (MonoBehaviour mb in behaviours)
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					// Unity has no Main message; here a method named Main, if the type has one, is
					// called once just before Start.
					Call(mb, "Main", null);
					object r = Call(mb, "Start", null);
					if (r is IEnumerator e && Runs(mb))
						StartCoroutine(mb, e, "Start");
				}
			// This loop never sends FixedUpdate, which Unity sends on its fixed timestep.
			foreach (MonoBehaviour mb in behaviours)
				if (mb.started && Runs(mb))
					Call(mb, "Update", null);
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (!c.destroyed)
							Guard(c.EngineTick);
			RunInvokes();
			StepCoroutines(false);
			foreach (MonoBehaviour mb in behaviours)
				if (mb.started && Runs(mb))
					Call(mb, "LateUpdate", null);
			// Trigger messages come here, after LateUpdate, and from overlapping bounds alone,
			// with no Rigidbody needed and no layer check. Unity raises them in its physics step
			// before Update, needs a Rigidbody on one side and honours the layer collision matrix.
			// No OnTriggerStay is sent here; Unity sends it while the colliders keep overlapping.
			Triggers();
			StepCoroutines(true);
			EndOfFrame();
		}

		/// <summary>Runs frames until the given time has passed on the real clock.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameStep));
			for (int i = 0; i < frames && !QuitRequested; i++)
				Frame();
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed)
					yield return go;
		}

		/// <summary>Path of names from the scene root, as the host's commands name objects.</summary>
		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				path = t.gameObject.name + "/" + path;
			return path;
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && Runs(mb))
							list.Add(mb);
			return list;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<Object> LiveObjects(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (building == 0 && !c.gameObject.isAsset && c.gameObject.activeInHierarchy && c is Behaviour b)
				WakeOne(b);
		}

		// activated: the object was just turned on, so behaviours that woke before are enabled again.
		static void Wake(GameObject go, bool activated = false)
		{
			if (go.destroyed || go.isAsset || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && !b.destroyed)
				{
					if (!b.awoken)
						WakeOne(b);
					else if (activated && b.enabled && b is MonoBehaviour mb)
						Call(mb, "OnEnable", null);
				}
			foreach (Transform child in go.transform.ChildList.ToArray())
				Wake(child.gameObject, activated);
		}

		static void WakeOne(Behaviour b)
		{
			b.awoken = true;
			if (b is MonoBehaviour mb)
			{
				Call(mb, "Awake", null);
				if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, "OnEnable", null);
			}
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (building > 0 || go.isAsset)
				return;
			if (nowActive)
				Wake(go, true);
			else
				Disable(go);
		}

		static void Disable(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
				{
					mb.StopAllCoroutines();
					if (mb.enabled)
						Call(mb, "OnDisable", null);
				}
			foreach (Transform child in go.transform.ChildList.ToArray())
				if (child.gameObject.active)
					Disable(child.gameObject);
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (building > 0 || !(b is MonoBehaviour mb))
				return;
			Call(mb, enabled ? "OnEnable" : "OnDisable", null);
		}

		// ---- messages ----

		// A method of that name taking no argument (argCount 0) or one that accepts the argument
		// (argCount 1); parameters past those must be optional and take their defaults.
		static MethodInfo Find(Type type, string name, int argCount, object arg = null)
		{
			string key = type.FullName + ":" + name + ":" + argCount + ":" + (arg == null ? "" : arg.GetType().FullName);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != name || m.IsGenericMethodDefinition || ps.Length < argCount || Array.Exists(ps, p => p.Position >= argCount && !p.IsOptional))
						continue;
					if (argCount == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
						continue;
					found = m;
					break;
				}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message by name; returns its result (a coroutine's IEnumerator).</summary>
		public static object Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = arg == null ? Find(mb.GetType(), name, 0) : null;
			if (m == null)
				m = Find(mb.GetType(), name, 1, arg);
			if (m == null && arg != null)
				m = Find(mb.GetType(), name, 0);
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = i == 0 && arg != null ? arg : ps[i].IsOptional ? ps[i].DefaultValue : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
			if (args.Length > 0 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
				args[0] = ps[0].IsOptional ? ps[0].DefaultValue : null;
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static bool Send(MonoBehaviour mb, string name, object arg, bool any)
		{
			if (Find(mb.GetType(), name, 0) == null && Find(mb.GetType(), name, 1, arg) == null)
				return false;
			object r = Call(mb, name, arg);
			if (r is IEnumerator e)
				StartCoroutine(mb, e, name);
			return true;
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { LogException(e); }
		}

		internal static void LogException(Exception e)
		{
			ErrorCount++;
			Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}
		internal static void LogError(string message)
		{
			ErrorCount++;
			Console.Error.WriteLine("Error: " + message);
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			Coroutine c = new Coroutine(mb, routine, name);
			Step(c);
			if (!c.done)
				mb.coroutines.Add(c);
			return c;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in AllBehaviours())
			{
				foreach (Coroutine c in mb.coroutines.ToArray())
				{
					if (c.done || mb.destroyed || !mb.gameObject.activeInHierarchy || c.atEndOfFrame != endOfFrame || !Ready(c))
						continue;
					Step(c);
				}
				mb.coroutines.RemoveAll(c => c.done);
			}
		}

		static List<MonoBehaviour> AllBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb && (mb.coroutines.Count > 0 || mb.invokes.Count > 0))
						list.Add(mb);
			return list;
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitingOn;
			if (w is Coroutine other)
				return other.done;
			if (w is AsyncOperation op)
				return op.isDone;
			if (w is WWW www)
				return www.isDone;
			if (w is CustomYieldInstruction cy)
				return !cy.keepWaiting;
			if (FrameCount < c.resumeFrame)
				return false;
			if (c.resumeRealtime)
				return Time.realtimeSinceStartup >= c.resumeAt;
			return Time.time >= c.resumeAt;
		}

		static void Step(Coroutine c)
		{
			c.waitingOn = null;
			c.resumeAt = 0f;
			c.resumeFrame = 0;
			c.resumeRealtime = false;
			c.atEndOfFrame = false;
			while (!c.done)
			{
				if (c.owner.destroyed)
				{
					c.done = true;
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					LogException(e);
					c.done = true;
					return;
				}
				if (c.done)
					return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
						c.done = true;
					continue;
				}
				// WaitForFixedUpdate falls to the last branch and waits one frame, as yield return
				// null does, while in Unity it resumes after the next FixedUpdate.
				object cur = top.Current;
				if (cur is WaitForSeconds ws)
					c.resumeAt = Time.time + ws.seconds;
				else if (cur is WaitForSecondsRealtime wr)
				{
					c.resumeAt = Time.realtimeSinceStartup + wr.seconds;
					c.resumeRealtime = true;
				}
				else if (cur is WaitForEndOfFrame)
					c.atEndOfFrame = true;
				else if (cur is Coroutine || cur is AsyncOperation || cur is WWW || cur is CustomYieldInstruction)
					c.waitingOn = cur;
				else if (cur is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				else
					c.resumeFrame = FrameCount + 1;
				return;
			}
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in AllBehaviours())
				foreach (KeyValuePair<string, float[]> inv in mb.invokes.ToArray())
				{
					if (mb.destroyed || Time.time < inv.Value[0])
						continue;
					if (inv.Value[1] >= 0f)
						inv.Value[0] += Mathf.Max(inv.Value[1], FrameStep);
					else
						mb.invokes.Remove(inv);
					Call(mb, inv.Key, null);
				}
		}

		// ---- triggers ----

		static void Triggers()
		{
			List<Component> colliders = new List<Component>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if ((c is Collider c3 && c3.enabled) || (c is Collider2D c2 && c2.enabled))
							colliders.Add(c);
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Component a = colliders[i], b = colliders[j];
					bool twoD = a is Collider2D;
					if (twoD != (b is Collider2D) || a.gameObject == b.gameObject || !(IsTrigger(a) || IsTrigger(b)))
						continue;
					long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
					bool overlap = BoundsOf(a).Intersects(BoundsOf(b));
					if (overlap == touching.Contains(key))
						continue;
					if (overlap)
						touching.Add(key);
					else
						touching.Remove(key);
					string message = (overlap ? "OnTriggerEnter" : "OnTriggerExit") + (twoD ? "2D" : "");
					Notify(a.gameObject, message, b);
					Notify(b.gameObject, message, a);
				}
			touching.RemoveWhere(k => !Alive((int)(k >> 32)) || !Alive((int)(uint)k));
			bool Alive(int id) => colliders.Exists(c => c.GetInstanceID() == id);
		}
		static bool IsTrigger(Component c) { return c is Collider c3 ? c3.isTrigger : ((Collider2D)c).isTrigger; }
		static Bounds BoundsOf(Component c) { return c is Collider c3 ? c3.bounds : ((Collider2D)c).bounds; }
		static void Notify(GameObject go, string message, Component other)
		{
			if (go.destroyed || !go.activeInHierarchy)
				return;
			// Only running behaviours get the message here; Unity also sends trigger messages to
			// disabled MonoBehaviours.
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && Runs(mb))
					Send(mb, message, other, true);
		}

		// ---- destroy and scene loads ----

		internal static void DestroyAtEndOfFrame(Object obj)
		{
			if (!toDestroy.Contains(obj))
				toDestroy.Add(obj);
		}
		internal static void DestroyLater(Object obj, float time) { timedDestroys.Add(new KeyValuePair<Object, float>(obj, time)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy && !go.isAsset)
					Disable(go);
				DestroyTree(go);
				go.transform.SetParentQuiet(null);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					mb.StopAllCoroutines();
					if (mb.enabled && mb.gameObject.activeInHierarchy)
						Call(mb, "OnDisable", null);
					Call(mb, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.ChildList.ToArray())
				DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
					Call(mb, "OnDestroy", null);
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> td in timedDestroys.ToArray())
				if (Time.time >= td.Value)
				{
					timedDestroys.Remove(td);
					DestroyAtEndOfFrame(td.Key);
				}
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (!o.destroyed)
					DestroyNow(o);
			}
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				AsyncOperation op = pendingOperation;
				pendingOperation = null;
				LoadScene(name);
				if (op != null)
				{
					op.progress = 1f;
					op.isDone = true;
				}
			}
			if (pendingOperation != null && pendingOperation.allowSceneActivation)
				pendingScene = pendingOperation.sceneName;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original is Component comp)
			{
				GameObject copy = (GameObject)Clone(comp.gameObject, position, rotation, parent);
				return copy.components[comp.gameObject.components.IndexOf(comp)];
			}
			if (!(original is GameObject source))
			{
				Object o = original.CloneAsset();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject root;
			try
			{
				root = CloneObject(source, map);
				foreach (KeyValuePair<object, object> pair in map)
					if (pair.Key is Component from)
						CopyFields(from, pair.Value, map, 0);
				root.name = source.name + "(Clone)";
				if (parent != null)
					root.transform.SetParent(parent, false);
				if (position.HasValue)
					root.transform.position = position.Value;
				if (rotation.HasValue)
					root.transform.rotation = rotation.Value;
			}
			finally { building--; }
			if (building == 0)
				Wake(root);
			return root;
		}

		static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.active = source.active;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.Attach(go);
					go.components.Add(n);
					map[c] = n;
				}
			foreach (Transform child in source.transform.ChildList)
				CloneObject(child.gameObject, map).transform.SetParentQuiet(go.transform);
			return go;
		}

		static bool Serialized(FieldInfo f, bool all)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
				return false;
			if (f.Name.Contains("k__BackingField"))
				return all;
			return all || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t != typeof(Transform) && Serialized(f, false))
						f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
		}

		static object CloneValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value;
			object mapped;
			if (map.TryGetValue(value, out mapped))
				return mapped;
			Type type = value.GetType();
			if (value is Object)
				return value;
			if (depth > 10)
				return value;
			if (value is Array array)
			{
				Array items = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					items.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
				return items;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(CloneValue(item, map, depth + 1));
				return list;
			}
			// An object of a class not marked Serializable ends up shared between the original and
			// the clone here. Unity does not serialize such a field, so in Unity the clone keeps
			// whatever value its own initializers give.
			if (type.IsValueType || !type.IsSerializable)
				return value;
			object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, false))
						f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
			return copy;
		}
	}
}
