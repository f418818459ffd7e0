// The host's helpers for building scenes in code: objects, blank placeholder sprites, labels, colliders,
// GUI buttons, particle and sound placeholders, and prefabs (objects outside the scene).
using System;
using UnityEngine;

namespace Host
{
	public static class Build
	{
		/// <summary>The one placeholder atlas: the frame names the scripts ask for, no pixels.</summary>
		public static readonly exAtlas Atlas = MakeAtlas();

		static exAtlas MakeAtlas()
		{
			var atlas = new exAtlas { name = "placeholder" };
			atlas.names.AddRange(Tuning.FrameNames);
			return atlas;
		}

		/// <summary>
		/// Makes a root object, or a child when a parent is given, and only then sets the local
		/// position. So x, y and z are offsets in the parent's space, and with no parent they are
		/// world coordinates.
		/// </summary>
		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParentLocal(parent);
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		/// <summary>
		/// Unity's parent setter keeps the world position, so the local position is saved first and
		/// put back afterwards. Rotation and scale are reset so the child takes no values from the
		/// reparenting.
		/// </summary>
		static void SetParentLocal(this Transform t, Transform parent)
		{
			Vector3 p = t.localPosition;
			t.parent = parent;
			t.localPosition = p; t.localRotation = Quaternion.identity; t.localScale = Vector3.one;
		}

		/// <summary>
		/// The extension form lets chains like Obj(...).Add&lt;T&gt;() read in build order and hand
		/// back the new component.
		/// </summary>
		public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

		public static GameObject Tagged(this GameObject go, string tag) { go.tag = tag; return go; }

		/// <summary>
		/// Size and atlas are set in every case, but a frame is chosen only when a name is given,
		/// so a null frame leaves a blank sprite of the requested size. A Renderer is added after
		/// the sprite in all cases.
		/// </summary>
		public static exSprite Sprite(GameObject go, float w, float h, string frame = null)
		{
			var s = go.Add<exSprite>();
			s.width = w; s.height = h; s.atlas = Atlas;
			if (frame != null) s.SetSprite(Atlas, Atlas.GetIndexByName(frame), false);
			go.Add<Renderer>();
			return s;
		}

		public static exSprite SpriteObj(string name, Transform parent, float w, float h, float x = 0, float y = 0, string frame = null)
		{
			return Sprite(Obj(name, parent, x, y), w, h, frame);
		}

		public static exSpriteFont Font(string name, Transform parent, float x = 0, float y = 0, string text = "")
		{
			var f = Obj(name, parent, x, y).Add<exSpriteFont>();
			f.text = text;
			return f;
		}

		public static UILabel Label(string name, Transform parent, string text = "")
		{
			var l = Obj(name, parent).Add<UILabel>();
			l.text = text;
			return l;
		}

		public static BoxCollider Box(GameObject go, float w, float h, float cx = 0, float cy = 0)
		{
			var b = go.Add<BoxCollider>();
			// The box takes the given width and height with a fixed depth of 10 on z. Box(go, 120,
			// 60) gives a 120 by 60 by 10 box centred on the object unless cx and cy move it.
			b.size = new Vector3(w, h, 10);
			b.center = new Vector3(cx, cy, 0);
			return b;
		}

		/// <summary>A tappable GUI button: blank sprite, collider on the GUI layer 13, the game's exGUIButton.</summary>
		public static GameObject Button(string name, Transform parent, float x, float y, float w = 120, float h = 60)
		{
			GameObject go = Obj(name, parent, x, y);
			go.layer = 13;
			Sprite(go, w, h);
			Box(go, w, h);
			go.Add<exGUIButton>();
			return go;
		}

		public static ParticleSystem PS(string name, Transform parent = null)
		{
			return Obj(name, parent).Add<ParticleSystem>();
		}

		public static Transform PSPrefab(string name)
		{
			return Prefab(() => { GameObject g = Obj(name); g.Add<ParticleSystem>(); return g; });
		}

		public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

		public static AudioClip[] Clips(string name, int count)
		{
			var clips = new AudioClip[count];
			// Each name is the base plus its index, so Clips("hit", 2) gives "hit0" and "hit1". A
			// count of 0 gives an empty array.
			for (int i = 0; i < count; i++) clips[i] = Clip(name + i);
			return clips;
		}

		public static Transform Prefab(Func<GameObject> build) { return Engine.MakePrefab(build).transform; }

		public static AudioSource Audio(string name, Transform parent) { return Obj(name, parent).Add<AudioSource>(); }
	}
}
