// Stand-in for Unity's Transform (engine stand-in): position, rotation and scale of a GameObject,
// local to its parent, and the hierarchy of children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Vector3 localPos = Vector3.zero;
		private Quaternion localRot = Quaternion.identity;
		private Vector3 localScl = Vector3.one;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		#region Local values

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = Quaternion.Normalized(value); }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		#endregion

		#region World values

		public Vector3 position
		{
			get { return ReferenceEquals(parentT, null) ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = ReferenceEquals(parentT, null) ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentT, null) ? localRot : parentT.rotation * localRot; }
			set { localRotation = ReferenceEquals(parentT, null) ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>The local up axis in world space; setting it turns the object by the shortest
		/// rotation from the world's up to that direction.</summary>
		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>World scale, as the product of the scales up the hierarchy.</summary>
		internal Vector3 LossyScale
		{
			get { return ReferenceEquals(parentT, null) ? localScl : Vector3.Scale(parentT.LossyScale, localScl); }
		}

		#endregion

		#region Space conversion

		/// <summary>A point of this transform's space in world space.</summary>
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
			return ReferenceEquals(parentT, null) ? inParent : parentT.TransformPoint(inParent);
		}

		/// <summary>A direction of this transform's space in world space (not scaled).</summary>
		public Vector3 TransformDirection(Vector3 d)
		{
			return rotation * d;
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = ReferenceEquals(parentT, null) ? p : parentT.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(localRot) * (inParent - localPos);
			return new Vector3(Divide(q.x, localScl.x), Divide(q.y, localScl.y), Divide(q.z, localScl.z));
		}

		private static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		#endregion

		#region Rotation

		/// <summary>Rotates by these Euler angles (degrees) about the local axes.</summary>
		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRot * Quaternion.Euler(eulerAngles);
		}

		/// <summary>Rotates by angle degrees about a local axis.</summary>
		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRot * Quaternion.AngleAxis(angle, axis);
		}

		/// <summary>Rotates by angle radians about a world axis through this transform's position.</summary>
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}

		/// <summary>Rotates by angle radians about a local axis.</summary>
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRotation = localRot * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}

		#endregion

		#region Hierarchy

		/// <summary>The parent; setting it keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (ReferenceEquals(value, parentT)) return;
				for (Transform t = value; !ReferenceEquals(t, null); t = t.parentT)
				{
					if (ReferenceEquals(t, this)) return;
				}
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = LossyScale;
				SetParentRaw(value);
				position = pos;
				rotation = rot;
				if (!ReferenceEquals(parentT, null))
				{
					Vector3 ps = parentT.LossyScale;
					scale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
				}
				localScl = scale;
				EngineHost.Refresh(go);
			}
		}

		internal void SetParentRaw(Transform newParent)
		{
			if (!ReferenceEquals(parentT, null)) parentT.children.Remove(this);
			parentT = newParent;
			if (!ReferenceEquals(newParent, null)) newParent.children.Add(this);
		}

		internal Transform Root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.parentT, null)) t = t.parentT;
				return t;
			}
		}

		public int GetChildCount()
		{
			return children.Count;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>The child of that name (or the path "child/grandchild/..."), active or not; null if none.</summary>
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in current.children)
				{
					if (c.go.name == part)
					{
						next = c;
						break;
					}
				}
				if (ReferenceEquals(next, null)) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		/// <summary>The children, as they are when the enumeration starts.</summary>
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		/// <summary>This object and every object below it, parents before children.</summary>
		internal List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(list);
			return list;
		}

		private void AddSubtree(List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in children) c.AddSubtree(list);
		}

		#endregion
	}
}
