/*
 * Checks MainScript's static rules with no scene loaded. It covers loading an older, shorter save,
 * coin arithmetic, coin rewards, the AI's acceleration, and the track index and next-track
 * lookups.
 */
using UnityEngine;
using Xunit;

/// <summary>Saved data and the rules of MainScript.</summary>
public class SavedDataTests : GameTest
{
	/// <summary>
	/// Coins go 1234 + 100 - 34 = 1300, are stored as an int and then zeroed in memory, so the 1300
	/// after loading comes from PlayerPrefs. The 10-entry Carenagem and 2-entry Equipamentos saves
	/// must grow to 30 and 50 in memory and in PlayerPrefs, keeping their set entries.
	/// </summary>
	[Fact]
	public void OlderShorterSaveIsGrownAndCoinsSurviveASaveAndLoad()
	{
		bool[] old = new bool[10];
		old[3] = true;
		PlayerPrefsX.SetBoolArray("Carenagem", old);
		PlayerPrefsX.SetIntArray("Equipamentos", new int[] { 4, 2 });
		MainScript.setGrana(1234);
		MainScript.addToGrana(100);
		MainScript.subFromGrana(34);
		PlayerPrefs.SetInt("grana", (int)MainScript.getGrana());
		MainScript.setGrana(0);

		MainScript.LoadAllPlayerPrefsVariables();

		Assert.Equal(1300u, MainScript.getGrana());
		Assert.StartsWith("coins:1300,", MainScript.GetPlayerStateAsJSON());
		Assert.Equal(30, MainScript.Carenagem.Length);
		Assert.True(MainScript.Carenagem[3]);
		Assert.Equal(30, PlayerPrefsX.GetBoolArray("Carenagem").Length);
		Assert.Equal(50, PlayerPrefsX.GetIntArray("Equipamentos").Length);
		Assert.Equal(2, MainScript.Equipamentos[1]);
		Assert.True(MainScript.IsPlayerPrefsLoaded());
	}

	/// <summary>
	/// A fifth place, or difficulty 3, earns nothing.
	/// </summary>
	[Fact]
	public void CoinsEarnedByPlaceAndDifficulty()
	{
		Assert.Equal(300, MainScript.CoinsEarned(1, 0));
		Assert.Equal(250, MainScript.CoinsEarned(2, 1));
		Assert.Equal(150, MainScript.CoinsEarned(4, 2));
		Assert.Equal(0, MainScript.CoinsEarned(5, 1));
		Assert.Equal(0, MainScript.CoinsEarned(1, 3));
	}

	/// <summary>
	/// At difficulty 0, five first places give 580, and seven, which unlock the advanced level,
	/// give 680. All thirty give 800, and difficulty 1 or a custom track gives 1000 whatever the
	/// places.
	/// </summary>
	[Fact]
	public void RivalsAccelerationGrowsWithLeadingWinsAndUnlockedLevels()
	{
		MainScript.isCustomTrack = false;
		MainScript.Colocacoes = new int[30];
		MainScript.dificuldade = 0;
		for (int i = 0; i < 4; i++) MainScript.Colocacoes[i] = 1;
		MainScript.Colocacoes[7] = 1;
		Assert.Equal(580, MainScript.CalculaAceleracaoIA());
		MainScript.Colocacoes[4] = MainScript.Colocacoes[5] = 1;
		Assert.True(MainScript.IsAdvancedLevelUnLocked());
		Assert.Equal(500 + 6 * 30, MainScript.CalculaAceleracaoIA());
		for (int i = 0; i < 30; i++) MainScript.Colocacoes[i] = 1;
		Assert.Equal(800, MainScript.CalculaAceleracaoIA());
		MainScript.dificuldade = 1;
		Assert.Equal(1000, MainScript.CalculaAceleracaoIA());
		MainScript.dificuldade = 0;
		MainScript.isCustomTrack = true;
		Assert.Equal(1000, MainScript.CalculaAceleracaoIA());
		MainScript.isCustomTrack = false;
		MainScript.Colocacoes = new int[30];
	}

	/// <summary>
	/// Track names map to their number, with -1 for the custom track. The next track after Pista13
	/// is FinalDeJogo, and the custom track leads back to Menu.
	/// </summary>
	[Fact]
	public void TrackIndexAndNextTrack()
	{
		Assert.Equal(7, MainScript.getIndex("Pista07"));
		Assert.Equal(-1, MainScript.getIndex("PistaPlayer"));
		Assert.Equal("Pista03", MainScript.getNext("Pista02"));
		Assert.Equal("FinalDeJogo", MainScript.getNext("Pista13"));
		Assert.Equal("Menu", MainScript.getNext("PistaPlayer"));
	}
}
