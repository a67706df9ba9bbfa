// The scripts that no scene of the game holds, each run on objects made as a scene would hold
// them: the two tween examples, the skinned mesh copy, the bounding box and camera zoom, the UI
// helpers and the Json.NET store.
using System;
using System.Collections.Generic;
using System.Reflection;
using braneLio;
using Host;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test builds a scene's objects directly, resets the engine and attaches the script with
	/// its serialized fields set by name through Kit.Add. It then advances time with Engine.Run or
	/// a session wait, checks positions, meshes or text, and asserts that no errors were logged.
	/// The UI test opens a full Play session because the button hover and press states are driven
	/// through session commands. The store test reaches Json.NET's internal type by reflection from
	/// the game's assembly.
	/// </summary>
	public class ScriptsTests
	{
		static void Near(Vector3 expected, Vector3 actual)
		{
			// Positions are compared within 0.01 units, and a failure message prints both vectors.
			Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
		}

		[Fact]
		public void BasicsMovesBothCubesThereAndBack()
		{
			Engine.Reset();
			Transform a = new GameObject("CubeA").transform, b = new GameObject("CubeB").transform;
			b.position = new Vector3(1f, 0f, 0f);
			Kit.Add<Basics>(new GameObject("Basics"), "cubeA", a, "cubeB", b);
			// Just past one second, each cube has moved by (-2, 2, 0): A from the origin, B from
			// (1, 0, 0). Each further second alternates between going back and going out again.
			Engine.Run(1.02f);
			Near(new Vector3(-2f, 2f, 0f), a.position);
			Near(new Vector3(-1f, 2f, 0f), b.position);
			Engine.Run(1f);
			Near(Vector3.zero, a.position);
			Near(new Vector3(1f, 0f, 0f), b.position);
			Engine.Run(1f);
			Near(new Vector3(-2f, 2f, 0f), a.position);
			Assert.Equal(0, Engine.ErrorCount);
		}

		[Fact]
		public void SequencesRunsItsSequenceFourTimes()
		{
			Engine.Reset();
			Transform t = new GameObject("Cube").transform;
			Kit.Add<Sequences>(t.gameObject, "target", t);
			// At 2.02 s the first pass has reached (4, 2, 0) with 135° yaw and y scale 0.2. Every
			// 2 s after that it alternates, and the last pass back ends at zero yaw.
			Engine.Run(2.02f);
			Near(new Vector3(4f, 2f, 0f), t.position);
			// The third argument is decimal precision, so the angle is checked to one decimal
			// place.
			Assert.Equal(135f, t.eulerAngles.y, 1);
			Assert.Equal(0.2f, t.localScale.y, 2);
			Engine.Run(2f);
			Near(Vector3.zero, t.position);
			Assert.Equal(1f, t.localScale.y, 2);
			Engine.Run(2f);
			Near(new Vector3(4f, 2f, 0f), t.position);
			Engine.Run(3f);
			Near(Vector3.zero, t.position);
			Assert.Equal(0f, t.eulerAngles.y, 1);
			Assert.Equal(0, Engine.ErrorCount);
		}

		[Fact]
		public void SkinnedMeshesAreCopiedOntoTheBonesOfAnotherRig()
		{
			Engine.Reset();
			GameObject model = new GameObject("Model"), rig = new GameObject("Rig");
			Transform spine = Kit.Obj("Spine", rig.transform).transform, head = Kit.Obj("Head", spine).transform;
			SkinnedMeshRenderer body = Kit.Obj("Body", model.transform).AddComponent<SkinnedMeshRenderer>();
			body.bones = new[] { Kit.Obj("Head", model.transform).transform, Kit.Obj("Tail", model.transform).transform };
			body.sharedMesh = new Mesh { name = "body" };

			// With false, the source model stays active. Bones are matched by name in the rig:
			// Head is found under Spine, and Tail has no match, so it becomes null.
			List<GameObject> copies = SkinnedMeshTools.AddSkinnedMeshTo(model, rig.transform, false);
			Assert.True(model.activeSelf);
			SkinnedMeshRenderer copy = Assert.Single(copies).GetComponent<SkinnedMeshRenderer>();
			Assert.Equal("Body", copy.name);
			Assert.Same(rig.transform, copy.transform.parent);
			Assert.Same(body.sharedMesh, copy.sharedMesh);
			Assert.Equal(new[] { head, null }, copy.bones);

			// The default call deactivates both the source model and its mesh object.
			Assert.Single(SkinnedMeshTools.AddSkinnedMeshTo(model, rig.transform));
			Assert.False(model.activeSelf);
			Assert.False(body.gameObject.activeSelf);
			Assert.Equal(0, Engine.ErrorCount);
		}

		[Fact]
		public void BoundingBoxStaysWhereItWasMadeAndZoomOutEndsInTime()
		{
			Engine.Reset();
			GameObject go = Kit.Obj("Bounds", null, 3f, 4f);
			BoundingBox2D box = null;
			Engine.Build(() => box = Kit.Add<BoundingBox2D>(go, "m_Size", new Vector2(2f, 6f)));
			go.transform.position = Vector3.zero;
			// The bounds keep the center (3, 4) from when the box was built, even after the object
			// moves to the origin.
			Assert.Equal(new Bounds(new Vector3(3f, 4f, 0f), new Vector3(2f, 6f, 0f)), box.BoundingBox);

			bool done = false;
			// The callback fires once the zoom-out's 0.27 s have passed: not at 0.24 s, but by
			// 0.28 s.
			go.AddComponent<PinchToZoomCamera2DTK>().FullZoomOut(0.27f, () => done = true);
			Engine.Run(0.24f);
			Assert.False(done);
			Engine.Run(0.04f);
			Assert.True(done);
			Assert.Equal(0, Engine.ErrorCount);
		}

		[Fact]
		public void UiHelpersFollowTheirState()
		{
			using (Play p = new Play())
			{
				p.NewPlayer();
				const string extras = "MainMenu/BottomPanel/Extras";
				Assert.Contains(extras + "/hover: <btn_extras_hover>", p.Do("hover " + extras, "look"));
				Assert.Contains(extras + "/pressed: <btn_extras_pressed>", p.Do("press " + extras, "look"));
				Assert.Contains(extras + "/normal: <btn_extras>", p.Do("release " + extras, "look"));
				// When disabled, hovering shows only the disabled child, and the button path
				// itself drops out of the look output.
				Session.Find(extras).GetComponent<tk2dSpriteButton>().ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
				string screen = p.Do("hover " + extras, "look");
				Assert.Contains(extras + "/disabled: <btn_extras_disabled>", screen);
				Assert.DoesNotContain(extras + ":", screen);

				GameObject go = Kit.Obj("Label");
				tk2dTextMesh text = go.AddComponent<tk2dTextMesh>();
				tk2dTrancateLabel label = null;
				Engine.Build(() => label = Kit.Add<tk2dTrancateLabel>(go, "label", text, "trancateStyle", tk2dTrancateStyle.kTrancateRight, "maxSizeX", 100f, "minTextScale", 0.5f));
				// "Hello World" does not fit within maxSizeX 100, so it is cut at the right with
				// "..." and its scale drops to minTextScale 0.5.
				label.text = "Hello World";
				Assert.Equal("Hello W...", text.text);
				Assert.Equal(0.5f, text.scale.x, 3);

				tk2dSprite sprite = Kit.Sprite(go.transform, "Sprite", "bar");
				sprite.color = new Color(1f, 0f, 0f, 1f);
				tk2dOpacityAdapter adapter = null;
				Engine.Build(() => adapter = Kit.Add<tk2dOpacityAdapter>(go, "opacity", new Color(1f, 1f, 1f, 0.25f)));
				// The adapter replaces only alpha: the red channel stays and alpha becomes 0.25.
				Assert.Equal(new Color(1f, 0f, 0f, 0.25f), sprite.color);
				adapter.opacity.a = 0.5f;
				p.Do("wait 0.02");
				// The new opacity reaches the text mesh only after a frame has run.
				Assert.Equal(0.5f, text.color.a);

				tk2dFilledSprite filled = null;
				Engine.Build(() => filled = Kit.Add<tk2dFilledSprite>(Kit.Obj("Filled"), "fillValue", 0.25f));
				filled.SetSprite(Kit.Atlas("gui"), "bar");
				Mesh mesh = filled.GetComponent<MeshFilter>().mesh;
				// A horizontal fill of 0.25 spans x from -50 to -25, a quarter of the sprite's
				// width, and the second UV's u matches at 0.25.
				Assert.Equal(new[] { -50f, -25f, -50f, -25f }, Array.ConvertAll(mesh.vertices, v => v.x));
				Assert.Equal(0.25f, mesh.uv[1].x);
				filled.fillDirection = tk2dFilledSprite.FillDirection.Vertical;
				filled.ForceBuild();
				// After switching to vertical and rebuilding, the same quarter span appears on y
				// instead.
				Assert.Equal(new[] { -50f, -50f, -25f, -25f }, Array.ConvertAll(mesh.vertices, v => v.y));

				tk2dSpriteCollectionData pair = Kit.Prefab("Pair").AddComponent<tk2dSpriteCollectionData>();
				// The lookup makes the prefab's collection load its sprites, after which Count
				// reads 2.
				pair.GetSpriteIdByName("bar");
				Assert.Equal(2, pair.Count);
				Engine.Build(() => filled = Kit.Add<tk2dFilledSprite>(Kit.Obj("BadId"), "collection", pair, "_spriteId", 7));
				// Sprite id 7 is out of range, so it falls back to 0 and the mesh is still built
				// as a four-vertex quad.
				Assert.Equal(0, filled.spriteId);
				Assert.Equal(4, filled.GetComponent<MeshFilter>().mesh.vertices.Length);

				// The class's own factories make filled sprites.
				tk2dBaseSprite added = null;
				GameObject made = null;
				Engine.Build(() => added = tk2dFilledSprite.AddComponent(Kit.Obj("Added"), pair, "bar"));
				Engine.Build(() => made = tk2dFilledSprite.CreateFromTexture(new Texture2D(8, 8), null, new Rect(0f, 0f, 8f, 8f), Vector2.zero));
				Assert.IsType<tk2dFilledSprite>(added);
				Assert.NotNull(made.GetComponent<tk2dFilledSprite>());
			}
		}

		[Fact]
		public void ThreadSafeStoreMakesOneValuePerKey()
		{
			Type type = typeof(Player).Assembly.GetType("Newtonsoft.Json.Utilities.ThreadSafeStore`2").MakeGenericType(typeof(string), typeof(object));
			int made = 0;
			// The factory tags each value with a running counter, which shows whether a key's
			// value was made again.
			object store = Activator.CreateInstance(type, new Func<string, object>(key => key + made++));
			MethodInfo get = type.GetMethod("Get");
			Assert.Equal("a0", get.Invoke(store, new object[] { "a" }));
			Assert.Equal("b1", get.Invoke(store, new object[] { "b" }));
			// A repeated key returns the stored "a0", and the factory has run only twice.
			Assert.Equal("a0", get.Invoke(store, new object[] { "a" }));
			Assert.Equal(2, made);
		}
	}
}
