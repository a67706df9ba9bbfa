// Stand-in for 2D Toolkit (tk2d), for its sprites: sprite definitions, sprite collections that answer
// every sprite name with blank art of one fixed size, the sprite base class (collection, sprite id
// and name, colour, alpha, scale, colliders) and tk2dSprite, which builds a quad mesh. Written from
// the game's callers and 2D Toolkit's documented behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One sprite of a collection: its name, its quad and bounds in local units, its material.</summary>
[Serializable]
public class tk2dSpriteDefinition
{
	public enum ColliderType { Unset, None, Box, Mesh }

	/// <summary>Width and height of every blank sprite, in local units (pixels under a tk2dCamera).</summary>
	public const float BlankSize = 100f;

	public string name = "";
	/// <summary>Centre and size of the sprite's bounds.</summary>
	public Vector3[] boundsData = new Vector3[2];
	/// <summary>Centre and size of the bounds before trimming (the same for blank art).</summary>
	public Vector3[] untrimmedBoundsData = new Vector3[2];
	public Vector2 texelSize = Vector2.one;
	/// <summary>Quad corners: bottom-left, bottom-right, top-left, top-right.</summary>
	public Vector3[] positions = new Vector3[0];
	public Vector3[] normals = new Vector3[0];
	public Vector4[] tangents = new Vector4[0];
	public Vector2[] uvs = new Vector2[0];
	public int[] indices = new int[0];
	public Material material;
	public Material materialInst;
	public ColliderType colliderType = ColliderType.Unset;

	/// <summary>A blank sprite of the given name, size in local units and anchor (from its bottom-left corner).</summary>
	public static tk2dSpriteDefinition Blank(string name, Material material, Vector2 size, Vector2 anchor)
	{
		float x0 = -anchor.x, y0 = -anchor.y, x1 = x0 + size.x, y1 = y0 + size.y;
		Vector3 centre = new Vector3((x0 + x1) / 2f, (y0 + y1) / 2f, 0f);
		Vector3 extent = new Vector3(size.x, size.y, 0f);
		return new tk2dSpriteDefinition
		{
			name = name ?? "",
			boundsData = new[] { centre, extent },
			untrimmedBoundsData = new[] { centre, extent },
			positions = new[] { new Vector3(x0, y0, 0f), new Vector3(x1, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f) },
			uvs = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) },
			indices = new[] { 0, 3, 1, 2, 3, 0 },
			material = material,
			materialInst = material,
		};
	}
}

/// <summary>How big a sprite made from a texture is: pixels of the texture per local unit.</summary>
public class tk2dSpriteCollectionSize
{
	public float pixelsPerMeter = 1f;
}

/// <summary>
/// A sprite collection (atlas). Every name is answered: a name it does not hold yet gets a new blank
/// definition, so names round-trip through CurrentSprite.name.
/// </summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Material material;

	[NonSerialized] Dictionary<string, int> ids;
	[NonSerialized] tk2dSpriteDefinition[] indexed;

	/// <summary>The instance in use (the collection itself: there are no platform variants).</summary>
	public tk2dSpriteCollectionData inst { get { return this; } }

	/// <summary>Number of sprite definitions; there is always at least one.</summary>
	public int Count { get { Definitions(); return spriteDefinitions.Length; } }

	/// <summary>Id of the named sprite, adding a blank one when the name is new; 0 for a null or empty name.</summary>
	public int GetSpriteIdByName(string name)
	{
		if (string.IsNullOrEmpty(name))
			return 0;
		int id;
		if (Definitions().TryGetValue(name, out id))
			return id;
		tk2dSpriteDefinition def = tk2dSpriteDefinition.Blank(name, BlankMaterial(), new Vector2(tk2dSpriteDefinition.BlankSize, tk2dSpriteDefinition.BlankSize),
			new Vector2(tk2dSpriteDefinition.BlankSize / 2f, tk2dSpriteDefinition.BlankSize / 2f));
		return Add(def);
	}

	/// <summary>Id of the named sprite if the collection holds it, else defaultValue.</summary>
	public int GetSpriteIdByName(string name, int defaultValue)
	{
		int id;
		return !string.IsNullOrEmpty(name) && Definitions().TryGetValue(name, out id) ? id : defaultValue;
	}

	internal int Add(tk2dSpriteDefinition def)
	{
		Definitions();
		tk2dSpriteDefinition[] grown = new tk2dSpriteDefinition[spriteDefinitions.Length + 1];
		Array.Copy(spriteDefinitions, grown, spriteDefinitions.Length);
		grown[grown.Length - 1] = def;
		spriteDefinitions = grown;
		indexed = grown;
		if (!ids.ContainsKey(def.name))
			ids[def.name] = grown.Length - 1;
		return grown.Length - 1;
	}

	Material BlankMaterial()
	{
		if (material == null)
			material = new Material((Shader)null) { name = name };
		return material;
	}

	// Name look-up, rebuilt when the definitions array was replaced; an empty collection gets one
	// blank sprite with an empty name, so that id 0 always exists.
	Dictionary<string, int> Definitions()
	{
		if (spriteDefinitions == null || spriteDefinitions.Length == 0)
			spriteDefinitions = new[] { tk2dSpriteDefinition.Blank("", BlankMaterial(), new Vector2(tk2dSpriteDefinition.BlankSize, tk2dSpriteDefinition.BlankSize),
				new Vector2(tk2dSpriteDefinition.BlankSize / 2f, tk2dSpriteDefinition.BlankSize / 2f)) };
		if (ids == null || !ReferenceEquals(indexed, spriteDefinitions))
		{
			ids = new Dictionary<string, int>();
			for (int i = 0; i < spriteDefinitions.Length; i++)
				if (spriteDefinitions[i] != null && spriteDefinitions[i].name != null && !ids.ContainsKey(spriteDefinitions[i].name))
					ids[spriteDefinitions[i].name] = i;
			indexed = spriteDefinitions;
		}
		return ids;
	}
}

