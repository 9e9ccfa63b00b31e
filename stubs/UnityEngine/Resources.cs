// Stand-in for Unity's Resources (engine stand-in): the assets the host registered with
// EngineHost.RegisterPrefab.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The registered asset of that name, or null.</summary>
		public static Object Load(string path)
		{
			return EngineHost.LoadAsset(path);
		}

		/// <summary>The registered asset of that name when it is of that type, else null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = EngineHost.LoadAsset(path);
			if (asset == null || systemTypeInstance == null) return asset;
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}
}
