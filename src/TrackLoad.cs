/// <summary>
/// What the built-in track selection scenes share across loads.
/// </summary>
public static class TrackLoad
{
	/// <summary>
	/// Track shown first when a selection scene opens; the menu sets 0 before each league.
	/// </summary>
	public static int numerodapista;
}