/// <summary>
/// Base of the sprites: keeps the collection, sprite id, colour and scale (serialized, so copies
/// keep them) and rebuilds the mesh when they change. The object gets a MeshFilter and MeshRenderer
/// if it has none, as the component requires in Unity.
/// </summary>
public abstract class tk2dBaseSprite : MonoBehaviour
{
	const float LayerDepth = 0.01f;
	const float ColliderDepth = 1f;

	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] protected Color _color = Color.white;
	[SerializeField] protected Vector3 _scale = Vector3.one;
	[SerializeField] protected int _spriteId;
	[SerializeField] protected int renderLayer;
	[NonSerialized] protected Mesh meshColliderMesh;

	protected tk2dSpriteCollectionData collectionInst { get { return collection != null ? collection.inst : null; } }

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
		set
		{
			collection = value;
			Changed();
		}
	}

	public int spriteId
	{
		get { return _spriteId; }
		set
		{
			if (value == _spriteId)
				return;
			_spriteId = value;
			Changed();
		}
	}

	/// <summary>The definition shown: its name is the sprite's name. Null without a collection.</summary>
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			tk2dSpriteCollectionData c = collectionInst;
			if (c == null)
				return null;
			int last = c.Count - 1;
			return c.spriteDefinitions[Mathf.Clamp(_spriteId, 0, last)];
		}
	}

	public Color color
	{
		get { return _color; }
		set
		{
			_color = value;
			if (collectionInst != null)
				UpdateColors();
		}
	}

	/// <summary>The colour's alpha.</summary>
	public float alpha
	{
		get { return _color.a; }
		set
		{
			Color c = _color;
			c.a = value;
			color = c;
		}
	}

	public Vector3 scale
	{
		get { return _scale; }
		set
		{
			_scale = value;
			if (collectionInst != null)
				UpdateVertices();
		}
	}

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	/// <summary>Shows the named sprite of the current collection.</summary>
	public bool SetSprite(string spriteName)
	{
		if (collection == null)
		{
			Debug.LogError("tk2dBaseSprite.SetSprite(\"" + spriteName + "\") on " + name + ": no sprite collection");
			return false;
		}
		SetSprite(collection, collection.GetSpriteIdByName(spriteName));
		return true;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		_spriteId = newSpriteId;
		Changed();
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		if (newCollection == null)
		{
			Debug.LogError("tk2dBaseSprite.SetSprite(null, \"" + spriteName + "\") on " + name);
			return false;
		}
		SetSprite(newCollection, newCollection.GetSpriteIdByName(spriteName));
		return true;
	}

	/// <summary>Local bounds of the sprite, scaled.</summary>
	public Bounds GetBounds()
	{
		tk2dSpriteDefinition def = CurrentSprite;
		if (def == null)
			return new Bounds(Vector3.zero, Vector3.zero);
		return new Bounds(Vector3.Scale(def.boundsData[0], _scale), Abs(Vector3.Scale(def.boundsData[1], _scale)));
	}

	/// <summary>Gives the object a BoxCollider if it has no collider and fits it to the sprite's bounds; a collider of another shape stays as it is.</summary>
	public void ForceCreateCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null && GetComponent<Collider>() != null)
			return;
		if (box == null)
			box = gameObject.AddComponent<BoxCollider>();
		FitBox(box);
	}

	public virtual void ForceBuild()
	{
		if (collectionInst != null)
			Build();
	}

	/// <summary>Resizes the sprite (by its scale) so that its bounds' corners move by dMin and dMax.</summary>
	public virtual void ReshapeBounds(Vector3 dMin, Vector3 dMax)
	{
		Bounds before = GetBounds();
		Vector3 size = before.size, s = _scale;
		if (size.x != 0f)
			s.x *= (size.x + dMax.x - dMin.x) / size.x;
		if (size.y != 0f)
			s.y *= (size.y + dMax.y - dMin.y) / size.y;
		scale = s;
		Vector3 shift = before.min + dMin - GetBounds().min;
		shift.z = 0f;
		transform.position = transform.TransformPoint(shift);
	}

	public static T AddComponent<T>(GameObject go, tk2dSpriteCollectionData spriteCollection, int spriteId) where T : tk2dBaseSprite
	{
		T sprite = go.AddComponent<T>();
		sprite.SetSprite(spriteCollection, spriteId);
		return sprite;
	}

	public static T AddComponent<T>(GameObject go, tk2dSpriteCollectionData spriteCollection, string spriteName) where T : tk2dBaseSprite
	{
		T sprite = go.AddComponent<T>();
		sprite.SetSprite(spriteCollection, spriteName);
		return sprite;
	}

	/// <summary>A new object showing a region of a texture: a collection of one sprite, held by a child.</summary>
	public static GameObject CreateFromTexture<T>(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor) where T : tk2dBaseSprite
	{
		float ppm = size != null && size.pixelsPerMeter > 0f ? size.pixelsPerMeter : 1f;
		GameObject go = new GameObject("Sprite");
		GameObject holder = new GameObject("SpriteCollection");
		holder.transform.SetParent(go.transform, false);
		tk2dSpriteCollectionData data = holder.AddComponent<tk2dSpriteCollectionData>();
		Material mat = new Material((Shader)null) { name = texture != null ? texture.name : "", mainTexture = texture };
		data.material = mat;
		data.spriteDefinitions = new[] { tk2dSpriteDefinition.Blank(texture != null ? texture.name : "", mat,
			new Vector2(region.width / ppm, region.height / ppm), new Vector2(anchor.x / ppm, anchor.y / ppm)) };
		AddComponent<T>(go, data, 0);
		return go;
	}

	/// <summary>Builds the sprite's mesh, material and collider from the current definition.</summary>
	public abstract void Build();
	protected abstract void UpdateGeometry();
	protected abstract void UpdateColors();
	protected abstract void UpdateVertices();
	protected abstract void UpdateMaterial();
	protected abstract int GetCurrentVertexCount();

	/// <summary>The definition's corners times the scale; normals and tangents copied.</summary>
	protected virtual void SetPositions(Vector3[] positions, Vector3[] normals, Vector4[] tangents)
	{
		tk2dSpriteDefinition def = CurrentSprite;
		int n = GetNumVertices();
		for (int i = 0; i < n; i++)
			positions[i] = Vector3.Scale(def.positions[i], _scale);
		if (normals.Length == def.normals.Length)
			Array.Copy(def.normals, normals, normals.Length);
		if (tangents.Length == def.tangents.Length)
			Array.Copy(def.tangents, tangents, tangents.Length);
	}

	protected void SetColors(Color32[] dest)
	{
		Color32 c = _color;
		for (int i = 0; i < dest.Length; i++)
			dest[i] = c;
	}

	protected int GetNumVertices()
	{
		tk2dSpriteDefinition def = CurrentSprite;
		return def != null ? def.positions.Length : 0;
	}

	/// <summary>Mesh bounds moved forward by the render layer, so that higher layers draw in front.</summary>
	protected static Bounds AdjustedMeshBounds(Bounds bounds, int renderLayer)
	{
		Vector3 c = bounds.center;
		c.z -= renderLayer * LayerDepth;
		bounds.center = c;
		return bounds;
	}

	/// <summary>Fits the collider the definition asks for (box or mesh); leaves the object's own collider otherwise.</summary>
	protected virtual void CreateCollider()
	{
		tk2dSpriteDefinition def = CurrentSprite;
		if (def == null)
			return;
		if (def.colliderType == tk2dSpriteDefinition.ColliderType.Box)
		{
			BoxCollider box = GetComponent<BoxCollider>();
			if (box == null)
				box = gameObject.AddComponent<BoxCollider>();
			FitBox(box);
		}
		else if (def.colliderType == tk2dSpriteDefinition.ColliderType.Mesh)
		{
			MeshCollider mc = GetComponent<MeshCollider>();
			if (mc == null)
				mc = gameObject.AddComponent<MeshCollider>();
			if (meshColliderMesh == null)
				meshColliderMesh = new Mesh();
			Vector3[] corners = new Vector3[GetNumVertices()];
			SetPositions(corners, new Vector3[0], new Vector4[0]);
			meshColliderMesh.vertices = corners;
			meshColliderMesh.triangles = def.indices;
			meshColliderMesh.RecalculateBounds();
			mc.sharedMesh = meshColliderMesh;
		}
	}

	protected void Awake()
	{
		EnsureRenderer();
	}

	void FitBox(BoxCollider box)
	{
		Bounds b = GetBounds();
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, Mathf.Max(b.size.z, ColliderDepth));
	}

	void Changed()
	{
		if (collectionInst == null)
			return;
		_spriteId = Mathf.Clamp(_spriteId, 0, collectionInst.Count - 1);
		EnsureRenderer();
		Build();
	}

	void EnsureRenderer()
	{
		if (GetComponent<MeshFilter>() == null)
			gameObject.AddComponent<MeshFilter>();
		if (GetComponent<MeshRenderer>() == null)
			gameObject.AddComponent<MeshRenderer>();
	}

	static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
}

