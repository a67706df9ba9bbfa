// Stand-in for the Unity engine's UnityEngine.Events (UnityEvent with listeners added in code or
// set as a scene would, each a target object and a method name) and UnityEngine.UI.Text.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
		/// <summary>Persistent calls, as the inspector sets them: a target and the name of a method it has.</summary>
		public List<KeyValuePair<Object, string>> persistentCalls = new List<KeyValuePair<Object, string>>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public int GetPersistentEventCount() { return persistentCalls.Count; }
		public void AddPersistentListener(Object target, string methodName) { persistentCalls.Add(new KeyValuePair<Object, string>(target, methodName)); }

		public void Invoke()
		{
			foreach (KeyValuePair<Object, string> call in persistentCalls.ToArray())
				if (call.Key)
				{
					MonoBehaviour mb = call.Key as MonoBehaviour;
					if (mb != null)
						Engine.Call(mb, call.Value, null);
					else if (call.Key is GameObject go && call.Value == "SetActive")
						go.SetActive(!go.activeSelf);
				}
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
