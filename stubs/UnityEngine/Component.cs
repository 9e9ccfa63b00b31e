// Stand-in for Unity's Component (engine stand-in): a part attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return ReferenceEquals(go, null) ? null : go.transform; } }

		/// <summary>
		/// Without a GameObject this stub keeps the name on the component itself; in Unity a
		/// component's name is always its GameObject's name.
		/// </summary>
		public override string name
		{
			get { return ReferenceEquals(go, null) ? base.name : go.name; }
			set
			{
				if (ReferenceEquals(go, null)) base.name = value;
				else go.name = value;
			}
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
	}
}
