// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): component look-ups through
// the owner, enabled flags that run OnEnable/OnDisable, coroutines and Invoke. The player loop that
// calls the messages is in Engine.cs. Written from Unity's documented behaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject m_GameObject;

		internal void Attach(GameObject go) { m_GameObject = go; }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string t) { return m_GameObject.tag == t; }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessageUpwards(methodName, value, options); }

		// Called by the player loop for engine components that advance with time.
		internal virtual void EngineTick() { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool awoken;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (awoken && gameObject != null && gameObject.activeInHierarchy && !destroyed)
					Engine.EnabledChanged(this, value);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool resumeRealtime, atEndOfFrame, done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
			stack.Push(routine);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<KeyValuePair<string, float[]>> invokes = new List<KeyValuePair<string, float[]>>();
		internal bool started;

		/// <summary>
		/// A plain property that starts false here, whereas Unity's useGUILayout starts true.
		/// </summary>
		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			IEnumerator routine = Engine.Call(this, methodName, value) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { coroutines.ForEach(c => { if (c.routine == routine) c.done = true; }); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(string methodName) { coroutines.ForEach(c => { if (c.methodName == methodName) c.done = true; }); }
		public void StopAllCoroutines() { coroutines.ForEach(c => c.done = true); }

		public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<string, float[]>(methodName, new[] { Time.time + time, -1f })); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new KeyValuePair<string, float[]>(methodName, new[] { Time.time + time, repeatRate })); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.Key == methodName); }
		public bool IsInvoking(string methodName) { return invokes.Exists(i => i.Key == methodName); }
		public bool IsInvoking() { return invokes.Count > 0; }

		public static void print(object message) { Debug.Log(message); }
	}
}
