// Stand-in for Unity's GameObject (engine stand-in): a named object of the scene (or of an asset)
// holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private readonly Transform tr;
		internal bool activeFlag = true;

		/// <summary>False for objects built as assets (Resources): no messages, not found.</summary>
		internal bool inScene;

		/// <summary>DontDestroyOnLoad was called for this root.</summary>
		internal bool keep;

		private string tagName = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			base.name = name;
			inScene = !EngineHost.AssetMode;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (inScene) EngineHost.objects.Add(this);
		}

		public Transform transform { get { return tr; } }

		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return tagName; }
			set { tagName = value; }
		}

		#region Activation

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; !ReferenceEquals(t, null); t = t.parentT)
				{
					if (!t.go.activeFlag) return false;
				}
				return true;
			}
		}

		/// <summary>Active in the scene (itself and its parents); setting it runs OnEnable/OnDisable.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set
			{
				activeFlag = value;
				EngineHost.Refresh(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in tr.Subtree()) go.activeFlag = state;
			EngineHost.Refresh(this);
		}

		#endregion

		#region Components

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		/// <summary>The first component whose class has that name.</summary>
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject go in tr.Subtree())
			{
				if (!go.activeInHierarchy) continue;
				T c = go.GetComponent<T>();
				if (!ReferenceEquals(c, null)) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in tr.Subtree())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c is T t) found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the component; on an active scene object it gets Awake and OnEnable now
		/// (after the scene build when one is running).</summary>
		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentQuiet(componentType);
			if (c is MonoBehaviour mb) EngineHost.RefreshBehaviour(mb);
			return c;
		}

		internal Component AddComponentQuiet(Type componentType)
		{
			if (componentType == typeof(Transform)) return tr;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (inScene && c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
			return c;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		#endregion

		#region Messages

		/// <summary>Calls the method of that name (public or not) on every script of this object.</summary>
		public void SendMessage(string methodName)
		{
			EngineHost.SendMessage(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			EngineHost.SendMessage(this, methodName, value, true);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			EngineHost.SendMessage(this, methodName, value, true);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			EngineHost.SendMessage(this, methodName, null, false);
		}

		#endregion

		/// <summary>The active scene object of that name, or the path "root/child/...".</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains('/'))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in EngineHost.objects.ToArray())
				{
					if (root.destroyed || !ReferenceEquals(root.tr.parentT, null) || root.name != rootName) continue;
					Transform t = slash < 0 ? root.tr : root.tr.Find(path.Substring(slash + 1));
					if (!ReferenceEquals(t, null) && t.go.activeInHierarchy) return t.go;
				}
				return null;
			}
			foreach (GameObject go in EngineHost.objects)
			{
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}
	}
}
