using UnityEngine;

public class ShareTrackManager : ServerManager
{
	#region Constants

	private const string REQUEST_SHARE_TRACK_URL = MainScript.DOMAIN_SERVER + "/games/htr/share_track.php";

	private const string REQUEST_CHECK_TRACK_VERSIONS_URL = MainScript.DOMAIN_SERVER + "/games/htr/check_track_versions.php";

	private const string REQUEST_CHECK_TRACK_CONTEST_URL = MainScript.DOMAIN_SERVER + "/games/htr/check_track_contest.php";

	private const string REQUEST_CONTEST_RULES_URL = MainScript.DOMAIN_SERVER + "/games/htr/contest_rules.php";

	//"SAVE" or "UPDATE"
	private const string FIELD_ACTION = "action";

	//the "id-version" entries, comma separated
	private const string FIELD_TRACKS = "tracks";

	private const string FIELD_IS_CLOSED = "isClosed";

	private const string FIELD_HAS_EMAIL = "hasEmail";

	#endregion

	#region Enums

	/// <summary>
	/// SAVE shares a new track (the server gives its id); UPDATE sends a new version of a shared one.
	/// </summary>
	public enum Action
	{
		SAVE,
		UPDATE
	}

	#endregion

	#region Variables

	//define if the component may be sending a request
	private bool _sendingRequest = false;

	#endregion

	#region Events

	/// <summary>
	/// Handlers get the current transaction state and the message held by the base class.
	/// </summary>
	public delegate void ChangedEventHandler( ServerManager.SMStates state, MessageJSON message );

	/// <summary>
	/// Static, so every ShareTrackManager instance raises the same event to the same subscribers.
	/// </summary>
	public static event ChangedEventHandler onChangedState;

	#endregion

	#region ServerManager.SharedInstance implementation

	public override void CreateSubmit( )
	{
		SubmitFields( );
	}

	public override void CleanFields( )
	{
		_sendingRequest = false;
	}

	#endregion

	#region Functions

	/// <summary>
	/// Shares a track (SAVE) or sends its new version (UPDATE, with the id the server gave); the
	/// reply carries the track's id and trackVersion.
	/// </summary>
	public void RequestShareTrack( Action action , string id , string playerName , string trackName ,
		string design , string platform , string version , string store , bool isClosed , string hasEmail )
	{
		CleanAllFields( );

		_json = new RequestShareTrackParseJSON( );

		_url = REQUEST_SHARE_TRACK_URL;

		AddField( FIELD_ACTION , action.ToString( ) );
		AddField( ParseJSON.FIELD_ID , id );
		AddField( ParseJSON.FIELD_USER_NAME , playerName );
		AddField( ParseJSON.FIELD_NAME , trackName );
		AddField( ParseJSON.FIELD_CONTENT , design );
		AddField( ParseJSON.FIELD_PLATFORM , platform );
		AddField( ParseJSON.FIELD_VERSION , version );
		AddField( ParseJSON.FIELD_STORE , store );
		AddField( FIELD_IS_CLOSED , isClosed ? "1" : "0" );
		AddField( FIELD_HAS_EMAIL , hasEmail );

		StartRequest( );
	}

	/// <summary>
	/// Signs the player up for the share track contest with that e-mail.
	/// </summary>
	public void RequestShareTrackContestRules( string email , string platform , string version )
	{
		CleanAllFields( );

		_json = new RequestContestRulesParseJSON( );

		_url = REQUEST_CONTEST_RULES_URL;

		AddField( ParseJSON.FIELD_EMAIL , email );
		AddField( ParseJSON.FIELD_PLATFORM , platform );
		AddField( ParseJSON.FIELD_VERSION , version );

		StartRequest( );
	}

	/// <summary>
	/// Asks whether a share track contest runs (error 0 when it does).
	/// </summary>
	public void RequestCheckTrackContest( string platform , string version )
	{
		CleanAllFields( );

		_json = new RequestCheckTrackContestParseJSON( );

		_url = REQUEST_CHECK_TRACK_CONTEST_URL;

		AddField( ParseJSON.FIELD_PLATFORM , platform );
		AddField( ParseJSON.FIELD_VERSION , version );

		StartRequest( );
	}

	/// <summary>
	/// Sends the downloaded tracks as "id-version" entries; the reply lists those with a newer
	/// version on the server.
	/// </summary>
	public void RequestCheckTrackVersions( string[] listTracksIDVersion , string platform , string version )
	{
		CleanAllFields( );

		_json = new RequestListTrackParseJSON( );

		_url = REQUEST_CHECK_TRACK_VERSIONS_URL;

		AddField( FIELD_TRACKS , string.Join( "," , listTracksIDVersion ) );
		AddField( ParseJSON.FIELD_PLATFORM , platform );
		AddField( ParseJSON.FIELD_VERSION , version );

		StartRequest( );
	}

	private void StartRequest( )
	{
		//change the component state
		transactionState = ServerManager.SMStates.REQUEST;

		_sendingRequest = true;

		if( onChangedState != null )
		{
			onChangedState( transactionState , _message );
		}
	}

	#endregion

	#region MonoBehaviour

	public void Update()
	{
		// Fires the event once per request: the flag is cleared before handlers run, so a handler
		// may start a new request.
		if( _sendingRequest == true && IsDone() == true )
		{
			_sendingRequest = false;
			if( onChangedState != null )
			{
				onChangedState( transactionState , _message );
			}
		}
	}

	#endregion
}
