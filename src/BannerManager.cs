/*
 * Fetches the banner list from a fixed web endpoint. RequestBanner clears earlier state, installs
 * RequestBannerParseJSON as the parser, stores the five filter values, marks a request as sending
 * and raises onChangedState with REQUEST. CreateSubmit reads those stored values to build and send
 * one WWWManager form, so RequestBanner has to run first. Update waits for IsDone and then raises
 * onChangedState again with the current state and message, while CleanFields resets the stored
 * values and the sending flag.
 */
using UnityEngine;

public class BannerManager : ServerManager
{
	#region Constants

	private const string REQUEST_BANNER_URL = "http://www.games-portal.example/games/banner/request_list_banners.php";

	#endregion

	#region Variables

	//define if the component may be sending a request
	private bool  _sendingRequest = false;

	//control information to send
	private string _gameName;

	private string _platform;

	private string _store;

	private string _resolution;

	private string _ex;

	#endregion

	#region Events

	public delegate void ChangedEventHandler( ServerManager.SMStates state, MessageJSON message );
	
	public static event ChangedEventHandler onChangedState;


	#endregion

	#region ServerManager.SharedInstance implementation

	public override void CreateSubmit( )
	{
		// Builds and sends at most one submit; while _submit exists, later calls add nothing and
		// send nothing.
		if( _submit == null )
		{
			//create a new instance
			_submit = new  WWWManager( _url , false );
			
			string hash = HTRUtils.Md5Sum( HTRUtils.GetRandomCoseno( ) );

			_submit.AddField( ParseJSON.FIELD_HASH , hash );
			
			_submit.AddField( ParseJSON.FIELD_IDENTIFIER , SystemInfo.deviceUniqueIdentifier  );
			
			
			// Null values are left out of the form entirely; an empty string is still sent as a
			// field.
			if( _gameName != null )
			{
				_submit.AddField( ParseJSON.FIELD_GAME_NAME , _gameName );
			}
			
			if( _platform != null )
			{
				_submit.AddField( ParseJSON.FIELD_PLATFORM , _platform );
			}
			
			if( _store != null )
			{
				_submit.AddField( ParseJSON.FIELD_STORE , _store );
			}
			
			if( _resolution != null )
			{
				_submit.AddField( ParseJSON.FIELD_RESOLUTION , _resolution );
			}
			
			if( _ex != null )
			{
				_submit.AddField( ParseJSON.FIELD_BANNER_EX_VERSION, _ex );
			}
			
			_startTime = Time.realtimeSinceStartup;
			
			_submit.Submit( );
		}
	}

	public override void CleanFields( )
	{
		_gameName = null;
		_platform = null;
		_store = null;
		_resolution = null;
		_ex = null;
		
		_sendingRequest = false;
	}
	
	#endregion
	
	#region Functions
	
	/// <summary>
	/// Request the list of banners from the server
	/// </summary>
	public void RequestBanner( string gameName , 
            string platform , 
            string store , 
            string resolution , 
            string ex )
	{
		CleanAllFields( );
		
		//Create specific JsonMessage
		_json = new RequestBannerParseJSON( );
		
		//define the URL to be accessed
		_url = REQUEST_BANNER_URL;
		
		_gameName = gameName;
		_platform = platform;
		_store = store;
		_resolution = resolution;
		_ex = ex;
		
		//change the component state
		transactionState = ServerManager.SMStates.REQUEST;
		
		_sendingRequest = true;

		// The event is static, so subscribers hear this from every BannerManager instance.
		if( onChangedState != null )
		{
			onChangedState( transactionState , _message );
		}		
	}
	
	#endregion

	#region MonoBehaviour

	public void Update()
	{
		if( _sendingRequest == true && IsDone() == true )
		{
			// The flag is cleared before raising the event so completion is reported once per
			// request even while IsDone stays true.
			_sendingRequest = false;
			if( onChangedState != null )
			{
				onChangedState( transactionState , _message );
			}
		}
	}

	#endregion
}
