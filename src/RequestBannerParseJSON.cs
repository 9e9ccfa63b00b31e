/*
 * Turns the banner list reply into a BannerMessageJSON: bytes are decoded as UTF-8, the text goes
 * to MiniParseJSON, and the error fields and each banner entry are copied out.
 */
using System;
using System.Collections;

public class RequestBannerParseJSON : ParseJSON
{
	//Constructor
	public RequestBannerParseJSON() : base()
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
		BannerMessageJSON message = new BannerMessageJSON();

		object obj = MiniParseJSON.JsonDecode( json );

		// Any other decoded value returns the message with error -1, an empty msgError and no
		// banners.
		if( obj is Hashtable )
		{
			Hashtable hashTable = (Hashtable)obj;
			
			int result = 0;
			
			// The error key must be present, since ToString on its null entry throws; a value that
			// is not an Int32 becomes 0.
			Int32.TryParse( hashTable[FIELD_ERROR].ToString() , out result );
			
			message.error = result;
			
			message.msgError = (string)hashTable[FIELD_MSG_ERROR];

				if( hashTable[FIELD_BANNER_INFO] is ArrayList )
				{
					ArrayList arrayBannerInfo = (ArrayList)hashTable[FIELD_BANNER_INFO];
		
					for( int i = 0 ; i < arrayBannerInfo.Count ; i++ )
					{
						// Entries that are not Hashtables are skipped; a missing key sets its
						// field to null, and a non-string value throws InvalidCastException.
						if( arrayBannerInfo[i] is Hashtable )
						{
							Hashtable hashk = (Hashtable)arrayBannerInfo[i];
                            
							BannerInfo bannerInfo = new BannerInfo();
		
							bannerInfo.idBanner = (string) hashk[ FIELD_ID_BANNER ];
							bannerInfo.url = (string) hashk[ FIELD_URL ];
							bannerInfo.version = (string) hashk[ FIELD_VERSION ];
							bannerInfo.link = (string) hashk[ FIELD_LINK ];
							bannerInfo.description = (string) hashk[ FIELD_BANNER_DESC ];
                            bannerInfo.featured = (string) hashk[ FIELD_BANNER_FEATURED ];

							message.listBanners.Add( bannerInfo );
						}
					}
				}
		}


		return message;
	}
}
