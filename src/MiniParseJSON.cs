using System.Collections;
using System.Globalization;
using System.Text.Json;

/// <summary>
/// Turns JSON text into plain values: objects become Hashtable, arrays ArrayList, and the rest
/// string, double, bool or null.
/// </summary>
public static class MiniParseJSON
{
	#region Functions

	/// <summary>
	/// The decoded value, or null when the text is not JSON.
	/// </summary>
	public static object JsonDecode( string json )
	{
		if( json == null )
		{
			return null;
		}

		try
		{
			using( JsonDocument document = JsonDocument.Parse( json ) )
			{
				return Convert( document.RootElement );
			}
		}
		catch( JsonException )
		{
			return null;
		}
	}

	private static object Convert( JsonElement element )
	{
		switch( element.ValueKind )
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable( );
				foreach( JsonProperty property in element.EnumerateObject( ) )
				{
					table[property.Name] = Convert( property.Value );
				}
				return table;

			case JsonValueKind.Array:
				ArrayList list = new ArrayList( );
				foreach( JsonElement item in element.EnumerateArray( ) )
				{
					list.Add( Convert( item ) );
				}
				return list;

			case JsonValueKind.String:
				return element.GetString( );

			case JsonValueKind.Number:
				return double.Parse( element.GetRawText( ) , NumberStyles.Float , CultureInfo.InvariantCulture );

			case JsonValueKind.True:
				return true;

			case JsonValueKind.False:
				return false;

			default:
				return null;
		}
	}

	#endregion
}
