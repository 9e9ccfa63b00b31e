/*
 * Parses the redeem-done reply into a RedeemDoneMessageJSON, reading only the error code and error
 * text.
 */
using System;
using System.Collections;

public class RequestRedeemDoneParseJSON : ParseJSON
{
	//Constructor
	public RequestRedeemDoneParseJSON() : base()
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
		RedeemDoneMessageJSON message = new RedeemDoneMessageJSON();

		object obj = MiniParseJSON.JsonDecode( json );

		if( obj is Hashtable )
		{
			Hashtable hashTable = (Hashtable)obj;
			
			int result = 0;
			
			// A missing error key throws, a value TryParse rejects becomes 0, and a non-Hashtable
			// reply leaves error at -1.
			Int32.TryParse( hashTable[FIELD_ERROR].ToString() , out result );
			
			message.error = result;
			
			message.msgError = (string)hashTable[FIELD_MSG_ERROR];
		}


		return message;
	}
}
