using UnityEngine;

/// <summary>
/// The player's scene list and resources: every scene builder and prefab, registered with the
/// engine host in build order (a scene's index is its place here).
/// </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		EngineHost.RegisterScene("PreMenu", MenuScenes.BuildPreMenu);
		EngineHost.RegisterScene("Loading", MenuScenes.BuildLoading);
		EngineHost.RegisterScene("Menu", MenuScenes.BuildMenu);
		EngineHost.RegisterPrefab("GalbeLorBanners/FeaturedBanner", MenuScenes.BuildFeaturedBanner);
		Prefabs.Register();
		RaceScenes.Register();
		EditorScenes.Register();
		RecordsScenes.Register();
	}
}
