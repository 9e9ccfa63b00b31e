// Stand-in for the web server's form decoding: the fields of a POST body, url-encoded as WWWForm
// sends them.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

internal static class FormReader
{
	public static Dictionary<string, string> Read( HttpListenerRequest request )
	{
		Dictionary<string, string> fields = new Dictionary<string, string>( );

		if( request.HasEntityBody )
		{
			using( StreamReader reader = new StreamReader( request.InputStream , Encoding.UTF8 ) )
			{
				AddUrlEncoded( fields , reader.ReadToEnd( ) );
			}
		}

		return fields;
	}

	private static void AddUrlEncoded( Dictionary<string, string> fields , string text )
	{
		if( string.IsNullOrEmpty( text ) )
		{
			return;
		}

		foreach( string pair in text.Split( '&' ) )
		{
			if( pair.Length == 0 )
			{
				continue;
			}

			int equal = pair.IndexOf( '=' );
			string key = equal < 0 ? pair : pair.Substring( 0 , equal );
			string value = equal < 0 ? string.Empty : pair.Substring( equal + 1 );

			fields[WebUtility.UrlDecode( key )] = WebUtility.UrlDecode( value );
		}
	}
}
