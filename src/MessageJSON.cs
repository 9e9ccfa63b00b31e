/*
 * Base result for every response type: error code and text, user and product names, an id and a
 * track version, with a field-by-field Clone.
 */
using System;

public class MessageJSON : ICloneable
{
	public string msgError = string.Empty;

	public int error = -1;

	public string userName = string.Empty;

	public string product = string.Empty;
	
	public string id = null;

	//server track version
	public int trackVersion = 0;

	//Constructor
	public MessageJSON()
	{
	}

	public object Clone()
	{
		MessageJSON message = new MessageJSON();

		message.msgError = this.msgError;
		message.error = this.error;
		message.userName = this.userName;
		message.product = this.product;
		message.id = this.id;
		message.trackVersion = this.trackVersion;

		return message;
	}

	/// <summary>
	/// Hides rather than overrides object.ToString, so calls through an object reference skip this
	/// text.
	/// </summary>
	public new string ToString()
	{
		return "error = " + error + "; " + userName + "; product = " + product + "; id = " + id + ";trackVersion = " + trackVersion + "; msgError = " + msgError;
	}
}
