using UnityEngine;

/// <summary>
/// Race music ("Music1" prefab): its AudioSource plays at MainScript.volumemusic while the race
/// of inst runs (engines started, not finished, game not paused).
/// </summary>
public class MusicControl : MonoBehaviour
{
	/// <summary>
	/// The race this music belongs to; set by Instanciador when it loads the prefab.
	/// </summary>
	public Instanciador inst;

	private AudioSource musica;

	void Start ()
	{
		musica = GetComponent<AudioSource>();
	}

	void Update ()
	{
		if (musica == null) return;
		musica.volume = MainScript.volumemusic;
		// The race runs from the start signal (Started) until the cars park (Finished).
		bool corrida = inst != null && inst.Started && !inst.Finished && Time.timeScale > 0f;
		if (corrida && !musica.isPlaying)	musica.Play();
		if (!corrida && musica.isPlaying)	musica.Pause();
	}
}
