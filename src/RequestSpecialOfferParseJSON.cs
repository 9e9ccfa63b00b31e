using System;
using System.Collections;

public class RequestSpecialOfferParseJSON : ParseJSON
{
	//Constructor
	public RequestSpecialOfferParseJSON() : base()
	{
	}
	
	public override MessageJSON Parse(byte[] json)
	{
		//Creating an ecoder for get UTF-8 characteres from Response JSON
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		
		//Get string from JSON
		string strJson = encoding.GetString( json );
		
		return Parse (strJson);
	}
	
	public override MessageJSON Parse(string json)
	{
		SpecialOfferMessageJSON message = new SpecialOfferMessageJSON();

		// A non-object reply leaves error at -1 and no offers.
		object obj = MiniParseJSON.JsonDecode( json );

		if( obj is Hashtable )
		{
			Hashtable hashTable = (Hashtable)obj;
			
			int result = 0;
			
			// Throws when the error key is absent.
			Int32.TryParse( hashTable[FIELD_ERROR].ToString() , out result );
			
			message.error = result;
			
			message.msgError = (string)hashTable[FIELD_MSG_ERROR];

			// Only the activated offers are kept, in the server's order.
			if( hashTable[FIELD_OFFER_INFO] is ArrayList )
			{
				ArrayList arrayOfferInfo = (ArrayList)hashTable[FIELD_OFFER_INFO];

				for( int i = 0 ; i < arrayOfferInfo.Count ; i++ )
				{
					if( arrayOfferInfo[i] is Hashtable )
					{
						Hashtable hashk = (Hashtable)arrayOfferInfo[i];

						if( !IsActivated( hashk[FIELD_OFFER_ACTIVATED] ) )
						{
							continue;
						}

						SpecialOfferInfo offerInfo = new SpecialOfferInfo();

						offerInfo.idSpecialOffer = Convert.ToString( hashk[FIELD_ID_OFFER] , System.Globalization.CultureInfo.InvariantCulture );
						offerInfo.description = (string)hashk[FIELD_OFFER_DESC];

						message.listSpecialOffers.Add( offerInfo );
					}
				}
			}
		}


		return message;
	}

	/// <summary>
	/// "1", 1 or true; an offer without the key counts as activated.
	/// </summary>
	private static bool IsActivated( object value )
	{
		if( value == null )
		{
			return true;
		}

		if( value is bool )
		{
			return (bool)value;
		}

		string text = Convert.ToString( value , System.Globalization.CultureInfo.InvariantCulture );

		return text == "1" || text.Equals( "true" , StringComparison.OrdinalIgnoreCase );
	}
}
