using UnityEngine;

public class SpecialOffersManager : ServerManager
{
	#region Constants

	private const string REQUEST_SPECIAL_OFFER_URL = MainScript.DOMAIN_SERVER + "/games/htr/special_offers.php";

	#endregion

	#region Variables

	//define if the component may be sending a request
	private bool _sendingRequest = false;

	//control information to send
	private string _platform;

	private string _version;

	private string _store;

	#endregion

	#region Events

	/// <summary>
	/// Handlers get the current transaction state and the message held by the base class.
	/// </summary>
	public delegate void ChangedEventHandler( ServerManager.SMStates state, MessageJSON message );

	/// <summary>
	/// Static, so every SpecialOffersManager instance raises the same event to the same subscribers.
	/// </summary>
	public static event ChangedEventHandler onChangedState;

	#endregion

	#region ServerManager.SharedInstance implementation

	public override void CreateSubmit( )
	{
		if( _submit == null )
		{
			//create a new instance
			_submit = new WWWManager( _url , false );

			string hash = HTRUtils.Md5Sum( HTRUtils.GetRandomCoseno( ) );

			_submit.AddField( ParseJSON.FIELD_HASH , hash );

			_submit.AddField( ParseJSON.FIELD_IDENTIFIER , SystemInfo.deviceUniqueIdentifier );

			if( _platform != null )
			{
				_submit.AddField( ParseJSON.FIELD_PLATFORM , _platform );
			}

			if( _version != null )
			{
				_submit.AddField( ParseJSON.FIELD_VERSION , _version );
			}

			if( _store != null )
			{
				_submit.AddField( ParseJSON.FIELD_STORE , _store );
			}

			_startTime = Time.realtimeSinceStartup;

			_submit.Submit( );
		}
	}

	public override void CleanFields( )
	{
		_platform = null;
		_version = null;
		_store = null;

		_sendingRequest = false;
	}

	#endregion

	#region Functions

	/// <summary>
	/// Request the list of special offers from the server
	/// </summary>
	public void RequestSpecialOffer( string platform , string version , string store )
	{
		CleanAllFields( );

		//Create specific JsonMessage
		_json = new RequestSpecialOfferParseJSON( );

		//define the URL to be accessed
		_url = REQUEST_SPECIAL_OFFER_URL;

		_platform = platform;
		_version = version;
		_store = store;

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
