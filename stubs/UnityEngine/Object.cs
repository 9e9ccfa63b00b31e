// Stand-in for Unity's Object (engine stand-in): base of everything the engine owns. A destroyed
// object compares equal to null; Instantiate copies a whole hierarchy (see EngineHost.Clone).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		private static int lastId;

		private int instanceId;
		private string objectName = "";

		/// <summary>Set once the object is gone (then it equals null).</summary>
		internal bool destroyed;

		/// <summary>Set while its OnDisable/OnDestroy run, so it is not destroyed twice.</summary>
		internal bool dying;

		public Object()
		{
			instanceId = Interlocked.Increment(ref lastId);
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		internal void NewInstanceId()
		{
			instanceId = Interlocked.Increment(ref lastId);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		#region Null semantics

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		#endregion

		#region Instantiate / Destroy

		/// <summary>A copy of a GameObject (its whole hierarchy) or of a component's GameObject (then
		/// the copy's matching component is returned), named name + "(Clone)".</summary>
		public static Object Instantiate(Object original)
		{
			return EngineHost.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Clone(original, true, position, rotation);
		}

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) EngineHost.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineHost.DestroyNow(obj);
		}

		/// <summary>Keeps the object's root GameObject across scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component c) go = c.gameObject;
			if (IsNull(go)) return;
			go.transform.Root.gameObject.keep = true;
		}

		#endregion

		#region Find

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineHost.FindLive(type)) return o;
			return null;
		}

		/// <summary>Every live object of that type on active scene objects, as an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(EngineHost.FindLive(type));
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
			return (Object[])array;
		}

		public static Object[] FindSceneObjectsOfType(Type type)
		{
			return FindObjectsOfType(type);
		}

		#endregion
	}
}
