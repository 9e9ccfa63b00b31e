// Stand-in for Unity's PlayerPrefs (engine stand-in): saved settings kept in memory and, when the
// environment setting PLAYERPREFS_FILE names a file, loaded from it at first use and written back
// at the end of every frame in which something changed and by Save (when the player quits).
// File: one "type<TAB>key<TAB>value" line per key (type I, F or S), with \\, \t, \n and \r escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		private static bool loaded;
		private static bool dirty;

		#region Get / Set

		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetFloat(string key, float value) { Put(key, value); }
		public static void SetString(string key, string value) { Put(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue)
		{
			object v = Get(key);
			return v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v = Get(key);
			return v is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v = Get(key);
			return v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key)
		{
			EnsureLoaded();
			return key != null && values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			EnsureLoaded();
			if (key != null && values.Remove(key)) dirty = true;
		}

		/// <summary>Every key goes, in memory and (at the end of the frame) in the file.</summary>
		public static void DeleteAll()
		{
			EnsureLoaded();
			values.Clear();
			dirty = true;
		}

		/// <summary>Stand-in only: every key with its value, for the host's prefs command.</summary>
		public static SortedDictionary<string, object> All()
		{
			EnsureLoaded();
			return new SortedDictionary<string, object>(values, StringComparer.Ordinal);
		}

		private static object Get(string key)
		{
			EnsureLoaded();
			object v;
			return key != null && values.TryGetValue(key, out v) ? v : null;
		}

		private static void Put(string key, object value)
		{
			if (key == null) return;
			EnsureLoaded();
			values[key] = value;
			dirty = true;
		}

		#endregion

		#region File

		private static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(path) ? null : path;
			}
		}

		private static void EnsureLoaded()
		{
			if (loaded) return;
			loaded = true;
			string path = FilePath;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				switch (parts[0])
				{
					case "I":
						int i;
						if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
						break;
					case "F":
						float f;
						if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
						break;
					case "S":
						values[key] = text;
						break;
				}
			}
		}

		/// <summary>Writes the file now if something changed, as the player does when it quits.</summary>
		public static void Save() { Flush(); }

		/// <summary>End of frame: writes the file when something changed.</summary>
		internal static void Flush()
		{
			if (!dirty) return;
			dirty = false;
			string path = FilePath;
			if (path == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type, text;
				if (kv.Value is int i) { type = "I"; text = i.ToString(CultureInfo.InvariantCulture); }
				else if (kv.Value is float f) { type = "F"; text = f.ToString("R", CultureInfo.InvariantCulture); }
				else { type = "S"; text = (string)kv.Value; }
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, path, true);
		}

		private static string Escape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\t': sb.Append("\\t"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 >= s.Length)
				{
					sb.Append(c);
					continue;
				}
				char n = s[++i];
				sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return sb.ToString();
		}

		/// <summary>For EngineHost.Reset: forget the values in memory (the file is read again at next use).</summary>
		internal static void Clear()
		{
			values.Clear();
			loaded = false;
			dirty = false;
		}

		#endregion
	}
}
