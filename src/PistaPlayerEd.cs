/// <summary>
/// The custom track the PistaPlayer scene races, set by the track selection before loading it.
/// </summary>
public static class PistaPlayerEd
{
	public static CustomTrackInfo customTrackInfo;

	/// <summary>
	/// The track's pieces, as read from its design.
	/// </summary>
	public static int[] pistaPlayerVec;
}
