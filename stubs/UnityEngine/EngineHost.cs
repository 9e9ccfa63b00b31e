// Stand-in only: the Unity player's part. The host (example, tests) registers scenes and
// prefabs, loads scenes, runs frames and feeds input; this class also holds the player loop's
// state (scene objects, scripts, coroutines, the destroy queue) for the engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		#region Host settings and records

		/// <summary>The device's internet reachability.</summary>
		public static bool Online = true;

		public static int ScreenWidth = 800;
		public static int ScreenHeight = 480;

		/// <summary>Record also prints each line with "[host] ", and Debug.Log writes to the console.</summary>
		public static bool Echo = false;

		/// <summary>What the host was asked to do (OpenURL, Quit, HTTP requests, ads, ...).</summary>
		public static readonly List<string> Requests = new List<string>();

		public static void Record(string what)
		{
			lock (Requests) Requests.Add(what);
			if (Echo) Console.WriteLine("[host] " + what);
		}

		#endregion

		#region Scene and prefab registry

		private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		private static readonly Dictionary<string, Func<Object>> prefabs = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		private static int assetDepth;

		/// <summary>Registers a scene builder (names matched ignoring case; index = registration order).</summary>
		public static void RegisterScene(string name, Action build)
		{
			int i = SceneIndex(name);
			if (i >= 0) scenes[i] = new KeyValuePair<string, Action>(name, build);
			else scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Registers an asset for Resources.Load, built once when first loaded. Objects made
		/// while it is built are not in the scene.</summary>
		public static void RegisterPrefab(string name, Func<Object> build)
		{
			prefabs[name] = build;
			assets.Remove(name);
		}

		public static string CurrentScene { get; private set; } = "";

		internal static bool AssetMode { get { return assetDepth > 0; } }

		internal static int SceneIndex(string name)
		{
			for (int i = 0; i < scenes.Count; i++)
			{
				if (string.Equals(scenes[i].Key, name, StringComparison.OrdinalIgnoreCase)) return i;
			}
			return -1;
		}

		internal static string SceneNameAt(int index)
		{
			return index >= 0 && index < scenes.Count ? scenes[index].Key : index.ToString();
		}

		internal static Object LoadAsset(string path)
		{
			if (path == null) return null;
			Object asset;
			if (assets.TryGetValue(path, out asset) && asset) return asset;
			Func<Object> build;
			if (!prefabs.TryGetValue(path, out build)) return null;
			assetDepth++;
			try
			{
				asset = build();
			}
			finally
			{
				assetDepth--;
			}
			assets[path] = asset;
			return asset;
		}

		#endregion

		#region Scene loading

		internal static string pendingLoad;
		private static bool building;

		/// <summary>Loads the scene now: every object not kept by DontDestroyOnLoad is destroyed, then
		/// the scene is built and its new scripts get Awake and OnEnable. Unknown names load empty.</summary>
		public static void LoadScene(string name)
		{
			pendingLoad = null;
			ProcessDestroyQueue();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parentT, null) && !go.keep) DestroyGameObject(go);
			}
			Time.levelLoadTime = Time.gameTime;
			int index = SceneIndex(name);
			if (index < 0)
			{
				CurrentScene = name ?? "";
				Record("empty scene " + name);
				return;
			}
			CurrentScene = scenes[index].Key;
			building = true;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parentT, null)) Refresh(go);
			}
		}

		#endregion

		#region Scene objects

		/// <summary>Live scene GameObjects, in creation order.</summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();

		/// <summary>Scripts on scene objects, in the order they were added.</summary>
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		internal static readonly List<Object> destroyQueue = new List<Object>();

		/// <summary>While a copy is being made its scripts are not woken.</summary>
		private static int suspendDepth;

		/// <summary>Live scene objects (active or not).</summary>
		public static IEnumerable<GameObject> AllObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (!go.destroyed) list.Add(go);
			}
			return list;
		}

		/// <summary>Live components of that type on active scene objects.</summary>
		internal static IEnumerable<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c is T t && !c.destroyed) list.Add(t);
				}
			}
			return list;
		}

		/// <summary>Live objects of that type (GameObjects or components) on active scene objects.</summary>
		internal static IEnumerable<Object> FindLive(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
				}
			}
			return list;
		}

		#endregion

		#region Activation (Awake, OnEnable, OnDisable)

		/// <summary>Brings the scripts of this object and its children up to date with their
		/// activation: Awake once active, OnEnable when they start running, OnDisable when they stop.</summary>
		internal static void Refresh(GameObject root)
		{
			if (building || suspendDepth > 0 || ReferenceEquals(root, null) || !root.inScene || root.destroyed) return;
			foreach (GameObject go in root.transform.Subtree())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb) RefreshBehaviour(mb);
				}
			}
		}

		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (building || suspendDepth > 0 || mb.destroyed || mb.dying) return;
			GameObject go = mb.gameObject;
			if (ReferenceEquals(go, null) || !go.inScene || go.destroyed || go.dying) return;
			bool act = go.activeInHierarchy;
			if (act && !mb.awoken)
			{
				mb.awoken = true;
				Invoke(mb, "Awake", null, false);
				if (mb.destroyed || mb.dying) return;
				act = go.activeInHierarchy;
			}
			bool run = act && mb.enabledFlag && mb.awoken;
			if (run && !mb.running)
			{
				mb.running = true;
				Invoke(mb, "OnEnable", null, false);
			}
			else if (!run && mb.running)
			{
				mb.running = false;
				Invoke(mb, "OnDisable", null, false);
			}
			if (!act) StopCoroutines(mb);
		}

		#endregion

		#region Destroy

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed || obj.dying) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform) return;
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}

		private static void DestroyGameObject(GameObject root)
		{
			if (root.destroyed || root.dying) return;
			List<GameObject> tree = root.transform.Subtree();
			foreach (GameObject go in tree) go.dying = true;
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.running)
					{
						mb.running = false;
						Invoke(mb, "OnDisable", null, false);
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.awoken)
					{
						mb.awoken = false;
						Invoke(mb, "OnDestroy", null, false);
					}
				}
			}
			root.transform.SetParentRaw(null);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				if (go.inScene) objects.Remove(go);
			}
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(r => r.owner.destroyed);
		}

		private static void DestroyComponent(Component c)
		{
			c.dying = true;
			if (c is MonoBehaviour mb)
			{
				if (mb.running)
				{
					mb.running = false;
					Invoke(mb, "OnDisable", null, false);
				}
				if (mb.awoken)
				{
					mb.awoken = false;
					Invoke(mb, "OnDestroy", null, false);
				}
				behaviours.Remove(mb);
				StopCoroutines(mb);
			}
			if (!ReferenceEquals(c.gameObject, null)) c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		private static void ProcessDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		#endregion

		#region Instantiate

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (ReferenceEquals(source, null) && original is Component oc) source = oc.gameObject;
			if (ReferenceEquals(source, null))
			{
				Object plain = (Object)CloneShallow(original);
				plain.NewInstanceId();
				plain.name = original.name + "(Clone)";
				return plain;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			suspendDepth++;
			try
			{
				copy = CopyTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
				}
				copy.name = source.name + "(Clone)";
				if (place)
				{
					copy.transform.localPosition = position;
					copy.transform.localRotation = rotation;
				}
				else if (!ReferenceEquals(source.transform.parentT, null))
				{
					copy.transform.localPosition = source.transform.position;
					copy.transform.localRotation = source.transform.rotation;
				}
			}
			finally
			{
				suspendDepth--;
			}
			Refresh(copy);
			Object result;
			return map.TryGetValue(original, out result) ? result : copy;
		}

		private static object CloneShallow(object o)
		{
			MethodInfo m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			return m.Invoke(o, null);
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeFlag = source.activeFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (!ReferenceEquals(parent, null)) go.transform.SetParentRaw(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				map[c] = go.AddComponentQuiet(c.GetType());
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CopyTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Instance fields of a component class (public and private), from the class down to
		/// the engine's base classes, without events/delegates.</summary>
		private static FieldInfo[] CopiedFields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in CopiedFields(source.GetType()))
			{
				f.SetValue(copy, Remap(f.GetValue(source), map, true));
			}
			if (source is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
		}

		/// <summary>A field value for the copy: links into the copied hierarchy point into the copy;
		/// arrays and lists are new ones with their elements so remapped; anything else is shared.</summary>
		private static object Remap(object value, Dictionary<Object, Object> map, bool containers)
		{
			if (value == null) return null;
			if (value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (!containers) return value;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, false), i);
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(Remap(item, map, false));
				return copy;
			}
			return value;
		}

		#endregion

		#region Messages

		private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		/// <summary>The script's method of that name taking no argument [0] and taking one [1], public
		/// or private, most derived first; nulls when absent.</summary>
		private static MethodInfo[] FindMethods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				methodCache[type] = byName;
			}
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			found = new MethodInfo[2];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.IsAbstract) continue;
					int n = m.GetParameters().Length;
					if (n <= 1 && found[n] == null) found[n] = m;
				}
			}
			byName[name] = found;
			return found;
		}

		internal static bool HasMethod(MonoBehaviour mb, string name)
		{
			MethodInfo[] m = FindMethods(mb.GetType(), name);
			return m[0] != null || m[1] != null;
		}

		/// <summary>Calls the script's method of that name if it has one. An exception is reported on
		/// the error console and the loop goes on, as the engine does. A returned IEnumerator runs as
		/// a coroutine.</summary>
		internal static bool Invoke(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo[] methods = FindMethods(mb.GetType(), name);
			MethodInfo m = hasArg ? (methods[1] ?? methods[0]) : (methods[0] ?? methods[1]);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				ReportException(mb, name, e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				ReportException(mb, name, e);
			}
			return true;
		}

		/// <summary>The scripts' exceptions, as printed, since the last Reset.</summary>
		public static readonly List<string> Errors = new List<string>();

		internal static void ReportException(Object where, string what, Exception e)
		{
			string line = "[error] " + (ReferenceEquals(where, null) ? "" : where.GetType().Name + ".") + what + ": " + e;
			Errors.Add(line);
			Console.Error.WriteLine(line);
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
		{
			if (ReferenceEquals(go, null) || go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.destroyed) Invoke(mb, name, arg, hasArg);
			}
		}

		#endregion

		#region Coroutines

		internal sealed class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waitingFor;
			public Coroutine handle;
			public int startFrame;
		}

		private static readonly List<Routine> coroutines = new List<Routine>();

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			// A coroutine started during a frame resumes in the next one.
			Routine r = new Routine { owner = owner, handle = new Coroutine(), startFrame = inFrame ? Time.frames : -1 };
			if (routine == null)
			{
				r.handle.done = true;
				return r.handle;
			}
			r.stack.Push(routine);
			if (Step(r)) coroutines.Add(r);
			return r.handle;
		}

		private static void StopCoroutines(MonoBehaviour mb)
		{
			coroutines.RemoveAll(r =>
			{
				if (!ReferenceEquals(r.owner, mb)) return false;
				r.handle.done = true;
				return true;
			});
		}

		/// <summary>Runs the coroutine to its next yield; false once it has ended.</summary>
		private static bool Step(Routine r)
		{
			r.waitingFor = null;
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					ReportException(r.owner, "coroutine", e);
					r.stack.Clear();
					break;
				}
				if (!more)
				{
					r.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner)
				{
					r.stack.Push(inner);
					continue;
				}
				r.waitingFor = y;
				return true;
			}
			r.handle.done = true;
			return false;
		}

		private static bool Ready(Routine r)
		{
			if (r.waitingFor is WWW www) return www.isDone;
			if (r.waitingFor is Coroutine c) return c.done;
			return true;
		}

		private static void RunCoroutines()
		{
			foreach (Routine r in coroutines.ToArray())
			{
				if (!coroutines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
				{
					coroutines.Remove(r);
					r.handle.done = true;
					continue;
				}
				if (r.startFrame == Time.frames || !Ready(r)) continue;
				if (!Step(r)) coroutines.Remove(r);
			}
		}

		#endregion

		#region Player loop

		private static float fixedAccumulator;
		private static bool inFrame;

		/// <summary>Scripts that run now: awake, enabled, on an active scene object.</summary>
		private static bool Running(MonoBehaviour mb)
		{
			return mb.running && !mb.destroyed && !mb.dying;
		}

		private static void CallStart(MonoBehaviour mb)
		{
			mb.started = true;
			Invoke(mb, "Start", null, false);
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started && Running(mb)) CallStart(mb);
			}
		}

		/// <summary>Calls that message on every running script that has it (Start first if it has
		/// not run yet).</summary>
		private static void Dispatch(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!Running(mb) || !HasMethod(mb, message)) continue;
				if (!mb.started)
				{
					CallStart(mb);
					if (!Running(mb)) continue;
				}
				Invoke(mb, message, null, false);
			}
		}

		/// <summary>One frame of 1/30 s of real time: Start, FixedUpdate steps (each followed by a
		/// physics step), coroutines, Update, LateUpdate, OnGUI, the destroy queue, a requested
		/// scene load, and the PlayerPrefs file.</summary>
		public static void Frame()
		{
			inFrame = true;
			try
			{
				Time.realTime += Time.FrameRealTime;
				float delta = Time.deltaTime;
				Time.gameTime += delta;
				Input.BeginFrame();

				RunStarts();

				fixedAccumulator += delta;
				float step = Time.fixedDeltaTime;
				while (fixedAccumulator >= step - 1e-5f)
				{
					fixedAccumulator -= step;
					Time.inFixedStep = true;
					try
					{
						Dispatch("FixedUpdate");
						Physics.Step(step);
					}
					finally
					{
						Time.inFixedStep = false;
					}
				}
				if (fixedAccumulator < 0f) fixedAccumulator = 0f;

				RunCoroutines();
				RunStarts();
				Dispatch("Update");
				Dispatch("LateUpdate");
				Dispatch("OnGUI");
				clickPending = false;

				ProcessDestroyQueue();
				if (pendingLoad != null) LoadScene(pendingLoad);
				PlayerPrefs.Flush();
			}
			finally
			{
				Input.EndFrame();
				Time.frames++;
				inFrame = false;
			}
		}

		/// <summary>Plays that much real time: round(realSeconds * 30) frames.</summary>
		public static void Run(float realSeconds)
		{
			int frames = (int)Math.Round(realSeconds * 30.0);
			for (int i = 0; i < frames; i++) Frame();
		}

		#endregion

		#region Input

		internal static bool clickPending;
		internal static float clickX, clickY;

		/// <summary>Holds the screen (mouse button 0) at height y, in the middle of its width.</summary>
		public static void Touch(float y)
		{
			Input.mouseHeld = true;
			Input.mouse = new Vector3(ScreenWidth / 2f, y, 0f);
		}

		public static void Release()
		{
			Input.mouseHeld = false;
		}

		/// <summary>The key is down (GetKey and GetKeyDown) during the next frame only.</summary>
		public static void PressKey(KeyCode k)
		{
			Input.pendingKeys.Add(k);
		}

		/// <summary>A click at that GUI point (origin top-left) during the next frame's OnGUI.</summary>
		public static void Click(float x, float y)
		{
			clickPending = true;
			clickX = x;
			clickY = y;
		}

		#endregion

		/// <summary>For tests: every object goes (DontDestroyOnLoad ones too, now), and the saved
		/// settings in memory, pending loads, input, Requests, time and the host settings start over.</summary>
		public static void Reset()
		{
			destroyQueue.Clear();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parentT, null)) DestroyGameObject(go);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			assets.Clear();
			building = false;
			suspendDepth = 0;
			assetDepth = 0;
			pendingLoad = null;
			CurrentScene = "";
			fixedAccumulator = 0f;
			inFrame = false;
			PlayerPrefs.Clear();
			Input.Reset();
			clickPending = false;
			lock (Requests) Requests.Clear();
			Errors.Clear();
			Time.Reset();
			Online = true;
			ScreenWidth = 800;
			ScreenHeight = 480;
		}
	}
}
