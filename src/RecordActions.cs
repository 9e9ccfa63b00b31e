/// <summary>
/// Kinds of event a RecordGameplay keeps for a ghost run.
/// </summary>
public enum RecordActions
{
	/// <summary>
	/// The car's position and rotation at that moment.
	/// </summary>
	playerMovement
}
