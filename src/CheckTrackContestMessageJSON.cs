/*
 * Result of the track contest check; it adds no fields, and ToString appends a newline to the base
 * text.
 */
using System.Text;

public class CheckTrackContestMessageJSON : MessageJSON
{
	//Constructor
	public CheckTrackContestMessageJSON() : base()
	{
	}
	
	public new string ToString()
	{
		StringBuilder builder = new StringBuilder();

		builder.Append( base.ToString() ).Append("\n");

		return builder.ToString();
	}
}
