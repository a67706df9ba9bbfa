// Stand-in for DOTween (DG.Tweening), for the two example scripts Basics and Sequences: tweens with
// loops (Restart, Yoyo) and relative end values, Transform shortcuts (DOMove, DOMoveX, DOMoveY,
// DORotate, DOScaleY) and Sequences built with Append, Join and Insert. Tweeners use DOTween's
// default ease, OutQuad; a Sequence runs its own timeline linearly. Start values are read when a
// tween is first rendered. Written from the callers and DOTween's documented behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool relative, killed;
		float elapsed;

		/// <summary>Length of one loop, or of all loops (infinity when they never end).</summary>
		public float Duration(bool includeLoops = true)
		{
			return !includeLoops || loops == 1 ? duration : loops < 0 ? float.PositiveInfinity : duration * loops;
		}

		/// <summary>Sets the tween at a position (seconds, 0 to duration) within one loop.</summary>
		internal abstract void Render(float position);

		internal void Advance(float deltaTime)
		{
			Goto(elapsed + deltaTime);
			if (loops >= 0 && elapsed >= Duration())
				killed = true;
		}

		/// <summary>Moves to a time counted from the start, loops included, rendering the ends of the loops crossed.</summary>
		internal void Goto(float to)
		{
			to = Mathf.Clamp(to, 0f, Duration());
			int from = Loop(elapsed), at = Loop(to);
			for (int k = from; k < at; k++)
			{
				Render(End(k));
				if (loopType == LoopType.Restart)
					Render(0f);
			}
			for (int k = from; k > at; k--)
			{
				Render(Start(k));
				if (loopType == LoopType.Restart)
					Render(duration);
			}
			elapsed = to;
			float p = duration > 0f ? Mathf.Clamp(to - at * duration, 0f, duration) : 0f;
			Render(loopType == LoopType.Yoyo && at % 2 == 1 ? duration - p : p);
		}

		int Loop(float t)
		{
			int k = duration > 0f ? (int)(t / duration) : 0;
			return loops > 0 && k >= loops ? loops - 1 : k;
		}
		float Start(int loop) { return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration : 0f; }
		float End(int loop) { return duration - Start(loop); }
	}

	public abstract class Tweener : Tween { }

	sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly T endValue;
		readonly Func<T, T, T> add;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> route;
		internal UnityEngine.Object target;
		bool started;
		T from, to;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
			Func<T, T, T> add, Func<T, T, float, T> lerp, Func<T, T, T> route)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.add = add;
			this.lerp = lerp;
			this.route = route;
		}

		internal override void Render(float position)
		{
			if (killed)
				return;
			// Safe mode: a tween whose target is gone, or whose getter or setter throws, is killed.
			if (!ReferenceEquals(target, null) && target == null)
			{
				Fail(new InvalidOperationException("The target of this tween has been destroyed"));
				return;
			}
			try
			{
				if (!started)
				{
					from = getter();
					to = relative ? add(from, endValue) : endValue;
					if (route != null)
						to = route(from, to);
					started = true;
				}
				float x = duration > 0f ? position / duration : 1f;
				setter(lerp(from, to, x * (2f - x)));
			}
			catch (Exception e)
			{
				Fail(e);
			}
		}

		void Fail(Exception e)
		{
			killed = true;
			if (!DOTween.safeMode)
				Debug.LogException(e);
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
		float lastInsert, last;

		internal Sequence() { }

		/// <summary>Adds a tween at the end of the sequence.</summary>
		public Sequence Append(Tween t) { return Insert(duration, t); }

		/// <summary>Adds a tween at the time where the previous one was added.</summary>
		public Sequence Join(Tween t) { return Insert(lastInsert, t); }

		/// <summary>Adds a tween at the given time, lengthening the sequence if it ends later.</summary>
		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.live.Remove(t);
			items.Add(new KeyValuePair<float, Tween>(atPosition, t));
			lastInsert = atPosition;
			duration = Mathf.Max(duration, atPosition + t.Duration());
			return this;
		}

		// Renders the nested tweens that the move from the last position to this one passes over,
		// in order going forwards and in reverse order going backwards.
		internal override void Render(float position)
		{
			bool back = position < last;
			float lo = Mathf.Min(position, last), hi = Mathf.Max(position, last);
			for (int n = 0; n < items.Count; n++)
			{
				KeyValuePair<float, Tween> item = items[back ? items.Count - 1 - n : n];
				if (!item.Value.killed && item.Key <= hi && item.Key + item.Value.Duration() >= lo)
					item.Value.Goto(position - item.Key);
			}
			last = position;
		}
	}

	public static class TweenSettingsExtensions
	{
		/// <summary>The end value is taken as a change from the start value.</summary>
		public static T SetRelative<T>(this T t) where T : Tween
		{
			t.relative = true;
			return t;
		}

		/// <summary>Number of loops, -1 for endless.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Make(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.position.x, x => { Vector3 v = target.position; v.x = x; target.position = v; }, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.position.y, y => { Vector3 v = target.position; v.y = y; target.position = v; }, endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.localScale.y, y => { Vector3 v = target.localScale; v.y = y; target.localScale = v; }, endValue, duration);
		}

		/// <summary>Rotates to the given Euler angles by the shortest route (DOTween's default RotateMode.Fast).</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			TweenerCore<Vector3> t = new TweenerCore<Vector3>(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration,
				(a, b) => a + b, Vector3.LerpUnclamped,
				(a, b) => a + new Vector3(Mathf.DeltaAngle(a.x, b.x), Mathf.DeltaAngle(a.y, b.y), Mathf.DeltaAngle(a.z, b.z)));
			t.target = target;
			return DOTween.Add(t);
		}

		static Tweener Make(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			TweenerCore<Vector3> t = new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b) => a + b, Vector3.LerpUnclamped, null);
			t.target = target;
			return DOTween.Add(t);
		}

		static Tweener Make(Transform target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			TweenerCore<float> t = new TweenerCore<float>(getter, setter, endValue, duration, (a, b) => a + b, Mathf.LerpUnclamped, null);
			t.target = target;
			return DOTween.Add(t);
		}
	}
}
