/// <summary>
/// Redeem result; its parser fills userName and product, and Clone returns a plain MessageJSON.
/// </summary>
public class RedeemMessageJSON : MessageJSON
{
	//Constructor
	public RedeemMessageJSON() : base()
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
