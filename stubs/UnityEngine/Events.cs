// Stand-in for the Unity engine's UnityEngine.Events (UnityEvent with listeners added in code or
// set as a scene would, each a target object and a method name) and UnityEngine.UI.Text.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
	}

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
		/// <summary>Persistent calls, as the inspector sets them: a target, the name of a method it has, an argument.</summary>
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public int GetPersistentEventCount() { return persistentCalls.Count; }
		public void AddPersistentListener(Object target, string methodName, object argument = null) { persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument }); }

		public void Invoke()
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
				if (call.target is MonoBehaviour mb && mb)
					Engine.Call(mb, call.methodName, call.argument);
				else if (call.target is GameObject go && go && call.methodName == "SetActive")
					go.SetActive((bool)call.argument);
			foreach (UnityAction a in listeners.ToArray())
				a();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize = 14;
	}
}
