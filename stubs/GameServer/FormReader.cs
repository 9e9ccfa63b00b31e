// Stand-in for the web server's form decoding: the fields of a request (query string, and a POST
// body sent url-encoded or as multipart/form-data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

internal static class FormReader
{
	public static Dictionary<string, string> Read( HttpListenerRequest request )
	{
		Dictionary<string, string> fields = new Dictionary<string, string>( );

		AddUrlEncoded( fields , request.Url.Query.TrimStart( '?' ) );

		if( !request.HasEntityBody )
		{
			return fields;
		}

		byte[] body;
		using( MemoryStream memory = new MemoryStream( ) )
		{
			request.InputStream.CopyTo( memory );
			body = memory.ToArray( );
		}

		string contentType = request.ContentType ?? string.Empty;

		if( contentType.StartsWith( "multipart/form-data" , StringComparison.OrdinalIgnoreCase ) )
		{
			AddMultipart( fields , body , contentType );
		}
		else
		{
			AddUrlEncoded( fields , Encoding.UTF8.GetString( body ) );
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

	private static void AddMultipart( Dictionary<string, string> fields , byte[] body , string contentType )
	{
		string boundary = null;

		foreach( string part in contentType.Split( ';' ) )
		{
			string item = part.Trim( );
			if( item.StartsWith( "boundary=" , StringComparison.OrdinalIgnoreCase ) )
			{
				boundary = item.Substring( "boundary=".Length ).Trim( '"' );
			}
		}

		if( boundary == null )
		{
			return;
		}

		// Latin-1 keeps one char per byte, so the text can be cut and turned back into bytes.
		string text = Encoding.Latin1.GetString( body );
		string[] sections = text.Split( "--" + boundary );

		foreach( string section in sections )
		{
			int headerEnd = section.IndexOf( "\r\n\r\n" , StringComparison.Ordinal );
			if( headerEnd < 0 )
			{
				continue;
			}

			string headers = section.Substring( 0 , headerEnd );
			string value = section.Substring( headerEnd + 4 );

			if( value.EndsWith( "\r\n" , StringComparison.Ordinal ) )
			{
				value = value.Substring( 0 , value.Length - 2 );
			}

			int nameAt = headers.IndexOf( "name=\"" , StringComparison.OrdinalIgnoreCase );
			if( nameAt < 0 )
			{
				continue;
			}

			nameAt += "name=\"".Length;
			int nameEnd = headers.IndexOf( '"' , nameAt );
			string name = headers.Substring( nameAt , nameEnd - nameAt );

			fields[name] = Encoding.UTF8.GetString( Encoding.Latin1.GetBytes( value ) );
		}
	}
}
