/*
 * Turns the track list reply into a ListTrackMessageJSON: bytes are decoded as UTF-8,
 * MiniParseJSON decodes the text, and the error fields, page counts and each track entry are
 * copied into it. Track entries become TrackInfo objects in reply order.
 */
using System;
using System.Collections;

public class RequestListTrackParseJSON : ParseJSON
{
	//Constructor
	public RequestListTrackParseJSON() : base()
	{
	}
	
	public override MessageJSON Parse( byte[] json )
	{
		//Creating an ecoder for get UTF-8 characteres from Response JSON
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		
		//Get string from JSON
		string strJson = encoding.GetString( json );
		
		return Parse( strJson );
	}
	
	public override MessageJSON Parse( string json )
	{
        // Stays null when the decoded value is not a Hashtable, so unlike the other parsers this
        // one can return null.
        MessageJSON messageJSON = null;
        object obj = MiniParseJSON.JsonDecode( json );

        if ( obj is Hashtable )
        {
            Hashtable hashTable = (Hashtable)obj;

            messageJSON = new ListTrackMessageJSON();

            int result = 0;

            // A missing error key throws NullReferenceException on ToString; a value TryParse
            // rejects becomes 0.
            Int32.TryParse( hashTable[FIELD_ERROR].ToString(), out result );

            messageJSON.error = result;

            // numPages and totalTracks after this are required for the same reason and hold the
            // text of whatever value was decoded.
            messageJSON.msgError = ( string )hashTable[FIELD_MSG_ERROR];

            ( (ListTrackMessageJSON)messageJSON ).numPages = hashTable[FIELD_NUM_PAGES].ToString();

            ( (ListTrackMessageJSON)messageJSON ).totalTracks = hashTable[FIELD_TOTAL_TRACKS].ToString();


            if ( hashTable[FIELD_TRACK_INFO] is ArrayList )
            {
                ArrayList arrayTrackInfo = (ArrayList)hashTable[FIELD_TRACK_INFO];

                for ( int i = 0; i < arrayTrackInfo.Count; i++ )
                {
                    // Non-Hashtable entries are skipped; for the rest a missing key leaves the
                    // field null and a non-string value throws InvalidCastException.
                    if ( arrayTrackInfo[i] is Hashtable )
                    {
                        Hashtable hashk = (Hashtable)arrayTrackInfo[i];

                        TrackInfo trackInfo = new TrackInfo();

                        trackInfo.idUserTrack = ( string )hashk[FIELD_ID_USER_TRACK];
                        trackInfo.dtInsert = ( string )hashk[FIELD_DT_INSERT];
                        trackInfo.dtUpdate = ( string )hashk[FIELD_DT_UPDATE];
                        trackInfo.createdBy = ( string )hashk[FIELD_CREATED_BY];
                        trackInfo.name = ( string )hashk[FIELD_NAME];
                        trackInfo.bestLap = ( string )hashk[FIELD_BEST_LAP];
                        trackInfo.identifier = ( string )hashk[FIELD_IDENTIFIER];
                        trackInfo.country = ( string )hashk[FIELD_COUNTRY];
                        trackInfo.content = ( string )hashk[FIELD_CONTENT];
                        trackInfo.url = ( string )hashk[FIELD_URL];
                        trackInfo.downloaded = ( string )hashk[FIELD_DOWNLOADED];
                        trackInfo.ratingAverage = ( string )hashk[FIELD_RATING_AVERAGE];
                        trackInfo.platform = ( string )hashk[FIELD_PLATFORM];
                        trackInfo.version = ( string )hashk[FIELD_VERSION];
                        // This fills TrackInfo's string trackVersion; the message's own int
                        // trackVersion is never set here and stays 0.
                        trackInfo.trackVersion = ( string )hashk[FIELD_TRACK_VERSION];

                        // trackWinner is optional, so when it is absent it keeps its empty-string
                        // default instead of becoming null.
                        if ( hashk.ContainsKey( FIELD_TRACK_WINNER ) )
                        {
                            trackInfo.trackWinner = ( string )hashk[FIELD_TRACK_WINNER];
                        }

                        ( (ListTrackMessageJSON)messageJSON ).listTracks.Add( trackInfo );
                    }
                }
            }
        }

		return messageJSON;
	}
}
