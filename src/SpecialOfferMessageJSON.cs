using System.Collections;
using System.Text;

/// <summary>
/// Reply to a special offer request; listSpecialOffers holds the activated SpecialOfferInfo items
/// in server order.
/// </summary>
public class SpecialOfferMessageJSON : MessageJSON
{
	public ArrayList listSpecialOffers = new ArrayList( );

	//Constructor
	public SpecialOfferMessageJSON() : base()
	{
	}

	public new string ToString()
	{
		StringBuilder builder = new StringBuilder();

		builder.Append( base.ToString() ).Append("\n");

		for( int i = 0; i < listSpecialOffers.Count; i++ )
		{
			SpecialOfferInfo info = (SpecialOfferInfo)listSpecialOffers[i];

			builder.Append("idSpecialOffer=").Append( info.idSpecialOffer ).Append("\n");
			builder.Append("description=").Append( info.description ).Append("\n");
		}

		return builder.ToString();
	}
}
