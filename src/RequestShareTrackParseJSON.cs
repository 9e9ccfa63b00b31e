using System;
using System.Collections;

public class RequestShareTrackParseJSON : ParseJSON
{
	//Constructor
	public RequestShareTrackParseJSON() : base()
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
		// The reply of a shared track is a plain MessageJSON with the server's id and trackVersion.
		MessageJSON message = new MessageJSON();

		// A non-object reply leaves error at -1.
		object obj = MiniParseJSON.JsonDecode( json );

		if( obj is Hashtable )
		{
			Hashtable hashTable = (Hashtable)obj;
			
			int result = 0;
			
			// Throws when the error key is absent.
			Int32.TryParse( hashTable[FIELD_ERROR].ToString() , out result );
			
			message.error = result;
			
			message.msgError = (string)hashTable[FIELD_MSG_ERROR];

			// The id may come as text or as a number; it is kept as text.
			if( hashTable[FIELD_ID] != null )
			{
				message.id = Convert.ToString( hashTable[FIELD_ID] , System.Globalization.CultureInfo.InvariantCulture );
			}

			if( hashTable[FIELD_TRACK_VERSION] != null )
			{
				int version = 0;
				Int32.TryParse( Convert.ToString( hashTable[FIELD_TRACK_VERSION] , System.Globalization.CultureInfo.InvariantCulture ) , out version );
				message.trackVersion = version;
			}
		}


		return message;
	}
}
