/*
 * Turns the server's reply to a contest sign-up into a ContestRulesMessageJSON that holds only the
 * error code and message.
 */
using System;
using System.Collections;

public class RequestContestRulesParseJSON : ParseJSON
{
	//Constructor
	public RequestContestRulesParseJSON() : base()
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
		MessageJSON message = new ContestRulesMessageJSON();

		object obj = MiniParseJSON.JsonDecode( json );

		// A reply that is not a JSON object returns the message with its default fields.
		if( obj is Hashtable )
		{
			Hashtable hashTable = (Hashtable)obj;
			
			int result = 0;
			
			// Non-numeric text leaves error at 0; a missing key throws here, and
			// ServerManager.IsDone catches that as a failed transaction.
			Int32.TryParse( hashTable[FIELD_ERROR].ToString() , out result );
			
			message.error = result;
			
			message.msgError = (string)hashTable[FIELD_MSG_ERROR];
		}


		return message;
	}
}
