using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the components that talk to the game's web server. A subclass stores its request,
/// sets transactionState to REQUEST and polls IsDone() from its own Update.
/// </summary>
public abstract class ServerManager : MonoBehaviour
{
	#region Constants

	/// <summary>
	/// Seconds (Time.realtimeSinceStartup) a reply may take before the transaction times out.
	/// </summary>
	protected const float TIMEOUT = 30.0f;

	#endregion

	#region Enums

	public enum SMStates
	{
		IDLE,
		REQUEST,
		TRANSACTION_FINISHED_OK,
		TRANSACTION_FINISHED_FAILED,
		TRANSACTION_FINISHED_TIMEOUT
	}

	#endregion

	#region Variables

	public SMStates transactionState = SMStates.IDLE;

	//the request being sent
	protected WWWManager _submit;

	//where the request goes
	protected string _url;

	//parser of the reply
	protected ParseJSON _json;

	//the parsed reply (null until one came back)
	protected MessageJSON _message;

	//when the request was submitted
	protected float _startTime;

	//the request's fields, in order (SubmitFields)
	private List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>( );

	#endregion

	#region Abstract

	/// <summary>
	/// Builds and submits the request of the current transaction (once: while _submit exists it
	/// sends nothing).
	/// </summary>
	public abstract void CreateSubmit( );

	/// <summary>
	/// Clears the subclass's request fields.
	/// </summary>
	public abstract void CleanFields( );

	#endregion

	#region Functions

	/// <summary>
	/// Forgets the previous transaction, then the subclass's fields.
	/// </summary>
	public void CleanAllFields( )
	{
		transactionState = SMStates.IDLE;
		_submit = null;
		_url = null;
		_json = null;
		_message = null;
		_startTime = 0;
		_fields.Clear( );

		CleanFields( );
	}

	/// <summary>
	/// Keeps a field for SubmitFields; a null value is not sent at all.
	/// </summary>
	protected void AddField( string name , string value )
	{
		_fields.Add( new KeyValuePair<string, string>( name , value ) );
	}

	/// <summary>
	/// CreateSubmit of the managers that keep their fields with AddField: sends them once, after a
	/// fresh hash and the device's identifier.
	/// </summary>
	protected void SubmitFields( )
	{
		if( _submit == null )
		{
			//create a new instance
			_submit = new WWWManager( _url , false );

			string hash = HTRUtils.Md5Sum( HTRUtils.GetRandomCoseno( ) );

			_submit.AddField( ParseJSON.FIELD_HASH , hash );

			_submit.AddField( ParseJSON.FIELD_IDENTIFIER , SystemInfo.deviceUniqueIdentifier );

			foreach( KeyValuePair<string, string> field in _fields )
			{
				if( field.Value != null )
				{
					_submit.AddField( field.Key , field.Value );
				}
			}

			_startTime = Time.realtimeSinceStartup;

			_submit.Submit( );
		}
	}

	/// <summary>
	/// Drives the transaction: on REQUEST submits it and polls the reply. True once the transaction
	/// has finished (OK, FAILED or TIMEOUT); false while idle or waiting.
	/// </summary>
	public bool IsDone( )
	{
		switch( transactionState )
		{
			case SMStates.REQUEST:
				break;

			case SMStates.TRANSACTION_FINISHED_OK:
			case SMStates.TRANSACTION_FINISHED_FAILED:
			case SMStates.TRANSACTION_FINISHED_TIMEOUT:
				return true;

			default:
				return false;
		}

		CreateSubmit( );

		if( _submit == null )
		{
			return false;
		}

		if( !_submit.IsDone( ) )
		{
			if( Time.realtimeSinceStartup - _startTime > TIMEOUT )
			{
				transactionState = SMStates.TRANSACTION_FINISHED_TIMEOUT;
				return true;
			}

			return false;
		}

		if( _submit.Error != null )
		{
			// no connection or an HTTP error: the message carries what went wrong
			_message = new MessageJSON( );
			_message.msgError = _submit.Error;
			transactionState = SMStates.TRANSACTION_FINISHED_FAILED;
			return true;
		}

		try
		{
			_message = _json.Parse( _submit.Bytes );
		}
		catch( Exception e )
		{
			// a reply the parser cannot read (missing keys, wrong types)
			Debug.Log( "ServerManager: reply not understood: " + e.Message );
			_message = null;
		}

		if( _message != null && _message.error == 0 )
		{
			transactionState = SMStates.TRANSACTION_FINISHED_OK;
		}
		else
		{
			transactionState = SMStates.TRANSACTION_FINISHED_FAILED;
		}

		return true;
	}

	#endregion
}
