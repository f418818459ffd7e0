// Stand-in for Unity's engine (UnityEngine): the player loop the host drives (scenes, frames, lifecycle
// calls, coroutines, trigger contacts, visibility, pending destroys and level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameSeconds = 1f / 60f;
		/// <summary>Host settings: the data folder, and whether the phone has internet.</summary>
		public static string DataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static bool Offline;
		/// <summary>Host side: builds the named scene (called while the level loads).</summary>
		public static Action<string> SceneBuilder;

		public static int frameCount { get; private set; }
		internal static string pendingLevel;
		public static bool quitRequested;

		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static int loading;
		static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();

		/// <summary>Runs the action in the next frame, after Update (as a plug-in's answer arrives).</summary>
		public static void Later(Action action) { later.Add(new KeyValuePair<int, Action>(frameCount, action)); }

		/// <summary>Forgets every object and setting (a new process, for tests).</summary>
		public static void Reset()
		{
			all.Clear(); destroys.Clear(); contacts.Clear(); later.Clear();
			pendingLevel = null; quitRequested = false; loading = 0; frameCount = 0;
			Time.timeScale = 1; Time.time = 0; Time.realtimeSinceStartup = 0;
			Application.loadedLevelName = "";
			Input.EndFrame(); Input.held.Clear(); Input.acceleration = Vector3.zero; Input.mousePosition = Vector3.zero;
			PlayerPrefs.Reload();
			Debug.errors.Clear();
		}

		internal static void Register(GameObject go) { all.Add(go); if (loading > 0 && prefabScope > 0) go.isPrefab = true; }

		public static IEnumerable<GameObject> Live()
		{
			foreach (GameObject g in all.ToArray()) if (!g.destroyed && !g.isPrefab) yield return g;
		}

		internal static IEnumerable<Collider> LiveColliders()
		{
			foreach (GameObject g in Live())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed) yield return (Collider)c;
		}

		static int prefabScope;
		/// <summary>Host side: objects made inside <paramref name="build"/> are prefabs (outside the scene).</summary>
		public static GameObject MakePrefab(Func<GameObject> build)
		{
			prefabScope++; loading++;
			try { return build(); }
			finally { prefabScope--; loading--; }
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			pendingLevel = null;
			foreach (GameObject g in all.ToArray())
				if (!g.destroyed && !g.dontDestroyOnLoad && g.transform.parent == null) DestroyNow(g);
			destroys.RemoveAll(d => !d.Key);
			Application.loadedLevelName = name;
			int first = all.Count;
			loading++;
			try { SceneBuilder?.Invoke(name); }
			finally { loading--; }
			foreach (GameObject g in all.GetRange(first, all.Count - first))
				if (!g.isPrefab && !g.destroyed) AwakeObject(g);
			Console.WriteLine("[scene] " + name);
		}

		// ---- lifecycle

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static void Call(Component b, string name, params object[] args)
		{
			if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
			{
				m = null;
				for (Type t = b.GetType(); t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (x.Name == name && x.GetParameters().Length == args.Length) { m = x; break; }
				methods[(b.GetType(), name)] = m;
			}
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, args.Length == 0 ? null : args);
				if (r is IEnumerator && b is MonoBehaviour && b.gameObject.activeInHierarchy) ((MonoBehaviour)b).StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		static void AwakeObject(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b == null || b.awoken || b.destroyed) continue;
				b.awoken = true;
				Call(b, "Awake");
				if (b.enabled && !b.destroyed && g.activeInHierarchy) Call(b, "OnEnable");
			}
		}

		internal static void AwakeHierarchy(GameObject root)
		{
			if (root.isPrefab || loading > 0) return;
			foreach (GameObject g in root.Hierarchy()) AwakeObject(g);
		}

		internal static void ComponentAdded(Component c)
		{
			GameObject g = c.gameObject;
			if (loading > 0 || g.isPrefab || !g.activeInHierarchy) return;
			AwakeObject(g);
		}

		internal static void ActivationChanged(HashSet<GameObject> before, List<GameObject> objects)
		{
			if (loading > 0) return;
			foreach (GameObject g in objects)
			{
				if (g.isPrefab || g.destroyed) continue;
				bool was = before.Contains(g), now = g.activeInHierarchy;
				if (!was && now)
				{
					foreach (Component c in g.components.ToArray())
					{
						var b = c as MonoBehaviour;
						if (b == null || b.destroyed) continue;
						if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
						if (b.enabled && g.activeInHierarchy) Call(b, "OnEnable");
					}
				}
				else if (was && !now)
				{
					foreach (Component c in g.components.ToArray())
					{
						var b = c as MonoBehaviour;
						if (b == null || !b.awoken) continue;
						if (b.enabled) Call(b, "OnDisable");
						b.StopAllCoroutines();
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			var m = b as MonoBehaviour;
			if (m == null || loading > 0 || m.gameObject.isPrefab) return;
			if (!m.awoken) return;
			Call(m, enabled ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			// A prefab destroyed outside loading goes at once; Unity refuses to destroy a prefab
			// asset.
			if (obj is GameObject && ((GameObject)obj).isPrefab && loading == 0) { DestroyNow(obj); return; }
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject)
			{
				var go = (GameObject)obj;
				List<GameObject> h = go.Hierarchy();
				foreach (GameObject g in h)
				{
					bool active = g.activeInHierarchy && !g.isPrefab;
					foreach (Component c in g.components.ToArray())
					{
						var b = c as MonoBehaviour;
						if (b == null || !b.awoken) continue;
						if (active && b.enabled) Call(b, "OnDisable");
						Call(b, "OnDestroy");
						b.StopAllCoroutines();
					}
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (GameObject g in h)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				all.RemoveAll(g => g.destroyed);
			}
			else if (obj is Component && !(obj is Transform))
			{
				var c = (Component)obj;
				var b = c as MonoBehaviour;
				if (b != null && b.awoken)
				{
					if (c.gameObject.activeInHierarchy && b.enabled) Call(b, "OnDisable");
					Call(b, "OnDestroy");
					b.StopAllCoroutines();
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		// ---- the player loop

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in Live())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			// Real time advances by exactly 1/60 s a frame, whatever the host's clock does; Unity
			// measures elapsed real time.
			Time.realtimeSinceStartup += FrameSeconds;

			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && b.awoken && Runs(b)) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in behaviours)
				if (b.started && Runs(b)) Call(b, "Update");
			foreach (MonoBehaviour b in behaviours)
				if (b.started && Runs(b)) Call(b, "LateUpdate");
			foreach (var a in later.ToArray()) if (a.Key < frameCount) { later.Remove(a); a.Value(); }

			// Coroutines resume after LateUpdate here, while Unity resumes those waiting on null
			// or WaitForSeconds after Update and before LateUpdate.
			foreach (MonoBehaviour b in Behaviours())
				foreach (Coroutine c in b.coroutines.ToArray())
					if (c.Ready())
					{
						try { c.Step(); }
						catch (Exception e) { c.Stop(); Debug.LogException(e); }
					}

			// Trigger messages come after the frame's scripts; Unity sends them in its physics
			// step, before Update.
			Triggers();
			Visibility();
			Input.EndFrame();

			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time + 1e-5f) { destroys.Remove(d); if (d.Key) DestroyNow(d.Key); }

			if (pendingLevel != null) LoadScene(pendingLevel);
		}

		/// <summary>
		/// Any overlapping pair in which at least one collider has a Rigidbody gets trigger
		/// messages, tested on x and y only; Unity also requires one of the two to be a trigger
		/// collider. A pair of two rigidbody colliders is kept once, and each side gets the
		/// message.
		/// </summary>
		static void Triggers()
		{
			var colliders = new List<Collider>(LiveColliders());
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider body in colliders)
			{
				if (!body.rigidbody) continue;
				Bounds bb = body.bounds;
				foreach (Collider other in colliders)
				{
					if (other.gameObject == body.gameObject) continue;
					if (other.rigidbody && now.Contains((other, body))) continue;
					if (bb.Intersects(other.bounds)) now.Add((body, other));
				}
			}
			foreach (var pair in now)
			{
				string message = contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				SendTrigger(pair.Item1, pair.Item2, message);
				SendTrigger(pair.Item2, pair.Item1, message);
			}
			foreach (var pair in contacts)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2)
				{
					SendTrigger(pair.Item1, pair.Item2, "OnTriggerExit");
					SendTrigger(pair.Item2, pair.Item1, "OnTriggerExit");
				}
			contacts.Clear();
			foreach (var pair in now) contacts.Add(pair);
		}

		static void SendTrigger(Collider to, Collider other, string message)
		{
			if (!to || !other || !to.gameObject.activeInHierarchy) return;
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).enabled) Call(c, message, other);
		}

		/// <summary>
		/// Only the main camera's view rectangle counts, and only OnBecameInvisible is sent, when a
		/// renderer leaves it; Unity counts every camera and also sends OnBecameVisible.
		/// </summary>
		static void Visibility()
		{
			Camera cam = Camera.main;
			if (!cam) return;
			foreach (GameObject g in Live())
			{
				if (!g.activeInHierarchy) continue;
				Renderer r = g.GetComponent<Renderer>();
				if (!r || !r.enabled) continue;
				Bounds b = r.bounds;
				Vector3 lo = cam.WorldToViewportPoint(b.min), hi = cam.WorldToViewportPoint(b.max);
				bool visible = hi.x >= 0 && lo.x <= 1 && hi.y >= 0 && lo.y <= 1;
				if (r.wasVisible && !visible)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) Call(c, "OnBecameInvisible");
				r.wasVisible = visible;
			}
		}

		/// <summary>Sends a message to every live, active object (as the phone's focus and quit events are).</summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, message, args);
		}
	}
}
