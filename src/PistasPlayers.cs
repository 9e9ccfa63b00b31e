/// <summary>
/// How the shared tracks browser (SelectionPistasPlayers) opens.
/// </summary>
public static class PistasPlayers
{
	/// <summary>
	/// Opens straight on one track's details (DownloadedTrackLoad.PistaAtualID).
	/// </summary>
	public static bool DetailsPista;

	/// <summary>
	/// The details were asked for from the player's own tracks.
	/// </summary>
	public static bool detailplayer;
}
