/// <summary>
/// The race result that the podium can send as an online record.
/// </summary>
public static class NetworkRecords
{
	/// <summary>
	/// Best lap as the podium shows it (m:ss.cc).
	/// </summary>
	public static string bestLap;

	/// <summary>
	/// Server id and version of the custom track raced; null on a built-in track.
	/// </summary>
	public static string idCustomTrack;

	public static string versionCustomTrack;

	private static bool btnsEnabled = false;

	/// <summary>
	/// Makes the podium's online-record buttons usable once a result worth sending is in and the
	/// device is online.
	/// </summary>
	public static void EnableBtns()
	{
		btnsEnabled = true;
	}
}
