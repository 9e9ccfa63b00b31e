/// <summary>
/// The downloaded tracks' selection, shared across loads.
/// </summary>
public static class DownloadedTrackLoad
{
	/// <summary>
	/// Server id of the track whose details are shown.
	/// </summary>
	public static int PistaAtualID;
}
