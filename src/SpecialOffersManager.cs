using UnityEngine;

public class SpecialOffersManager : ServerManager
{
	#region Constants

	private const string REQUEST_SPECIAL_OFFER_URL = MainScript.DOMAIN_SERVER + "/games/htr/special_offers.php";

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
	/// Static, so every SpecialOffersManager instance raises the same event to the same subscribers.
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
	/// Request the list of special offers from the server
	/// </summary>
	public void RequestSpecialOffer( string platform , string version , string store )
	{
		CleanAllFields( );

		//Create specific JsonMessage
		_json = new RequestSpecialOfferParseJSON( );

		//define the URL to be accessed
		_url = REQUEST_SPECIAL_OFFER_URL;

		AddField( ParseJSON.FIELD_PLATFORM , platform );
		AddField( ParseJSON.FIELD_VERSION , version );
		AddField( ParseJSON.FIELD_STORE , store );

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
