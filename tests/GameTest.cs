using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: the player as the example starts it (server stand-in in-process, device
/// plug-ins, the example's scenes and prefabs, timeScale 6), each test from a clean engine.
/// </summary>
public abstract class GameTest
{
	static readonly string server;

	static GameTest()
	{
		server = GameServerHost.Start();
		WWW.ServerOverride = server;
		DevicePlugins.Register();
		Scenes.RegisterAll();
	}

	protected GameTest()
	{
		EngineHost.Reset();
		Time.timeScale = 6;
		// As a new start: the menu turns ghost mode off before any race can turn it on
		MainScript.GhostModeDisable();
	}

	/// <summary>Loads the scene as the first one and plays one frame.</summary>
	protected static void Load(string scene)
	{
		EngineHost.LoadScene(scene);
		EngineHost.Frame();
	}

	/// <summary>Plays frames until the condition holds, giving the server stand-in real time to answer.</summary>
	protected static bool RunUntil(Func<bool> done, float maxSeconds = 20)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done())
		{
			if (watch.Elapsed.TotalSeconds > maxSeconds) return false;
			EngineHost.Frame();
			Thread.Sleep(1);
		}
		return true;
	}

	protected static void Send(string objectName, string method, object arg = null)
	{
		GameObject go = GameObject.Find(objectName);
		Assert.True(go != null, "no object " + objectName);
		if (arg == null) go.SendMessage(method);
		else go.SendMessage(method, arg);
		EngineHost.Frame();
	}

	protected static string Panel(string managerObject)
	{
		return GameObject.Find(managerObject).GetComponent<UIPanelManager>().CurrentPanel.name;
	}
}
