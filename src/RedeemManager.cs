using UnityEngine;

public class RedeemManager : ServerManager
{
	#region Constants

	private const string REQUEST_REDEEM_URL = MainScript.DOMAIN_SERVER + "/games/htr/redeem.php";

	private const string REQUEST_REDEEM_DONE_URL = MainScript.DOMAIN_SERVER + "/games/htr/redeem_done.php";

	//the player's state (MainScript.GetPlayerStateAsJSON) sent with a redeem
	private const string FIELD_PLAYER_STATE = "playerState";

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
	/// Static, so every RedeemManager instance raises the same event to the same subscribers.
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
	/// Asks the server what the code pays; the reply's product names it.
	/// </summary>
	public void RequestRedeem( string game , string code , string email , string playerState )
	{
		CleanAllFields( );

		_json = new RequestRedeemParseJSON( );

		_url = REQUEST_REDEEM_URL;

		AddField( ParseJSON.FIELD_GAME_NAME , game );
		AddField( ParseJSON.FIELD_CODE_REDEEM , code );
		AddField( ParseJSON.FIELD_EMAIL , email );
		AddField( FIELD_PLAYER_STATE , playerState );

		StartRequest( );
	}

	/// <summary>
	/// Tells the server the code was paid, so it is used up.
	/// </summary>
	public void RequestRedeemDone( string code , string email )
	{
		CleanAllFields( );

		_json = new RequestRedeemDoneParseJSON( );

		_url = REQUEST_REDEEM_DONE_URL;

		AddField( ParseJSON.FIELD_CODE_REDEEM , code );
		AddField( ParseJSON.FIELD_EMAIL , email );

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
