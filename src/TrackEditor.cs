/// <summary>
/// What the track editor scene is opened with, kept across loads.
/// </summary>
public static class TrackEditor
{
	/// <summary>
	/// Bought piece sets; index 0 is the extra track set ("editorExtraSet1").
	/// </summary>
	public static bool[] extraSetUnlocked = new bool[1];

	/// <summary>
	/// Name of the track to edit or race; null opens the editor on a new track.
	/// </summary>
	public static string Pistanome;

	public static CustomTrackInfo PistaInfo;

	/// <summary>
	/// Scene the editor returns to.
	/// </summary>
	public static string GoBackScene;
}
