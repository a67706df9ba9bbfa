// Stand-in for the Unity engine's media and scene components: Animation, Animator, AudioSource,
// ParticleSystem (Play/Stop and an isPlaying that turns false once the clip's length has passed),
// renderers, meshes, materials and textures (blank placeholders with a name and a size), cameras,
// colliders with world bounds, and Physics.RaycastAll over those bounds. No rendering is done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Animation and Animator advance their own time by Time.deltaTime in EngineTick and stop or
	/// fire clip events from it, while AudioSource and ParticleSystem keep only a start time and
	/// work out isPlaying from the clock when asked. Physics tests each enabled Collider against
	/// the axis-aligned world box given by its bounds.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

	// ---- assets ----

	[Serializable]
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public bool legacy = true;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
		public void AddEvent(AnimationEvent e) { events.Add(e); }
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>A call that a clip makes at its time: the method of that name on the animated object.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public AnimationEvent() { }
		public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
		public int samples { get { return (int)(length * frequency); } }
		/// <summary>
		/// The frequency is fixed at 44100 and the channels at 2 here, whereas Unity reads both
		/// from the clip's data.
		/// </summary>
		public int frequency { get { return 44100; } }
		public int channels { get { return 2; } }
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// This always returns a new shader with the given name, unlike Unity, which gives null for
		/// a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Reads the size from PNG or JPEG bytes; the pixels are not kept.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
				return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
			{
				int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
				if (marker >= 0xC0 && marker <= 0xC2)
				{
					height = (data[i + 5] << 8) | data[i + 6];
					width = (data[i + 7] << 8) | data[i + 8];
					return true;
				}
				i += 2 + len;
			}
			return false;
		}
		public void Apply() { }
		/// <summary>
		/// GetPixel always gives Color.clear and SetPixel stores nothing, unlike Unity, where they
		/// read and write the texture's pixels.
		/// </summary>
		public Color GetPixel(int x, int y) { return Color.clear; }
		public void SetPixel(int x, int y, Color color) { }
	}

	public class RenderTexture : Texture
	{
		public int depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
		public bool Create() { return true; }
		public void Release() { }
		public bool IsCreated() { return true; }
		public static RenderTexture active { get; set; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		/// <summary>
		/// Only "_Color" and "_MainTex" are stored. SetFloat ignores its value, GetColor returns
		/// the one color whatever the name, and HasProperty is always true. Unity keeps each
		/// property and answers HasProperty from the shader.
		/// </summary>
		public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
		public Color GetColor(string propertyName) { return color; }
		public void SetFloat(string propertyName, float value) { }
		public void SetTexture(string propertyName, Texture value) { if (propertyName == "_MainTex") mainTexture = value; }
		public bool HasProperty(string propertyName) { return true; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Color32[] colors32 = new Color32[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public int subMeshCount = 1;
		public int vertexCount { get { return vertices.Length; } }
		/// <summary>
		/// Clear leaves normals, tangents and colors32 in place, unlike Unity's Mesh.Clear, which
		/// drops all vertex data.
		/// </summary>
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
				b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// RecalculateNormals does nothing here, while Unity computes normals from the triangles.
		/// SetTriangles and GetTriangles ignore the submesh index.
		/// </summary>
		public void RecalculateNormals() { }
		public void MarkDynamic() { }
		public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
		public int[] GetTriangles(int submesh) { return triangles; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public WrapMode preWrapMode, postWrapMode;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public int length { get { return keys.Length; } }
		public Keyframe this[int index] { get { return keys[index]; } }
		public int AddKey(float time, float value)
		{
			List<Keyframe> list = new List<Keyframe>(keys) { new Keyframe(time, value) };
			list.Sort((a, b) => a.time.CompareTo(b.time));
			keys = list.ToArray();
			return list.FindIndex(k => k.time == time);
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, s), new Keyframe(timeEnd, valueEnd, s, 0));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));
		}
		/// <summary>Hermite interpolation between the keys around the time, as the documentation describes.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			if (time >= keys[keys.Length - 1].time)
				return keys[keys.Length - 1].value;
			int i = 0;
			while (keys[i + 1].time < time)
				i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	// ---- animation ----

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f, time, weight = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0 ? time / length : 1f; } set { time = value * length; } }
	}

	/// <summary>Legacy animation: keeps its clips and plays one at a time; a play-once clip stops when its length has passed.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] AnimationState current;
		[NonSerialized] Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					if (clip != null && !clips.Contains(clip))
						clips.Add(clip);
					foreach (AnimationClip c in clips)
						if (c != null)
							states[c.name] = new AnimationState { clip = c, name = c.name, wrapMode = c.wrapMode };
				}
				return states;
			}
		}
		public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
		public IEnumerator GetEnumerator() { return States.Values.GetEnumerator(); }
		public int GetClipCount() { return States.Count; }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
		public void AddClip(AnimationClip c, string newName) { States[newName] = new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode }; }

		public bool isPlaying { get { return current != null && current.enabled; } }
		public bool IsPlaying(string name) { return isPlaying && current.name == name; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = this[name];
			if (s == null)
				return false;
			Stop();
			current = s;
			s.time = s.speed < 0 ? s.length : 0f;
			s.enabled = true;
			return true;
		}
		/// <summary>
		/// PlayQueued starts the clip at once instead of after the others, and CrossFade switches
		/// without blending, unlike Unity.
		/// </summary>
		public AnimationState PlayQueued(string name, QueueMode queue = QueueMode.CompleteOthers) { Play(name); return current; }
		public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
		public void Stop() { if (current != null) current.enabled = false; current = null; }
		public void Stop(string name) { if (IsPlaying(name)) Stop(); }
		public void Rewind() { if (current != null) current.time = 0f; }
		public void Sample() { }

		internal override void EngineTick()
		{
			if (!enabled || current == null || !current.enabled)
				return;
			current.time += Time.deltaTime * current.speed;
			WrapMode mode = current.wrapMode != WrapMode.Default ? current.wrapMode : wrapMode;
			if (mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever && (current.time >= current.length || current.time < 0f))
				Stop();
		}
	}

	/// <summary>The states' clips, and the states a parameter leads to when it is set (a trigger, or a bool set true; a bool set false as "!" and its name).</summary>
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
		public List<KeyValuePair<string, string>> transitions = new List<KeyValuePair<string, string>>();
	}

	public struct AnimatorStateInfo
	{
		internal int hash, shortHash;
		internal float time, m_Length;
		internal bool m_Loop;
		public int fullPathHash { get { return hash; } }
		public int shortNameHash { get { return shortHash; } }
		public int nameHash { get { return hash; } }
		public float normalizedTime { get { return m_Length > 0 ? time / m_Length : 1f; } }
		public float length { get { return m_Length; } }
		public bool loop { get { return m_Loop; } }
		public bool IsName(string name) { return hash == Animator.StringToHash(name) || shortHash == Animator.StringToHash(name); }
	}

	/// <summary>
	/// Keeps its parameters and the state last played; a state plays the controller's clip of that
	/// name (else 1 s), whose events call the animated object's methods as its time passes.
	/// </summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool applyRootMotion;
		[NonSerialized] readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		[NonSerialized] AnimatorStateInfo state;
		[NonSerialized] string stateName;
		[NonSerialized] AnimationClip clip;
		[NonSerialized] bool entered;

		public static int StringToHash(string name)
		{
			int hash = -2128831035;
			foreach (char c in name ?? "")
				hash = (hash ^ c) * 16777619;
			return hash;
		}
		public string CurrentState { get { return stateName; } }

		public void Play(string name, int layer = -1, float normalizedTime = 0f)
		{
			stateName = name;
			clip = null;
			if (runtimeAnimatorController != null)
				foreach (AnimationClip c in runtimeAnimatorController.animationClips)
					if (c != null && c.name == name)
						clip = c;
			float length = clip != null ? clip.length : 1f;
			string shortName = name.Substring(name.LastIndexOf('.') + 1);
			state = new AnimatorStateInfo { hash = StringToHash("Base Layer." + shortName), shortHash = StringToHash(shortName), m_Length = length,
				m_Loop = clip != null && clip.isLooping, time = normalizedTime * length };
			entered = true;
		}
		public void Play(int hash, int layer = -1, float normalizedTime = 0f)
		{
			if (runtimeAnimatorController != null)
				foreach (AnimationClip c in runtimeAnimatorController.animationClips)
					if (c != null && (hash == StringToHash("Base Layer." + c.name) || hash == StringToHash(c.name)))
					{
						Play(c.name, layer, normalizedTime);
						return;
					}
			stateName = null; clip = null; state = new AnimatorStateInfo { hash = hash, shortHash = hash, m_Length = 1f, time = normalizedTime };
		}
		/// <summary>
		/// This jumps straight to the state, with no blend over the duration as in Unity.
		/// </summary>
		public void CrossFade(string name, float duration, int layer = -1) { Play(name, layer); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return state; }

		void Transition(string parameter)
		{
			if (runtimeAnimatorController != null)
				foreach (KeyValuePair<string, string> t in runtimeAnimatorController.transitions)
					if (t.Key == parameter)
						Play(t.Value);
		}

		internal override void EngineTick()
		{
			if (!enabled)
				return;
			float from = state.time, to = from + Time.deltaTime * speed;
			state.time = to;
			if (clip == null || clip.length <= 0f)
				return;
			foreach (AnimationEvent e in clip.events.ToArray())
				for (int cycle = clip.isLooping ? Mathf.FloorToInt(from / clip.length) : 0; cycle <= (clip.isLooping ? Mathf.FloorToInt(to / clip.length) : 0); cycle++)
				{
					float t = cycle * clip.length + e.time;
					if ((t > from || (entered && t == from)) && t <= to && this)
						gameObject.SendMessage(e.functionName, string.IsNullOrEmpty(e.stringParameter) ? null : e.stringParameter, SendMessageOptions.DontRequireReceiver);
				}
			entered = false;
		}

		/// <summary>
		/// Only the name overloads of SetBool and SetTrigger follow the controller's transitions.
		/// The id overloads store the value alone, while in Unity both forms act alike.
		/// </summary>
		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; Transition(value ? name : "!" + name); }
		public void SetBool(int id, bool value) { parameters[id] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(StringToHash(name), out v) && v is bool b && b; }
		public bool GetBool(int id) { object v; return parameters.TryGetValue(id, out v) && v is bool b && b; }
		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(StringToHash(name), out v) && v is float f ? f : 0f; }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(StringToHash(name), out v) && v is int i ? i : 0; }
		public void SetTrigger(string name) { parameters[StringToHash(name)] = true; Transition(name); }
		public void SetTrigger(int id) { parameters[id] = true; }
		public void ResetTrigger(string name) { parameters.Remove(StringToHash(name)); }
		public bool IsTriggerSet(string name) { return GetBool(name); }

	}

	// ---- sound ----

	/// <summary>Silent: keeps the clip, volume and flags; isPlaying turns false once the clip's length has passed (real time).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		[NonSerialized] float startedAt = -1f;
		[NonSerialized] float pausedAt = -1f;

		public bool isPlaying
		{
			get
			{
				if (startedAt < 0f || pausedAt >= 0f || clip == null)
					return false;
				return loop || Time.realtimeSinceStartup - startedAt < clip.length;
			}
		}
		public float time { get { return startedAt < 0f || clip == null ? 0f : Mathf.Repeat(Time.realtimeSinceStartup - startedAt, Mathf.Max(clip.length, 0.001f)); } set { startedAt = Time.realtimeSinceStartup - value; } }
		public void Play() { startedAt = Time.realtimeSinceStartup; pausedAt = -1f; }
		/// <summary>
		/// The delay is ignored and play starts at once, unlike Unity. PlayOneShot and
		/// PlayClipAtPoint make no sound and change no state.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { startedAt = Time.realtimeSinceStartup + delay; pausedAt = -1f; }
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { }
		public void Stop() { startedAt = -1f; pausedAt = -1f; }
		public void Pause() { if (isPlaying) pausedAt = Time.realtimeSinceStartup; }
		public void UnPause() { if (pausedAt >= 0f) { startedAt += Time.realtimeSinceStartup - pausedAt; pausedAt = -1f; } }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	// ---- particles ----

	/// <summary>Plays for its duration (or until stopped when looping); no particles are drawn.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float startRotation, startSize = 1f, startSpeed = 1f, startLifetime = 1f, startDelay, playbackSpeed = 1f, emissionRate = 10f;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		public bool enableEmission = true;
		[NonSerialized] float startedAt = -1f;
		[NonSerialized] bool stopped = true;

		public bool isPlaying { get { return !stopped && (loop || Time.time - startedAt < duration + startLifetime); } }
		public bool isStopped { get { return !isPlaying; } }
		public bool isPaused { get { return false; } }
		public bool isEmitting { get { return isPlaying; } }
		public int particleCount { get { return isPlaying ? 1 : 0; } }
		public float time { get { return startedAt < 0 ? 0f : Time.time - startedAt; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			startedAt = Time.time;
			stopped = false;
			if (withChildren)
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
					if (ps != this) { ps.startedAt = Time.time; ps.stopped = false; }
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			stopped = true;
			if (withChildren)
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
					ps.stopped = true;
		}
		/// <summary>
		/// Pause does nothing and isPaused is always false, unlike Unity, which freezes the system.
		/// Emit, Clear and Simulate produce no particles.
		/// </summary>
		public void Pause() { }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }
		public void Simulate(float t) { }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
	}

	// ---- rendering ----

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material material
		{
			// This returns the shared material itself, and materials returns the shared array,
			// whereas Unity gives each renderer its own copies on first access. Here a change
			// reaches every renderer that shares the material.
			get { if (sharedMaterial == null) sharedMaterial = new Material((Shader)null); return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public bool flipX, flipY;
	}
	public class LineRenderer : Renderer
	{
		public int positionCount;
		public float startWidth, endWidth;
		public Color startColor, endColor;
		public bool useWorldSpace = true;
		public void SetPosition(int index, Vector3 position) { }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}
	public class TrailRenderer : Renderer
	{
		public float time = 1f, startWidth, endWidth;
		public void Clear() { }
	}
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh;
		public Transform rootBone;
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// This returns the shared mesh itself, whereas Unity duplicates it for this filter on
		/// first access.
		/// </summary>
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>Maps screen points to world rays (orthographic, centred on the camera); Render draws nothing.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 540f, depth, nearClipPlane = 0.3f, farClipPlane = 1000f, fieldOfView = 60f, aspect = 16f / 9f;
		public RenderTexture targetTexture;
		public Color backgroundColor;
		public CameraClearFlags clearFlags;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				return Object.FindObjectOfType<Camera>();
			}
		}
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>
		/// This always maps as an unrotated orthographic camera, even when orthographic is false,
		/// unlike Unity, which uses the camera's rotation and field of view.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unitsPerPixel = orthographicSize * 2f / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * unitsPerPixel, (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float pixelsPerUnit = Screen.height / (orthographicSize * 2f);
			Vector3 d = p - transform.position;
			return new Vector3(d.x * pixelsPerUnit + Screen.width / 2f, d.y * pixelsPerUnit + Screen.height / 2f, d.z);
		}
		/// <summary>
		/// The ray starts farClipPlane behind the point and always runs along +z, whatever the
		/// camera's rotation.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)) - new Vector3(0, 0, farClipPlane), Vector3.forward); }
		public void Render() { }
	}

	public static class Graphics
	{
		/// <summary>
		/// Blit copies nothing, unlike Unity.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	// ---- colliders ----

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float d;
			if (!Physics.Intersect(bounds, ray, maxDistance, out d))
				return false;
			hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale))); } }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), BoxCollider.Abs(transform.lossyScale) * radius * 2f); } }
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;
		public override Bounds bounds
		{
			get
			{
				if (sharedMesh == null)
					return base.bounds;
				Bounds b = sharedMesh.bounds;
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, BoxCollider.Abs(transform.lossyScale)));
			}
		}
	}
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public override Bounds bounds { get { Vector3 s = BoxCollider.Abs(transform.lossyScale); return new Bounds(transform.TransformPoint(offset), new Vector3(size.x * s.x, size.y * s.y, float.MaxValue / 4)); } }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public override Bounds bounds { get { Vector3 s = BoxCollider.Abs(transform.lossyScale); float d = radius * 2f * Mathf.Max(s.x, s.y); return new Bounds(transform.TransformPoint(offset), new Vector3(d, d, float.MaxValue / 4)); } }
	}
	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
	}
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1f;
		public Vector2 velocity;
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray.origin, ray.direction, float.PositiveInfinity); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray.origin, ray.direction, maxDistance); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
		{
			Ray ray = new Ray(origin, direction);
			List<RaycastHit> hits = new List<RaycastHit>();
			// Each collider is tested by its axis-aligned world bounds, so spheres and meshes are
			// hit as boxes, unlike Unity, which tests the real shape. A ray that starts inside a
			// box hits it at distance 0, whereas Unity reports no hit for a collider that contains
			// the origin.
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				RaycastHit hit;
				if (c.enabled && c.Raycast(ray, out hit, maxDistance))
					hits.Add(hit);
			}
			return hits.ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance);
			Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		internal static bool Intersect(Bounds b, Ray ray, float maxDistance, out float distance)
		{
			float tMin = 0f, tMax = maxDistance;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], mn = b.min[i], mx = b.max[i];
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < mn || o > mx)
						return false;
					continue;
				}
				float t1 = (mn - o) / d, t2 = (mx - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tMin = Mathf.Max(tMin, t1);
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax)
					return false;
			}
			distance = tMin;
			return true;
		}
	}
}
