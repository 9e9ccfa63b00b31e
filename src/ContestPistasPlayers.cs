/// <summary>
/// How the contest tracks scene (SelectionContestPistasPlayers) opens.
/// </summary>
public static class ContestPistasPlayers
{
	/// <summary>
	/// true shows the current contest's winner, false the qualifying tracks.
	/// </summary>
	public static bool isShowWinner;

	public static bool DetailsPista;
}
