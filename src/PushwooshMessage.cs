/*
 * Survives scene loads and, on a push message, moves any non-"Pista" scene to the contest
 * selection scene once preferences are loaded.
 */
using UnityEngine;

public class PushwooshMessage : MonoBehaviour {


	void Awake () {
		DontDestroyOnLoad (this);
	}
	
	public void MessagePushNotification(string json)
	{
		if (!Application.loadedLevelName.StartsWith ("Pista") && MainScript.IsPlayerPrefsLoaded()) {
			ContestPistasPlayers.isShowWinner = false;
			LoadingManager.nextLevel = "SelectionContestPistasPlayers";
			Application.LoadLevel(MainScript.loading);
		}
	}
}
