/// <summary>
/// One special offer of the server's list: its id (1-4 a special car, 5 the coin offer) and the
/// text shown with it.
/// </summary>
public class SpecialOfferInfo
{
	public string idSpecialOffer = string.Empty;

	public string description = string.Empty;
}
