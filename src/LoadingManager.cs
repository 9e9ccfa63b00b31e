using UnityEngine;

/// <summary>
/// Script of the "Loading" scene: every scene change goes through it, and it loads nextLevel. In
/// ghost mode a race track waits for its ghost from the server first.
/// </summary>
public class LoadingManager : MonoBehaviour
{
	/// <summary>
	/// Scene to load next; set before loading the "Loading" scene.
	/// </summary>
	public static string nextLevel;

	/// <summary>
	/// Which of PreMenu's two screens shows; PreMenu flips it when leaving.
	/// </summary>
	public static bool toShow;

	private GhostModeFromServer ghostMode;

	void Start()
	{
		if (MainScript.GhostModeEnabled && GhostModeFromServer.GhostTrackID(nextLevel) != null)
		{
			// A ghost from an earlier race is dropped, so the track finds only this one.
			GameObject antigo = GameObject.Find(MainScript.KEY_CURRENT_GHOST_MODE_DATA);
			if (antigo != null)
			{
				DestroyImmediate(antigo);
			}
			GameObject ghostObj = new GameObject(MainScript.KEY_CURRENT_GHOST_MODE_DATA);
			ghostMode = ghostObj.AddComponent<GhostModeFromServer>();
			DontDestroyOnLoad(ghostObj);
		}
		else
		{
			Application.LoadLevel(nextLevel);
		}
	}

	void Update()
	{
		if (ghostMode != null && ghostMode.Answered)
		{
			ghostMode = null;
			Application.LoadLevel(nextLevel);
		}
	}
}
