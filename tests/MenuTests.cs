/*
 * Drives the Menu and PreMenu scenes through the same messages their buttons send, then checks the
 * results in PlayerPrefs, in MainScript's static fields and on the scene's widgets. Each test
 * starts from the base's reset engine, and MainScript's statics and PlayerPrefs keys are seeded
 * per test wherever the outcome depends on them. Only the saved-data test points PlayerPrefs at a
 * temporary file and plays a second launch over it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Menu scene's settings, navigation and ghost mode entry, and the start screen on
/// saved data.</summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Unlike Send, this does not assert that the object exists before reading its component.
	/// </summary>
	static UIRadioBtn Radio(string name)
	{
		return GameObject.Find(name).GetComponent<UIRadioBtn>();
	}

	/// <summary>
	/// Radio presses and the slider change nothing in PlayerPrefs until SavePrefs runs. After it,
	/// DiscardPrefsChange must bring the widgets back to the saved 0.25 and Hard, not the unsaved
	/// 0.9 and Easy.
	/// </summary>
	[Fact]
	public void SettingsAreSavedOrDiscardedAndTheNameKept()
	{
		PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 1);
		Load("Menu");
		GameObject.Find("MusicSlider").GetComponent<UISlider>().Value = 0.25f;
		Radio("Opponents1").SendMessage("OnPress");
		Radio("Hard").SendMessage("OnPress");
		Radio("Camera2").SendMessage("OnPress");
		Send("MenuInicial", "SavePrefs");
		Assert.Equal(1, PlayerPrefs.GetInt("oponentes"));
		Assert.Equal(2, PlayerPrefs.GetInt("dificuldade"));
		Assert.Equal(2, PlayerPrefs.GetInt("camera"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("volumemusic"));

		GameObject.Find("MusicSlider").GetComponent<UISlider>().Value = 0.9f;
		Radio("Easy").SendMessage("OnPress");
		Send("MenuInicial", "DiscardPrefsChange");
		Assert.Equal(0.25f, GameObject.Find("MusicSlider").GetComponent<UISlider>().Value);
		Assert.True(Radio("Hard").Value);
		Assert.False(Radio("Easy").Value);

		// Escape from the profile panel must do two things: return to MENU and store the typed
		// name, which also appears on the race name label.
		Send("BtnProfile", "OnPress");
		GameObject.Find("PlayerNameInput").GetComponent<UITextField>().Text = "ANA";
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal("MENU", Panel("PanelManager"));
		Assert.Equal("ANA", PlayerPrefs.GetString("playerName"));
		Assert.Equal("ANA", GameObject.Find("PlayerNameRace").GetComponent<SpriteText>().Text);

		// Control flips MainScript.controle, so the check compares against the value read just
		// before, not against a fixed one.
		bool control = MainScript.controle;
		Send("MenuInicial", "Control");
		Assert.Equal(!control, MainScript.controle);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Seeded prefs are copied into MainScript before the scene loads. Reset must then zero places,
	/// equipment and best times and restore Medium difficulty with 3 opponents. Coins (5000) and
	/// the two unlock keys must keep their seeded values.
	/// </summary>
	[Fact]
	public void ResetWipesProgressAndSettingsButKeepsCoinsAndBoughtUnlocks()
	{
		PlayerPrefs.SetInt("grana", 5000);
		PlayerPrefs.SetInt("dificuldade", 2);
		PlayerPrefs.SetInt("UnlockAdvancedLevel", 1);
		PlayerPrefs.SetInt("editorExtraSet1", 1);
		PlayerPrefsX.SetIntArray("Colocacoes", Enumerable.Repeat(1, 30).ToArray());
		PlayerPrefsX.SetFloatArray("MelhoresTempos", Enumerable.Repeat(31.5f, 30).ToArray());
		PlayerPrefsX.SetIntArray("Equipamentos", new[] { 3 });
		MainScript.LoadAllPlayerPrefsVariables();
		Load("Menu");
		Send("MenuInicial", "Reset");
		// A second frame, after Send's own, runs before the radio state is read.
		EngineHost.Frame();
		Assert.True(Radio("Medium").Value);
		Assert.Equal(new[] { 0, 0, 1, 3 }, new[] { MainScript.Colocacoes[0], MainScript.Equipamentos[0], MainScript.dificuldade, MainScript.oponentes });
		Assert.Equal(0f, PlayerPrefsX.GetFloatArray("MelhoresTempos")[0]);
		Assert.Equal(5000u, MainScript.getGrana());
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("UnlockAdvancedLevel"), PlayerPrefs.GetInt("editorExtraSet1") });
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// With no places won and the advanced level locked, Advanced must stay in Menu and show a
	/// purchase-related panel; either of the two named panels is accepted.
	/// </summary>
	[Fact]
	public void NavigationLeavesThroughLoadingAndALockedLeagueStartsItsPurchase()
	{
		MainScript.Colocacoes = new int[30];
		MainScript.UnlockedAdvancedLevel = 0;
		PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 1);
		Load("Menu");
		Send("MenuInicial", "Advanced");
		Assert.Equal("Menu", EngineHost.CurrentScene);
		Assert.Contains(Panel("PanelManager"), new[] { "BUYING NOTIFICATION", "EARNED COINS" });

		// The quick race passes through the Loading scene, with LoadingManager.nextLevel holding
		// Pista00 until the track itself loads.
		Send("MenuInicial", "QuickRace");
		Assert.Equal("Loading", EngineHost.CurrentScene);
		Assert.Equal("Pista00", LoadingManager.nextLevel);
		EngineHost.Run(0.2f);
		Assert.Equal("Pista00", EngineHost.CurrentScene);

		Load("Menu");
		Send("MenuInicial", "Novice");
		EngineHost.Run(0.2f);
		Assert.Equal("TrackselectionNovice", EngineHost.CurrentScene);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GhostModeWarnsTheFirstTimeThenOpensTheChampionship()
	{
		// The first press only shows the warning and clears the first-time flag in PlayerPrefs.
		// The second press finds the flag cleared, enables ghost mode and opens the championship
		// panel.
		MainScript.IsFirstTimeOnGhostMode = 1;
		PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 1);
		Load("Menu");
		Send("MenuInicial", "GhostMode");
		Assert.True(GameObject.Find("GhostModeWarning") != null);
		Assert.Equal(0, PlayerPrefs.GetInt("IsFirstTimeOnGhostMode"));
		Assert.False(MainScript.GhostModeEnabled);

		Send("MenuInicial", "GhostMode");
		Assert.True(GameObject.Find("GhostModeWarning") == null);
		Assert.True(MainScript.GhostModeEnabled);
		Assert.Equal("CHAMPIONSHIP", Panel("PanelManager"));
	}

	[Fact]
	public void SecondStartOnSavedDataSkipsNovidadesAndKeepsTheSettings()
	{
		// The temporary file is deleted at once so its path names no file, giving a first launch
		// with no saved data; the finally block clears the variable and deletes what was written
		// there.
		string file = Path.GetTempFileName();
		File.Delete(file);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
		try
		{
			EngineHost.Online = false;
			Load("PreMenu");
			Assert.Equal("NOVIDADES", Panel("PanelManager"));
			Load("Menu");
			Radio("Hard").SendMessage("OnPress");
			GameObject.Find("PlayerNameInput").GetComponent<UITextField>().Text = "ANA";
			Send("MenuInicial", "SetPlayerName");

			// A new run: a fresh engine and fresh saved-data flags, the same file
			EngineHost.Reset();
			// Clears the private PlayerPrefsLoaded flag through reflection, so the second launch
			// does not start marked as already loaded.
			typeof(MainScript).GetField("PlayerPrefsLoaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
			// Name and difficulty are set away from the saved ANA and Hard, so the final checks
			// can pass only if those values are read back from the file.
			MainScript.PlayerName = "PLAYER";
			MainScript.dificuldade = 0;
			EngineHost.Online = false;
			Load("PreMenu");
			// On the second launch PreMenu must move on to Menu within half a second by itself,
			// without stopping on NOVIDADES.
			EngineHost.Run(0.5f);
			Assert.Equal("Menu", EngineHost.CurrentScene);
			Assert.Equal("ANA", GameObject.Find("PlayerName").GetComponent<SpriteText>().Text);
			Assert.True(Radio("Hard").Value);
		}
		finally
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
			File.Delete(file);
		}
	}
}
