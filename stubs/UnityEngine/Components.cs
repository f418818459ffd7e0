// Stand-in for Unity's engine (UnityEngine): the built-in components the scripts use: Camera (orthographic),
// colliders and raycasts, Rigidbody, Renderer/Material/Texture, Animation, audio and particle placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect { get { return Screen.height == 0 ? 1 : (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.Live())
					if (g.tag == "MainCamera" && g.activeInHierarchy)
					{
						Camera c = g.GetComponent<Camera>();
						if (c && c.enabled) return c;
					}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		/// <summary>
		/// Handles only an orthographic camera and ignores its rotation, unlike Unity: each axis is
		/// the offset from the camera divided by the view size (2 × orthographicSize, times aspect
		/// for x), plus 0.5, so the camera's own position maps to (0.5, 0.5).
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				c.y + (s.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.rotation * Vector3.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>
		/// Tests only the axis-aligned bounds, so a rotated box answers as its enclosing box, and a
		/// ray that starts inside hits at distance 0; Unity tests the collider's real shape and
		/// misses from inside.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Bounds b = bounds;
			float tmin = 0, tmax = distance;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			hit.collider = this; hit.distance = tmin; hit.point = ray.GetPoint(tmin);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		/// <summary>World bounds of the box (center and size in local space, through position and scale).</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 ws = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z));
				Quaternion r = transform.rotation;
				// the extents of a rotated box, projected on the axes
				Vector3 ex = r * new Vector3(ws.x / 2, 0, 0), ey = r * new Vector3(0, ws.y / 2, 0), ez = r * new Vector3(0, 0, ws.z / 2);
				Vector3 e = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x), Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
				return new Bounds(transform.TransformPoint(center), e * 2);
			}
		}
	}

	/// <summary>
	/// Empty, unlike Unity's: nothing moves or falls, and its presence only marks a collider for
	/// Engine's trigger checks.
	/// </summary>
	public class Rigidbody : Component { }

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in Engine.LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Raycast(ray, out RaycastHit h, distance) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
			}
			return found;
		}
		/// <summary>
		/// Tests all layers; Unity's default mask skips the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, ~0); }
	}

	public static class LayerMask
	{
		public static int NameToLayer(string name)
		{
			switch (name)
			{
				case "Default": return 0;
				case "Player": return 8;
				case "PlayerDead": return 9;
				case "GUI": return 13;
				default: return -1;
			}
		}
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureScale = Vector2.one;
		public Texture mainTexture;
	}

	public class Renderer : Component, ICloneHook
	{
		public bool enabled = true;
		Material mMaterial;
		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } set { mMaterial = value; } }
		internal bool wasVisible;
		public Bounds bounds { get { Collider c = collider; return c ? c.bounds : new Bounds(transform.position, Vector3.zero); } }
		public void CopiedFrom(Component original)
		{
			Material m = ((Renderer)original).material;
			material = new Material { color = m.color, mainTextureScale = m.mainTextureScale, mainTexture = m.mainTexture, name = m.name };
		}
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	/// <summary>Placeholder: remembers which clip plays; no animation data.</summary>
	public class Animation : Behaviour
	{
		public string playing;
		public bool Play() { playing = "default"; return true; }
		public bool Play(string clip) { playing = clip; return true; }
		public bool Play(string clip, PlayMode mode) { playing = clip; return true; }
	}

	/// <summary>Placeholder: a clip with a name and no samples.</summary>
	public class AudioClip : Object
	{
		public float length = 1;
	}

	/// <summary>Placeholder: keeps the clip, volume and playing state; plays no sound.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		public AudioClip lastOneShot;
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
	}

	/// <summary>Placeholder: counts particles; draws nothing.</summary>
	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
		public bool isPlaying;
		public int particleCount;
		public void Emit(int count) { particleCount += count; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type t) { return (ScriptableObject)Activator.CreateInstance(t, true); }
	}
}