/// <summary>A plain sprite: a quad mesh of the current definition in the object's MeshFilter.</summary>
public class tk2dSprite : tk2dBaseSprite
{
	[NonSerialized] Mesh mesh;

	new void Awake()
	{
		base.Awake();
		if (collectionInst != null)
			Build();
	}

	public override void Build()
	{
		tk2dSpriteDefinition def = CurrentSprite;
		MeshFilter filter = GetComponent<MeshFilter>();
		if (def == null || filter == null)
			return;
		if (mesh == null)
		{
			mesh = new Mesh { name = "tk2dSprite" };
			filter.mesh = mesh;
		}
		Vector3[] vertices = new Vector3[GetNumVertices()];
		Vector3[] normals = new Vector3[def.normals.Length];
		Vector4[] tangents = new Vector4[def.tangents.Length];
		Color32[] colors = new Color32[vertices.Length];
		SetPositions(vertices, normals, tangents);
		SetColors(colors);
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.tangents = tangents;
		mesh.colors32 = colors;
		mesh.uv = def.uvs;
		mesh.triangles = def.indices;
		mesh.bounds = AdjustedMeshBounds(GetBounds(), renderLayer);
		UpdateMaterial();
		CreateCollider();
	}

	protected override void UpdateGeometry() { Build(); }

	protected override void UpdateColors()
	{
		if (mesh == null)
			return;
		Color32[] colors = new Color32[mesh.vertices.Length];
		SetColors(colors);
		mesh.colors32 = colors;
	}

	protected override void UpdateVertices()
	{
		tk2dSpriteDefinition def = CurrentSprite;
		if (mesh == null || def == null)
			return;
		Vector3[] vertices = new Vector3[GetNumVertices()];
		SetPositions(vertices, new Vector3[def.normals.Length], new Vector4[def.tangents.Length]);
		mesh.vertices = vertices;
		mesh.bounds = AdjustedMeshBounds(GetBounds(), renderLayer);
	}

	protected override void UpdateMaterial()
	{
		Renderer r = GetComponent<Renderer>();
		tk2dSpriteDefinition def = CurrentSprite;
		if (r != null && def != null && r.sharedMaterial != def.materialInst)
			r.sharedMaterial = def.materialInst;
	}

	protected override int GetCurrentVertexCount() { return mesh != null ? mesh.vertices.Length : 0; }
}
