using UnityEngine;

/// <summary>
/// One POST to the game's web server: fields are added, then Submit sends them through WWW in the
/// background; ServerManager polls IsDone and reads Error and Bytes.
/// </summary>
public class WWWManager
{
	#region Variables

	private string _url;

	//log the request and its reply
	private bool _debug;

	private WWWForm _form = new WWWForm( );

	private WWW _www;

	#endregion

	#region Constructor

	public WWWManager( string url , bool debug )
	{
		_url = url;
		_debug = debug;
	}

	#endregion

	#region Functions

	public void AddField( string fieldName , string value )
	{
		_form.AddField( fieldName , value );
	}

	public void Submit( )
	{
		if( _debug )
		{
			Debug.Log( "WWWManager: POST " + _url );
		}

		_www = new WWW( _url , _form );
	}

	/// <summary>
	/// True once the reply (or the failure) is in; false before Submit.
	/// </summary>
	public bool IsDone( )
	{
		if( _www == null || !_www.isDone )
		{
			return false;
		}

		if( _debug )
		{
			_debug = false;
			Debug.Log( "WWWManager: " + _url + " -> " + ( _www.error ?? _www.text ) );
		}

		return true;
	}

	/// <summary>
	/// Null when the request succeeded.
	/// </summary>
	public string Error
	{
		get { return _www != null ? _www.error : null; }
	}

	public byte[] Bytes
	{
		get { return _www != null ? _www.bytes : null; }
	}

	#endregion
}
