/// <summary>
/// Result of the redeem-done call with only base fields; Clone and ToString defer to MessageJSON.
/// </summary>
public class RedeemDoneMessageJSON : MessageJSON
{
	//Constructor
	public RedeemDoneMessageJSON() : base()
	{
	}

	public new object Clone()
	{
		return base.Clone();
	}

	public new string ToString()
	{
		return base.ToString();
	}
}
