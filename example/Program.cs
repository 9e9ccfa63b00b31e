using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// The Unity player's part: starts the server stand-in, registers the scenes, loads PreMenu and
/// plays it while it reads typed commands, one a line (see Help).
/// </summary>
public static class Program
{
	const string Help = "commands: load SCENE | run SECONDS | send OBJECT METHOD [ARG] | type OBJECT TEXT | "
		+ "touch Y | release | key NAME | click X Y | net on|off | add OBJECT COMPONENT | "
		+ "set OBJECT COMPONENT FIELD VALUE | show [OBJECT] | prefs | quit  (quote names with spaces)";

	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	// How many of EngineHost.Requests the last show printed.
	static int requestsShown;

	// The purchase check stays in force for typed commands: the billing plug-in's answers
	// (BillingFacadeObject) and the stores' grant methods are not sent, and set does not reach the
	// classes that hold what was bought.
	static readonly string[] GrantMethods = { "ProcessItemBought", "ProcessRefund", "TakeItemsBack" };
	static readonly Type[] PurchaseHolders = { typeof(MainScript), typeof(MenuStore), typeof(EditorStore), typeof(BillingFacadeObject) };

	public static void Main(string[] args)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
			WWW.ServerOverride = GameServerHost.Start();
		DevicePlugins.Register();
		Scenes.RegisterAll();
		Time.timeScale = 6;
		EngineHost.Echo = true;
		EngineHost.LoadScene("PreMenu");
		Console.WriteLine("scene " + EngineHost.CurrentScene + "; " + Help);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Execute(line))
				break;
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Runs one command line and prints its answer; false once the command is quit.
	/// </summary>
	public static bool Execute(string line)
	{
		List<string> words = Words(line);
		if (words.Count == 0)
			return true;
		string command = words[0].ToLowerInvariant();
		words.RemoveAt(0);
		if (command == "quit" || command == "exit")
			return false;
		try
		{
			Console.WriteLine(Run(command, words));
		}
		catch (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
		}
		return true;
	}

	static string Run(string command, List<string> words)
	{
		GameObject target;
		switch (command)
		{
			case "load":
				if (words.Count < 1) return "usage: load SCENE";
				Application.LoadLevel(Rest(words, 0));
				EngineHost.Frame();
				return "scene " + EngineHost.CurrentScene;

			case "run":
				if (words.Count < 1) return "usage: run SECONDS";
				float seconds = float.Parse(words[0], Inv);
				Play(seconds);
				return "ran " + seconds.ToString(Inv) + " s; scene " + EngineHost.CurrentScene;

			case "send":
				int next = ObjectArg(words, 1, out target);
				if (target == null) return NoObject(words);
				if (next >= words.Count) return "usage: send OBJECT METHOD [ARG]";
				return Send(target, words[next], next + 1 < words.Count ? Rest(words, next + 1) : null);

			case "type":
				next = ObjectArg(words, 0, out target);
				if (target == null) return NoObject(words);
				UITextField field = target.GetComponent<UITextField>();
				if (field == null) return target.name + " has no UITextField";
				field.Text = Rest(words, next);
				return target.name + " text \"" + field.Text + "\"";

			case "touch":
				if (words.Count < 1) return "usage: touch Y";
				EngineHost.Touch(float.Parse(words[0], Inv));
				return "touching at y " + words[0];

			case "release":
				EngineHost.Release();
				return "released";

			case "key":
				if (words.Count < 1) return "usage: key NAME";
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[0], true);
				EngineHost.PressKey(key);
				EngineHost.Frame();
				return "pressed " + key + " (one frame); scene " + EngineHost.CurrentScene;

			case "click":
				if (words.Count < 2) return "usage: click X Y";
				EngineHost.Click(float.Parse(words[0], Inv), float.Parse(words[1], Inv));
				EngineHost.Frame();
				return "clicked " + words[0] + " " + words[1] + " (one frame); scene " + EngineHost.CurrentScene;

			case "net":
				if (words.Count < 1 || (words[0] != "on" && words[0] != "off")) return "usage: net on|off";
				EngineHost.Online = words[0] == "on";
				return "internet " + (EngineHost.Online ? "on" : "off");

			case "add":
				return Add(words);

			case "set":
				return Set(words);

			case "show":
				if (words.Count == 0)
					return Show();
				ObjectArg(words, 0, out target);
				return target == null ? NoObject(words) : ShowObject(target);

			case "prefs":
				return Prefs();

			case "help":
				return Help;

			default:
				return "unknown command " + command + "; " + Help;
		}
	}

	#region Commands

	/// <summary>
	/// Plays that much real time: 30 frames a second, paced by the wall clock as on a device, so
	/// replies from the server arrive after as many frames as they would there.
	/// </summary>
	static void Play(float seconds)
	{
		int frames = (int)Math.Round(seconds * 30.0);
		Stopwatch clock = Stopwatch.StartNew();
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			int ahead = (int)((i + 1) * 1000L / 30 - clock.ElapsedMilliseconds);
			if (ahead > 0)
				Thread.Sleep(ahead);
		}
	}

	/// <summary>
	/// SendMessage(method[, arg]); the arg goes as the number or bool the receiving method takes,
	/// else as text.
	/// </summary>
	static string Send(GameObject target, string method, string arg)
	{
		MethodInfo receiver = Components(target)
			.Select(c => FindMethod(c.GetType(), method, arg == null ? -1 : 1) ?? FindMethod(c.GetType(), method, -1))
			.FirstOrDefault(m => m != null);
		if (receiver == null)
			return "no " + method + " on " + target.name;
		if (GrantMethods.Contains(method) || Components(target).Any(c => c is BillingFacadeObject && FindMethod(c.GetType(), method, -1) != null))
			return "refused: " + method + " answers or grants a purchase (the purchase check)";
		if (!target.activeInHierarchy)
			return target.name + " is inactive: nothing sent";
		if (arg == null)
			target.SendMessage(method);
		else
		{
			ParameterInfo[] parameters = receiver.GetParameters();
			target.SendMessage(method, parameters.Length == 1 ? Convert(parameters[0].ParameterType, arg) : arg);
		}
		return "sent " + method + " to " + target.name;
	}

	static string Add(List<string> words)
	{
		GameObject target;
		int next = ObjectArg(words, 1, out target);
		string name = target != null ? target.name : words.Count > 0 ? words[0] : null;
		if (name == null || next >= words.Count) return "usage: add OBJECT COMPONENT";
		if (target == null)
			target = new GameObject(name);
		Type type = FindType(words[next]);
		if (type == null || !typeof(Component).IsAssignableFrom(type))
			return "no component class " + words[next];
		target.AddComponent(type);
		return "added " + type.Name + " to " + target.name;
	}

	static string Set(List<string> words)
	{
		GameObject target;
		int next = ObjectArg(words, 3, out target);
		if (target == null) return NoObject(words);
		if (next + 2 >= words.Count) return "usage: set OBJECT COMPONENT FIELD VALUE";
		Component component = FindComponent(target, words[next]);
		if (component == null) return target.name + " has no " + words[next];
		if (PurchaseHolders.Any(t => t.IsInstanceOfType(component))) return "refused: " + component.GetType().Name + " holds purchases";
		string member = words[next + 1];
		string text = Rest(words, next + 2);
		// Instance fields only, as an inspector sets them.
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		for (Type t = component.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(member, all | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(component, Convert(f.FieldType, text));
				return component.GetType().Name + "." + member + " = " + Format(f.GetValue(component));
			}
			PropertyInfo p = t.GetProperty(member, all | BindingFlags.DeclaredOnly);
			if (p != null && p.CanWrite)
			{
				p.SetValue(component, Convert(p.PropertyType, text));
				return component.GetType().Name + "." + member + " = " + (p.CanRead ? Format(p.GetValue(component)) : text);
			}
		}
		return component.GetType().Name + " has no field " + member;
	}

	/// <summary>
	/// Scene, each manager's current panel, the SpriteTexts on show, sliders, radio buttons, coins,
	/// what the host was asked to do since the last show, and the OnGUI buttons of the last frame.
	/// </summary>
	static string Show()
	{
		List<string> lines = new List<string> { "scene " + EngineHost.CurrentScene };
		List<GameObject> objects = EngineHost.AllObjects().ToList();
		foreach (UIPanelManager manager in Live<UIPanelManager>(objects))
			lines.Add("panel " + manager.name + ": " + (manager.CurrentPanel != null ? manager.CurrentPanel.name : "-"));
		foreach (UIPanel panel in Live<UIPanel>(objects))
		{
			Transform parent = panel.transform.parent;
			if ((parent == null || parent.GetComponent<UIPanelManager>() == null) && panel.gameObject.activeInHierarchy)
				lines.Add("panel " + panel.name + ": shown");
		}
		foreach (SpriteText label in Live<SpriteText>(objects))
		{
			if (label.gameObject.active && OnShow(label.transform))
				lines.Add("text " + label.name + ": " + OneLine(label.Text));
		}
		foreach (UISlider slider in Live<UISlider>(objects))
			lines.Add("slider " + slider.name + ": " + slider.Value.ToString("0.###", Inv));
		foreach (UIRadioBtn radio in Live<UIRadioBtn>(objects))
		{
			Transform group = radio.transform.parent;
			lines.Add("radio " + (group != null ? group.name + "/" : "") + radio.name + ": " + (radio.Value ? "on" : "off"));
		}
		lines.Add("coins " + MainScript.getGrana());
		lock (EngineHost.Requests)
		{
			if (requestsShown > EngineHost.Requests.Count)
				requestsShown = 0;
			foreach (string request in EngineHost.Requests.Skip(requestsShown))
				lines.Add("host " + request);
			requestsShown = EngineHost.Requests.Count;
		}
		if (GUI.LastButtons.Count > 0)
			lines.Add("gui buttons: " + string.Join(", ", GUI.LastButtons));
		return string.Join(Environment.NewLine, lines);
	}

	/// <summary>
	/// The object's state and the public fields (and properties of the game's and plug-ins'
	/// classes) of each of its components.
	/// </summary>
	static string ShowObject(GameObject target)
	{
		List<string> lines = new List<string>
		{
			target.name + (target.active ? "" : " (inactive)") + " at " + target.transform.position
				+ " turned " + target.transform.eulerAngles
				+ (target.transform.parent != null ? " under " + target.transform.parent.name : "")
		};
		Transform[] children = Enumerable.Range(0, target.transform.GetChildCount()).Select(target.transform.GetChild).ToArray();
		if (children.Length > 0)
			lines.Add("  children: " + string.Join(", ", children.Select(c => c.name)));
		Assembly engine = typeof(GameObject).Assembly;
		foreach (Component component in Components(target))
		{
			lines.Add("  " + component.GetType().Name);
			foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				lines.Add("    " + f.Name + " = " + Format(f.GetValue(component)));
			foreach (PropertyInfo p in component.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (p.DeclaringType.Assembly == engine || !p.CanRead || p.GetIndexParameters().Length > 0)
					continue;
				object value;
				try { value = p.GetValue(component); }
				catch (Exception e) { value = "(" + (e.InnerException ?? e).GetType().Name + ")"; }
				lines.Add("    " + p.Name + " = " + Format(value));
			}
		}
		return string.Join(Environment.NewLine, lines);
	}

	/// <summary>
	/// Every saved key with its value.
	/// </summary>
	static string Prefs()
	{
		return string.Join(Environment.NewLine, PlayerPrefs.All().Select(p => p.Key + " = " + Format(p.Value)));
	}

	#endregion

	#region Helpers

	/// <summary>
	/// Words of the line; double quotes keep spaces inside one word.
	/// </summary>
	static List<string> Words(string line)
	{
		List<string> words = new List<string>();
		int i = 0;
		while (i < line.Length)
		{
			while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
			if (i >= line.Length) break;
			if (line[i] == '"')
			{
				int end = line.IndexOf('"', i + 1);
				if (end < 0) end = line.Length;
				words.Add(line.Substring(i + 1, end - i - 1));
				i = end + 1;
			}
			else
			{
				int start = i;
				while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
				words.Add(line.Substring(start, i - start));
			}
		}
		return words;
	}

	static string Rest(List<string> words, int from)
	{
		return string.Join(" ", words.Skip(from));
	}

	/// <summary>
	/// The object named by the first words: the longest run of words that names one, leaving at
	/// least minAfter words; returns the index of the word after the name.
	/// </summary>
	static int ObjectArg(List<string> words, int minAfter, out GameObject found)
	{
		for (int n = words.Count - minAfter; n >= 1; n--)
		{
			found = FindObject(Rest(words.Take(n).ToList(), 0));
			if (found != null)
				return n;
		}
		found = null;
		return 1;
	}

	static string NoObject(List<string> words)
	{
		return words.Count == 0 ? "which object?" : "no object " + words[0];
	}

	/// <summary>
	/// A live scene object by exact name, an active one first.
	/// </summary>
	static GameObject FindObject(string name)
	{
		List<GameObject> named = EngineHost.AllObjects().Where(o => o != null && o.name == name).ToList();
		return named.FirstOrDefault(o => o.active) ?? named.FirstOrDefault();
	}

	static IEnumerable<Component> Components(GameObject o)
	{
		return o.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == o);
	}

	static IEnumerable<T> Live<T>(List<GameObject> objects) where T : Component
	{
		return objects.SelectMany(o => Components(o).OfType<T>());
	}

	static Component FindComponent(GameObject o, string typeName)
	{
		return Components(o).FirstOrDefault(c =>
		{
			for (Type t = c.GetType(); t != null; t = t.BaseType)
				if (string.Equals(t.Name, typeName, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		});
	}

	/// <summary>
	/// A method of that name (public or not, own or inherited) with that many parameters (-1: any).
	/// </summary>
	static MethodInfo FindMethod(Type type, string name, int parameters)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == name && (parameters < 0 || x.GetParameters().Length == parameters));
			if (m != null)
				return m;
		}
		return null;
	}

	/// <summary>
	/// A class by name: the game's (Assembly-CSharp), the plug-ins' or the engine's.
	/// </summary>
	static Type FindType(string name)
	{
		return typeof(MainScript).Assembly.GetType(name, false, true)
			?? typeof(SpriteText).Assembly.GetType(name, false, true)
			?? typeof(GameObject).Assembly.GetType("UnityEngine." + name, false, true);
	}

	/// <summary>
	/// Typed text as the given type: number, bool, enum name, text, or the name of an object (its
	/// GameObject or its component of that type); "null" for none.
	/// </summary>
	static object Convert(Type type, string text)
	{
		if (type == typeof(string))
			return text;
		if (text == "null" && !type.IsValueType)
			return null;
		if (type == typeof(bool))
			return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text == "on";
		if (type.IsEnum)
			return Enum.Parse(type, text, true);
		if (type.IsPrimitive || type == typeof(decimal))
			return System.Convert.ChangeType(double.Parse(text, Inv), type, Inv);
		if (type == typeof(Vector3))
		{
			// "x,y,z", or as show prints it: "(x, y, z)".
			float[] v = text.Trim('(', ')').Split(',').Select(n => float.Parse(n, Inv)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
		{
			GameObject o = FindObject(text);
			if (o == null)
				throw new ArgumentException("no object " + text);
			if (type == typeof(GameObject))
				return o;
			Component c = Components(o).FirstOrDefault(type.IsInstanceOfType);
			if (c == null)
				throw new ArgumentException(text + " has no " + type.Name);
			return c;
		}
		if (type == typeof(Record))
		{
			// A leaderboard row as the server sends it: "field=value;field=value..." (Record.PopulateObject).
			Record record = new Record();
			foreach (string pair in text.Split(';'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
					record.PopulateObject(pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim());
			}
			return record;
		}
		throw new ArgumentException("cannot set a " + type.Name + " from text");
	}

	static string Format(object value)
	{
		if (value is UnityEngine.Object uo)
			return uo ? uo.name + " (" + uo.GetType().Name + ")" : "null";
		if (value == null)
			return "null";
		if (value is string s)
			return "\"" + OneLine(s) + "\"";
		if (value is float f)
			return f.ToString("0.###", Inv);
		if (value is IEnumerable list)
		{
			List<string> items = list.Cast<object>().Select(Format).ToList();
			return "[" + string.Join(", ", items.Take(30)) + (items.Count > 30 ? ", ... (" + items.Count + ")" : "") + "]";
		}
		return System.Convert.ToString(value, Inv);
	}

	static string OneLine(string text)
	{
		return text == null ? "" : text.Replace("\r", "").Replace("\n", " / ");
	}

	/// <summary>
	/// Whether a label under t is on show: every panel above it is its manager's current one (a
	/// panel outside any manager counts while its object is active).
	/// </summary>
	static bool OnShow(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel == null)
				continue;
			bool managed = t.parent != null && t.parent.GetComponent<UIPanelManager>() != null;
			if (managed ? !panel.IsShown : !panel.gameObject.active)
				return false;
		}
		return true;
	}

	#endregion
}
