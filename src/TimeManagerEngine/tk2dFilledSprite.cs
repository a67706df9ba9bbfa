/*
 * A 2D Toolkit sprite whose quad can be drawn partly filled. fillValue pulls two vertices toward
 * the other two, along the pairs chosen by fillDirection and isFillInverted. The same shift is
 * applied to UVs, so the texture is cropped rather than squashed. It owns a dynamic Mesh created
 * in Awake, or lazily in Build, and destroyed in OnDestroy. Build fills fresh arrays from the
 * current sprite definition, while the base-class update hooks rewrite only colours, vertices or
 * the full geometry. SetPositions and FixUVs share getIndices; a sprite without exactly four
 * vertices is drawn unfilled.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
	[AddComponentMenu("2D Toolkit/Sprite/tk2dFilledSprite")]
	[ExecuteInEditMode]
	[RequireComponent(typeof(MeshRenderer))]
	[RequireComponent(typeof(MeshFilter))]
	public class tk2dFilledSprite : tk2dBaseSprite
	{
		
		public enum FillDirection
		{
			Horizontal,
			Vertical
		}
		
		Mesh mesh;
		Vector3[] meshVertices;
		Vector3[] meshNormals;		
		Vector4[] meshTangents;
		Color32[] meshColors;
		
		public FillDirection fillDirection;
		public bool isFillInverted;
		/// <summary>
		/// The fraction of the quad kept along the fill axis: 1 draws it whole, and 0.25 keeps a
		/// quarter.
		/// </summary>
		public float fillValue = 1f;

		void Awake()
		{
			// Creates the mesh after the base setup. DontSave keeps the generated mesh out of
			// saved scenes.
			base.Awake();
			mesh = new Mesh ();
			mesh.MarkDynamic ();
			mesh.hideFlags = HideFlags.DontSave;
			GetComponent<MeshFilter>().mesh = mesh;
			if (Collection) {
				// This can happen with prefabs in the editor
				if (_spriteId < 0 ||  _spriteId >= Collection.Count)
				{
					// An out-of-range id is reset to 0 so Build can index the collection.
					_spriteId = 0;
				}
				Build ();
			}
		}
		
		protected void OnDestroy()
		{
			// Frees both the render mesh and the base class's collider mesh.
			if (mesh) Destroy (mesh);
			if (meshColliderMesh) Destroy (meshColliderMesh);
		}
		
		public override void Build ()
		{
			tk2dSpriteDefinition sprite = collectionInst.spriteDefinitions[spriteId];
			
			meshVertices = new Vector3[sprite.positions.Length];
			meshColors = new Color32[sprite.positions.Length];
			// Normals and tangents stay empty unless the sprite definition supplies them, so the
			// mesh never gets arrays of the wrong length.
			meshNormals = new Vector3[0];
			meshTangents = new Vector4[0];


			if (sprite.normals != null && sprite.normals.Length > 0) 
			{
				meshNormals = new Vector3[sprite.normals.Length];
			}
			if (sprite.tangents != null && sprite.tangents.Length > 0) 
			{
				meshTangents = new Vector4[sprite.tangents.Length];
			}
			SetPositions (meshVertices, meshNormals, meshTangents);
			SetColors (meshColors);
			
			// Creates the mesh here if Awake has not done so yet.
			if(mesh == null)
			{
				mesh = new Mesh ();
				mesh.MarkDynamic ();
				mesh.hideFlags = HideFlags.DontSave;
				GetComponent<MeshFilter>().mesh = mesh;
			}
			// Clear comes before the new vertices, and triangles are assigned after them. That way
			// the indices never refer to vertices the mesh does not yet have.
			mesh.Clear ();
			mesh.vertices = meshVertices;
			mesh.normals = meshNormals; 
			mesh.tangents = meshTangents;
			mesh.colors32 = meshColors;
			mesh.uv = sprite.uvs;
			// FixUVs reads mesh.vertexCount and the UVs just set, so it has to run after both
			// assignments.
			this.FixUVs ();
			mesh.triangles = sprite.indices;
			
			mesh.bounds = AdjustedMeshBounds(GetBounds(), renderLayer);


			UpdateMaterial ();
			CreateCollider ();
		}
		
		public static tk2dFilledSprite AddComponent(GameObject go, tk2dSpriteCollectionData spriteCollection, int spriteId)
		{
			return AddComponent<tk2dFilledSprite>(go, spriteCollection, spriteId);
		}
		
		public static tk2dFilledSprite AddComponent(GameObject go, tk2dSpriteCollectionData spriteCollection, string spriteName)
		{
			return AddComponent<tk2dFilledSprite>(go, spriteCollection, spriteName);
		}
		
		public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
		{
			return CreateFromTexture<tk2dFilledSprite>(texture, size, region, anchor);
		}
		
		protected override void UpdateGeometry() {
			
			UpdateGeometryImpl();
		}
		
		protected override void UpdateColors() {
			
			UpdateColorsImpl();
		}
		
		protected override void UpdateVertices() {
			UpdateVerticesImpl();
		}


		/// <summary>
		/// Recolours only and skips the call until Build has produced a mesh with colours.
		/// </summary>
		protected void UpdateColorsImpl() {
			
			if (mesh == null || meshColors == null || meshColors.Length == 0)
				return;
			
			SetColors (meshColors);
			
			mesh.colors32 = meshColors;
		}
		/// <summary>
		/// Rewrites positions, normals, tangents, UVs and bounds, but leaves colours and triangles
		/// alone. The vertex count is assumed unchanged.
		/// </summary>
		protected void UpdateVerticesImpl() {
			
			tk2dSpriteDefinition sprite = collectionInst.spriteDefinitions[spriteId];
			if (mesh == null || meshVertices == null || meshVertices.Length == 0) {
				return;
			}
			
			if (sprite.normals.Length != meshNormals.Length) {
				if (sprite.normals != null && sprite.normals.Length > 0) {
					meshNormals = new Vector3[sprite.normals.Length];
				} else {
					meshNormals = new Vector3[0];
				}
			}
			
			if (sprite.tangents.Length != meshTangents.Length) {
				if (sprite.tangents != null && sprite.tangents.Length > 0) {
					meshTangents = new Vector4[sprite.tangents.Length];
				} else {
					meshTangents = new Vector4[0];
				}
			}
			SetPositions (meshVertices, meshNormals, meshTangents);
			mesh.vertices = meshVertices;
			mesh.normals = meshNormals; 
			mesh.tangents = meshTangents;
			mesh.uv = sprite.uvs;
			this.FixUVs ();
			mesh.bounds = AdjustedMeshBounds(GetBounds(), renderLayer);
			
		}
		/// <summary>
		/// Full rebuild that reallocates an array only when its length no longer matches the sprite
		/// definition.
		/// </summary>
		protected void UpdateGeometryImpl() {
			if (mesh == null) {
				return;
			}
			
			tk2dSpriteDefinition sprite = collectionInst.spriteDefinitions[spriteId];
			if (meshVertices == null || meshVertices.Length != sprite.positions.Length)
			{
				meshVertices = new Vector3[sprite.positions.Length];
				meshColors = new Color32[sprite.positions.Length];
			}
			
			if (meshNormals == null || (sprite.normals != null && meshNormals.Length != sprite.normals.Length)) {
				meshNormals = new Vector3[sprite.normals.Length];
			} else if (sprite.normals == null) {
				meshNormals = new Vector3[0];
			}
			
			if (meshTangents == null || (sprite.tangents != null && meshTangents.Length != sprite.tangents.Length)) {
				meshTangents = new Vector4[sprite.tangents.Length];
			} else if (sprite.tangents == null) {
				meshTangents = new Vector4[0];
			}
			
			// set vertices, normals and tangents
			SetPositions (meshVertices, meshNormals, meshTangents);
			
			// populate colors
			SetColors (meshColors);
			
			// setup mesh
			mesh.Clear ();
			mesh.vertices = meshVertices;
			mesh.normals = meshNormals; 
			mesh.tangents = meshTangents;
			mesh.colors32 = meshColors;
			mesh.uv = sprite.uvs;
			this.FixUVs ();
			mesh.bounds = AdjustedMeshBounds(GetBounds(), renderLayer);
			mesh.triangles = sprite.indices;
		}
		
		protected override void UpdateMaterial()
		{
			Renderer r = GetComponent<Renderer>();
			// Assigns the material only when it differs from the shared one.
			if (r.sharedMaterial != collectionInst.spriteDefinitions[spriteId].materialInst)
				r.material = collectionInst.spriteDefinitions[spriteId].materialInst;
		}
		
		protected override int GetCurrentVertexCount()
		{
			// Reports 0 before the first build.
			return (meshVertices != null)?meshVertices.Length:0;
		}
		
		public override void ForceBuild()
		{
			base.ForceBuild();
			// Reattaches this component's own mesh after the base rebuild.
			GetComponent<MeshFilter>().mesh = mesh;
		}
		
		/// <summary>
		/// Resizes the sprite by edge deltas dMin and dMax in local space, adjusting scale and
		/// position. For example, with an untrimmed width of 100 centred at 0, scale.x 1, dMin.x 0
		/// and dMax.x 50: the box grows to 150 and the factor is 1.5. The left edge moves from -50
		/// to -75, so the object shifts +25 to keep it put.
		/// </summary>
		public override void ReshapeBounds(Vector3 dMin, Vector3 dMax)
		{
			
			const float WIDTH_THRESHOLD = 0.1f;

			
			var sprite = CurrentSprite;
			var currScale = new Vector3(
				Mathf.Abs(_scale.x), 
				Mathf.Abs(_scale.y), 
				Mathf.Abs(_scale.z));
			
			//Calculate Current sprite size
			var currBoxMin = Vector3.Scale(sprite.untrimmedBoundsData[0], _scale) - 0.5f * Vector3.Scale(
				sprite.untrimmedBoundsData[1], currScale);
			var currBoxSize = Vector3.Scale(
					sprite.untrimmedBoundsData[1], currScale);
			
			//Calculate Intended size for the sprite
			var newBoxSize = currBoxSize + dMax - dMin;
			// newBoxSize now holds the scale the sprite would need, not a size.
			newBoxSize.x /= sprite.untrimmedBoundsData[1].x;
			newBoxSize.y /= sprite.untrimmedBoundsData[1].y;
			
			//if new scaled box size is drastically small, set mesh size to zero
			if (sprite.untrimmedBoundsData[1].x * newBoxSize.x < sprite.texelSize.x * WIDTH_THRESHOLD && newBoxSize.x < currScale.x)
			{
				dMin.x = 0;
				newBoxSize.x = currScale.x;
			}
			if (sprite.untrimmedBoundsData[1].y * newBoxSize.y < sprite.texelSize.y * WIDTH_THRESHOLD && newBoxSize.y < currScale.y)
			{
				dMin.y = 0;
				newBoxSize.y = currScale.y;
			}
			
			// A zero current scale gives factor 0 instead of dividing by zero.
			var newScaleFactor = (Vector2)(new Vector3(
				Mathf.Approximately(currScale.x, 0)? 0 : newBoxSize.x /currScale.x, 
				Mathf.Approximately(currScale.y, 0)? 0 : newBoxSize.y / currScale.y));
			var currBoxMinScaled = new Vector3(currBoxMin.x *  newScaleFactor.x, currBoxMin.y * newScaleFactor.y );
			
			var _tempObjectPosition = dMin + currBoxMin - currBoxMinScaled;
			_tempObjectPosition.z = 0;
			// TransformPoint turns the local offset into the new world position.
			transform.position = transform.TransformPoint(_tempObjectPosition);
			
			this.scale = new Vector3(
				_scale.x * newScaleFactor.x, 
				_scale.y * newScaleFactor.y,
				_scale.z);
		}

		/// <summary>
		/// Applies the fill to UVs in the same way SetPositions applies it to vertex positions.
		/// </summary>
		protected void FixUVs()
		{
			// only operate on quads
			if (mesh.vertexCount != 4)
			{
				return;
			}
			
			// Reloads the definition's UVs first, so repeated calls do not shrink the UVs again
			// and again.
			mesh.uv = collectionInst.spriteDefinitions[spriteId].uvs;
			
			// Each read of mesh.uv returns a fresh copy in Unity, so edits go into temp and are
			// assigned back once.
			var temp = new Vector2[mesh.uv.Length];
			for (int i = 0; i < temp.Length; i++)
			{
				temp[i] = mesh.uv[i];
			}
			
			var indices = this.getIndices();
			
			// For example, with u 0 at vertex 0, u 1 at vertex 1 and fillValue 0.25, vertex 1's u
			// becomes 1 - 1 × 0.75 = 0.25.
			temp [indices[1]] -= (mesh.uv[indices[1]] - mesh.uv[indices[0]]) * (1f - fillValue);
			temp [indices[3]] -= (mesh.uv[indices[3]] - mesh.uv[indices[2]]) * (1f - fillValue);
			
			mesh.uv = temp;
		}
		void swap<T>(ref T a, ref T b)
		{
			T temp = a;
			a = b;
			b = temp;

		}
		
		/// <summary>
		/// result[1] is moved toward result[0], and result[3] toward result[2]. Horizontal pairs
		/// vertices (0,1) and (2,3), vertical pairs (0,2) and (1,3), and inverting swaps each pair
		/// so the other end moves.
		/// </summary>
		int[] getIndices()
		{
			var result = new int[4];
			
			if (fillDirection == FillDirection.Horizontal)
			{
				result[0] = 0;
				result[1] = 1;
				result[2] = 2;
				result[3] = 3;
			}
			else if (fillDirection == FillDirection.Vertical)
			{
				result[0] = 0;
				result[1] = 2;
				result[2] = 1;
				result[3] = 3;
			}
			if (isFillInverted)
			{
				swap(ref result[0], ref result[1]);
				swap(ref result[2], ref result[3]);
			}
			return result;
		}
		
		protected override void SetPositions (Vector3[] positions, Vector3[] normals, Vector4[] tangents)
		{
			tk2dSpriteDefinition sprite = collectionInst.spriteDefinitions[spriteId];
			int numVertices = GetNumVertices();
			for (int i = 0; i < numVertices; ++i) 
			{
				// Each definition vertex is scaled per axis by _scale.
				positions[i].x = sprite.positions[i].x * _scale.x;
				positions[i].y = sprite.positions[i].y * _scale.y;
				positions[i].z = sprite.positions[i].z * _scale.z;			
			}
			if (numVertices == 4)
			{
				var indices = this.getIndices();
				
				// For example, with x at 0 and 10 and fillValue 0.3, the moving vertex ends at 10
				// - 10 × 0.7 = 3.
				positions [indices[1]] -= (positions[indices[1]] - positions[indices[0]]) * (1f - fillValue);
				positions [indices[3]] -= (positions[indices[3]] - positions[indices[2]]) * (1f - fillValue);
			}
			
			
			int normalsLength = sprite.normals.Length;
			// Normals and tangents are copied only when the target arrays already match the
			// definition's length. Otherwise they are left as they were.
			if (normals.Length == normalsLength) 
			{
				for (int i = 0; i < normalsLength; i++) 
				{
					normals[i] = sprite.normals[i];
				}
			}
			int tangentsLength = sprite.tangents.Length;
			if (tangents.Length == tangentsLength) 
			{
				for (int i = 0; i < tangentsLength; i++) 
				{
					tangents[i] = sprite.tangents[i];
				}
			}
		}

        /// <summary>
        /// Context-menu action that places a child sphere at each mesh vertex, scaled by 20 and
        /// named by its vertex index.
        /// </summary>
        [ContextMenu("TEMP")]
        public void temp()
        {

            for (int i = 0; i < mesh.vertices.Length; i++)
            {

                var vert = mesh.vertices[i];

                var sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);

                sphere.transform.parent = transform;
                sphere.transform.localPosition = vert;

                sphere.transform.localScale = Vector3.one * 20;
                sphere.name = i.ToString();
            }
        }

	}
}
