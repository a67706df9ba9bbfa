// Stand-in for 2D Toolkit (tk2d), for sprite animation: frames, clips, the clip library
// (tk2dSpriteAnimation) and the animator (tk2dSpriteAnimator), which advances its clip at the clip's
// frames per second in its Update, shows each frame's sprite, raises AnimationEventTriggered on
// frames that trigger an event and AnimationCompleted when a play-once clip ends.
// Written from the game's callers and 2D Toolkit's documented behaviour.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	public bool triggerEvent;
	public string eventInfo = "";
	public int eventInt;
	public float eventFloat;
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		/// <summary>Plays the frames over and over.</summary>
		Loop,
		/// <summary>Plays all frames once, then loops from loopStart.</summary>
		LoopSection,
		/// <summary>Plays the frames once and stops on the last.</summary>
		Once,
		/// <summary>Plays forwards then backwards, over and over.</summary>
		PingPong,
		/// <summary>Shows one random frame.</summary>
		RandomFrame,
		/// <summary>Shows a random frame at every step, over and over.</summary>
		RandomLoop,
		/// <summary>Shows the first frame.</summary>
		Single,
	}

	public string name = "";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public int loopStart;
	public WrapMode wrapMode = WrapMode.Loop;
}

/// <summary>A library of clips.</summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		int id = GetClipIdByName(name);
		return id >= 0 ? clips[id] : null;
	}

	/// <summary>Index of the named clip, or -1.</summary>
	public int GetClipIdByName(string name)
	{
		for (int i = 0; clips != null && i < clips.Length; i++)
			if (clips[i] != null && clips[i].name == name)
				return i;
		return -1;
	}
}

/// <summary>Plays clips of its library on the sprite of its object.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	[SerializeField] tk2dSpriteAnimation library;
	[SerializeField] int defaultClipId;
	public bool playAutomatically;

	/// <summary>Called when a play-once clip has shown its last frame.</summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	/// <summary>Called when a frame whose triggerEvent is set is shown (with the frame's index).</summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	[NonSerialized] tk2dSpriteAnimationClip currentClip;
	[NonSerialized] bool playing;
	[NonSerialized] int currentFrame;
	[NonSerialized] float clipTime;   // frames shown since the clip started, as a fraction
	[NonSerialized] int steps;        // whole frames stepped since the clip started
	[NonSerialized] int generation;   // changes on every Play, Stop and SetFrame

	public tk2dSpriteAnimation Library
	{
		get { return library; }
		set { library = value; }
	}

	public int DefaultClipId
	{
		get { return defaultClipId; }
		set { defaultClipId = value; }
	}

	public tk2dSpriteAnimationClip DefaultClip
	{
		get { return library != null && library.clips != null && defaultClipId >= 0 && defaultClipId < library.clips.Length ? library.clips[defaultClipId] : null; }
	}

	public tk2dSpriteAnimationClip CurrentClip { get { return currentClip; } }
	public bool Playing { get { return playing; } }

	/// <summary>Plays the default clip.</summary>
	public void Play() { Play(DefaultClip); }

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = library != null ? library.GetClipByName(name) : null;
		if (clip == null)
		{
			Debug.LogWarning("tk2dSpriteAnimator on " + gameObject.name + ": no clip named '" + name + "'");
			return;
		}
		Play(clip);
	}

	/// <summary>Starts the clip from its first frame; a clip already playing goes on.</summary>
	public void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == null || (playing && clip == currentClip))
			return;
		currentClip = clip;
		clipTime = 0f;
		steps = 0;
		int gen = ++generation;
		if (clip.frames == null || clip.frames.Length == 0)
		{
			playing = false;
			return;
		}
		playing = true;
		ShowFrame(FrameAt(0), true, gen);
	}

	public void Stop()
	{
		playing = false;
		generation++;
	}

	/// <summary>Jumps to a frame of the current (else the default) clip, wrapping past the end; raises no event.</summary>
	public void SetFrame(int frame)
	{
		if (currentClip == null)
			currentClip = DefaultClip;
		if (currentClip == null || currentClip.frames == null || currentClip.frames.Length == 0)
			return;
		int n = currentClip.frames.Length;
		int index = ((frame % n) + n) % n;
		clipTime = index;
		steps = index;
		ShowFrame(index, false, ++generation);
	}

	void Start()
	{
		if (playAutomatically && !playing)
			Play(DefaultClip);
	}

	void Update()
	{
		if (!playing || currentClip == null)
			return;
		tk2dSpriteAnimationClip.WrapMode mode = currentClip.wrapMode;
		if (mode == tk2dSpriteAnimationClip.WrapMode.Single || mode == tk2dSpriteAnimationClip.WrapMode.RandomFrame)
			return;
		int n = currentClip.frames.Length;
		clipTime += Time.deltaTime * currentClip.fps;
		int gen = generation;
		while (steps + 1 <= Mathf.FloorToInt(clipTime))
		{
			steps++;
			if (mode == tk2dSpriteAnimationClip.WrapMode.Once && steps >= n)
			{
				playing = false;
				tk2dSpriteAnimationClip clip = currentClip;
				if (AnimationCompleted != null)
					AnimationCompleted(this, clip);
				return;
			}
			if (!ShowFrame(FrameAt(steps), true, gen))
				return;
		}
	}

	// Index of the frame shown at a step of the current clip.
	int FrameAt(int step)
	{
		int n = currentClip.frames.Length;
		switch (currentClip.wrapMode)
		{
			case tk2dSpriteAnimationClip.WrapMode.LoopSection:
				int start = Mathf.Clamp(currentClip.loopStart, 0, n - 1);
				return step < n ? step : start + (step - n) % (n - start);
			case tk2dSpriteAnimationClip.WrapMode.Once:
				return Mathf.Min(step, n - 1);
			case tk2dSpriteAnimationClip.WrapMode.PingPong:
				if (n < 2)
					return 0;
				int period = 2 * n - 2, m = step % period;
				return m < n ? m : period - m;
			case tk2dSpriteAnimationClip.WrapMode.RandomFrame:
			case tk2dSpriteAnimationClip.WrapMode.RandomLoop:
				return UnityEngine.Random.Range(0, n);
			case tk2dSpriteAnimationClip.WrapMode.Single:
				return 0;
			default:
				return step % n;
		}
	}

	// Shows a frame's sprite and raises its event; false when a handler played, stopped or moved the animator.
	bool ShowFrame(int index, bool raiseEvent, int gen)
	{
		currentFrame = index;
		tk2dSpriteAnimationFrame frame = currentClip.frames[index];
		if (frame == null)
			return true;
		if (frame.spriteCollection != null)
		{
			tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
			if (sprite != null)
				sprite.SetSprite(frame.spriteCollection, frame.spriteId);
		}
		if (raiseEvent && frame.triggerEvent && AnimationEventTriggered != null)
			AnimationEventTriggered(this, currentClip, index);
		return gen == generation && playing;
	}
}
