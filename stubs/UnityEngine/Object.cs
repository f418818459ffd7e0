// Stand-in for Unity's engine (UnityEngine): Object, GameObject, Component, Behaviour and MonoBehaviour,
// with Unity's lifecycle (Awake/OnEnable/Start/OnDisable/OnDestroy), SendMessage and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool destroyed;
		internal bool dontDestroyOnLoad;
		string mName;
		public virtual string name { get { return mName; } set { mName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && !this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float delay)
		{
			if (!obj) return;
			Engine.ScheduleDestroy(obj, delay);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0); }
		public static void DestroyObject(Object obj, float delay) { Destroy(obj, delay); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) foreach (GameObject g in go.transform.root.gameObject.Hierarchy()) g.dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, (Vector3?)position, (Quaternion?)rotation); }

		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			// In this stub only a GameObject or a Component can be instantiated, and any other
			// Object fails this cast. Unity's Instantiate also copies other Object types.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Cloner.Clone(source);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			Engine.AwakeHierarchy(copy);
			if (original is GameObject) return copy;
			Component c = (Component)original;
			int index = source.components.IndexOf(c);
			return copy.components[index];
		}
	}

	/// <summary>Deep copy of a GameObject hierarchy with references inside it remapped to the copy.</summary>
	static class Cloner
	{
		public static GameObject Clone(GameObject source)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyObjects(source, null, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			return copy;
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag; go.layer = source.layer; go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go; map[source.transform] = go.transform;
			Transform t = go.transform, s = source.transform;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			if (parent != null) t.SetParentRaw(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.name = c.name;
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in s.children) CopyObjects(child.gameObject, t, map);
			return go;
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly)
						yield return f;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			if (from is Collider) ((Collider)to).enabled = ((Collider)from).enabled;
			if (from is Renderer) ((Renderer)to).enabled = ((Renderer)from).enabled;
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is ICloneHook) ((ICloneHook)to).CopiedFrom(from);
		}

		/// <summary>
		/// List fields and other class instances are returned unchanged, so the clone shares them
		/// with the original. Unity's Instantiate gives the copy its own serialized lists and
		/// serializable class instances. Only arrays are copied here, and each element is remapped.
		/// </summary>
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object)
				return map.TryGetValue((Object)value, out Object m) ? m : value;
			if (value is Array)
			{
				var a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			return value;
		}
	}

	/// <summary>Lets a stand-in component copy its own private state when instantiated.</summary>
	public interface ICloneHook { void CopiedFrom(Component original); }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isPrefab;
		public string tag = "Untagged";
		public int layer;
		Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			Attach(mTransform);
			Engine.Register(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			if (c.name == null) c.name = name;
			components.Add(c);
		}

		/// <summary>
		/// Each component keeps its own copy of the name, and this setter refreshes those copies.
		/// Setting name on a component renames only that component here. In Unity, a component's
		/// name is its GameObject's name in both directions.
		/// </summary>
		public override string name { get { return base.name; } set { base.name = value; if (components != null) foreach (var c in components) c.name = value; } }

		public Transform transform { get { return mTransform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GameObject gameObject { get { return this; } }

		/// <summary>Active in the hierarchy: this object and every parent are active.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActiveSelf(value); }
		}
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = mTransform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfFlag) return false;
				return !destroyed;
			}
		}

		void SetActiveSelf(bool value)
		{
			if (activeSelfFlag == value) return;
			var before = Hierarchy().Where(g => g.activeInHierarchy);
			activeSelfFlag = value;
			Engine.ActivationChanged(before, Hierarchy());
		}

		public void SetActiveRecursively(bool value)
		{
			var all = Hierarchy();
			var before = all.Where(g => g.activeInHierarchy);
			foreach (GameObject g in all) g.activeSelfFlag = value;
			Engine.ActivationChanged(before, all);
		}

		internal List<GameObject> Hierarchy()
		{
			var list = new List<GameObject>();
			void Walk(Transform t) { list.Add(t.gameObject); foreach (Transform c in t.children) Walk(c); }
			Walk(mTransform);
			return list;
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			if (!Messages.Send(this, methodName, value, true) && options == SendMessageOptions.RequireReceiver)
				throw new InvalidOperationException("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject g in Engine.Live())
					if (g.name == parts[0] && g.transform.parent == null && g.activeInHierarchy)
					{
						Transform t = g.transform;
						for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject g in Engine.Live()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject g in Engine.Live()) if (g.tag == tag && g.activeInHierarchy) list.Add(g);
			return list.ToArray();
		}
	}

	static class ListExtensions
	{
		public static HashSet<GameObject> Where(this List<GameObject> list, Func<GameObject, bool> pred)
		{
			var set = new HashSet<GameObject>();
			foreach (GameObject g in list) if (pred(g)) set.Add(g);
			return set;
		}
	}

	/// <summary>Finds and calls methods by name (any access, zero or one parameter).</summary>
	static class Messages
	{
		public static bool Send(GameObject go, string methodName, object value, bool hasValue)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				MethodInfo m = Find(c.GetType(), methodName, value);
				if (m == null) continue;
				found = true;
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { Convert(value, m.GetParameters()[0].ParameterType) };
				object result;
				try { result = m.Invoke(c, args); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
				if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			}
			return found;
		}

		static object Convert(object value, Type t)
		{
			if (value == null || t.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return System.Convert.ChangeType(value, t);
			return value;
		}

		public static MethodInfo Find(Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				MethodInfo zero = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					var ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value) || value is IConvertible))
						return m;
					if (ps.Length == 0) zero = m;
				}
				if (zero != null) return zero;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (gameObject != null && gameObject.activeInHierarchy && !destroyed) Engine.EnabledChanged(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// There is no check that the object is active, so the routine starts and runs to its
			// first yield even on an inactive GameObject. Unity refuses to start a coroutine there
			// and logs an error.
			var c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) c.Stop();
		}
	}
}
