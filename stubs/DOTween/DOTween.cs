// Stand-in for DOTween (DG.Tweening), for the two example scripts Basics and Sequences: the DOTween
// entry point (Init, To, Sequence), the delegates and enums they name, and the hidden
// "[DOTween]" object whose Update advances every live tween by Time.deltaTime each frame.
// Written from the callers and DOTween's documented behaviour.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>What DOTween writes to the log. The stand-in writes errors only.</summary>
	public enum LogBehaviour { ErrorsOnly }

	/// <summary>Restart (the default) starts each loop again from the start; Yoyo plays every other loop backwards.</summary>
	public enum LoopType { Restart, Yoyo }

	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public static class DOTween
	{
		static Runner runner;
		internal static bool safeMode = true;
		// Tweens that run by themselves; tweens put in a Sequence leave this list and run through it.
		internal static readonly List<Tween> live = new List<Tween>();

		/// <summary>
		/// Starts DOTween with the given settings. Without it DOTween starts with its defaults (safe mode
		/// on) when the first tween is made; once started, later calls change nothing. Recycling only
		/// reuses spent tween objects, so the stand-in has nothing to do for it.
		/// </summary>
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
		{
			if (!Running())
				Boot(useSafeMode);
		}

		/// <summary>Tweens a value through a getter and a setter to endValue in duration seconds.</summary>
		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b) => a + b, Vector3.LerpUnclamped, null));
		}

		/// <summary>An empty sequence, to be filled with Append, Join and Insert.</summary>
		public static Sequence Sequence() { return Add(new Sequence()); }

		internal static T Add<T>(T t) where T : Tween
		{
			if (!Running())
				Boot(true);
			live.Add(t);
			return t;
		}

		// A destroyed runner means the engine started over (Engine.Reset, which marks the objects
		// destroyed but not their components): so does DOTween.
		static bool Running() { return runner != null && runner.gameObject != null; }

		static void Boot(bool useSafeMode)
		{
			safeMode = useSafeMode;
			live.Clear();
			GameObject go = new GameObject("[DOTween]");
			runner = go.AddComponent<Runner>();
			Object.DontDestroyOnLoad(go);
		}

		sealed class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (Tween t in live.ToArray())
					if (!t.killed)
						t.Advance(Time.deltaTime);
				live.RemoveAll(t => t.killed);
			}
		}
	}
}
