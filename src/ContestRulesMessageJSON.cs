/*
 * Result of the contest rules call; it carries only base fields, and ToString adds a trailing
 * newline.
 */
using System.Text;

public class ContestRulesMessageJSON : MessageJSON
{
	//Constructor
	public ContestRulesMessageJSON() : base()
	{
	}

    public new string ToString()
	{
		StringBuilder builder = new StringBuilder();

		builder.Append( base.ToString() ).Append("\n");

		return builder.ToString();
	}
}
