// Stand-in for Unity's engine (UnityEngine): Transform, the parent/child hierarchy with local and world
// position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;
		/// <summary>
		/// These are public fields here, while Unity exposes them as properties. As a result, code
		/// such as transform.localPosition.x = 1 compiles against this stub but not against Unity.
		/// </summary>
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				SetParentRaw(value);
				position = p; rotation = r;
				Vector3 ps = mParent != null ? mParent.lossyScale : Vector3.one;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		internal void SetParentRaw(Transform value)
		{
			bool wasActive = gameObject != null && gameObject.activeInHierarchy;
			if (mParent != null) mParent.children.Remove(this);
			mParent = value;
			if (mParent != null) mParent.children.Add(this);
			if (gameObject != null && wasActive != gameObject.activeInHierarchy)
				Engine.ActivationChanged(wasActive ? new HashSet<GameObject>(gameObject.Hierarchy()) : new HashSet<GameObject>(), gameObject.Hierarchy());
		}

		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return mParent != null ? mParent.TransformPoint(local) : local;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = mParent != null ? mParent.InverseTransformPoint(p) : p;
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 position
		{
			get { return mParent != null ? mParent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = mParent != null ? mParent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return mParent != null ? mParent.rotation * localRotation : localRotation; }
			set { localRotation = mParent != null ? Quaternion.Inverse(mParent.rotation) * value : value; }
		}
		public Vector3 lossyScale
		{
			get { return mParent != null ? Vector3.Scale(mParent.lossyScale, localScale) : localScale; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		/// <summary>The old RotateAround(axis, angle): rotates about the object's own position around a world axis (radians).</summary>
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}
		/// <summary>The old RotateAroundLocal(axis, angle): rotates around a local axis (radians).</summary>
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}
	}
}
