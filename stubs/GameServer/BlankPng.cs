// Stand-in for the banner artwork the game's web server hosts: a blank (white) PNG image.
using System.IO;
using System.IO.Compression;
using System.Text;

internal static class BlankPng
{
	public static byte[] Create( int width , int height )
	{
		// raw rows: filter byte 0, then RGB white
		byte[] raw = new byte[height * ( 1 + width * 3 )];
		for( int y = 0 ; y < height ; y++ )
		{
			int row = y * ( 1 + width * 3 );
			for( int x = 1 ; x <= width * 3 ; x++ )
			{
				raw[row + x] = 255;
			}
		}

		byte[] compressed;
		using( MemoryStream memory = new MemoryStream( ) )
		{
			using( ZLibStream zlib = new ZLibStream( memory , CompressionLevel.Optimal , true ) )
			{
				zlib.Write( raw , 0 , raw.Length );
			}
			compressed = memory.ToArray( );
		}

		byte[] header = new byte[13];
		WriteInt( header , 0 , (uint)width );
		WriteInt( header , 4 , (uint)height );
		header[8] = 8; // bit depth
		header[9] = 2; // colour type RGB

		using( MemoryStream png = new MemoryStream( ) )
		{
			png.Write( new byte[] { 137 , 80 , 78 , 71 , 13 , 10 , 26 , 10 } , 0 , 8 );
			WriteChunk( png , "IHDR" , header );
			WriteChunk( png , "IDAT" , compressed );
			WriteChunk( png , "IEND" , new byte[0] );
			return png.ToArray( );
		}
	}

	private static void WriteChunk( Stream png , string type , byte[] data )
	{
		byte[] length = new byte[4];
		WriteInt( length , 0 , (uint)data.Length );
		png.Write( length , 0 , 4 );

		byte[] typeAndData = new byte[4 + data.Length];
		Encoding.ASCII.GetBytes( type ).CopyTo( typeAndData , 0 );
		data.CopyTo( typeAndData , 4 );
		png.Write( typeAndData , 0 , typeAndData.Length );

		byte[] crc = new byte[4];
		WriteInt( crc , 0 , Crc32( typeAndData ) );
		png.Write( crc , 0 , 4 );
	}

	private static void WriteInt( byte[] buffer , int offset , uint value )
	{
		buffer[offset] = (byte)( value >> 24 );
		buffer[offset + 1] = (byte)( value >> 16 );
		buffer[offset + 2] = (byte)( value >> 8 );
		buffer[offset + 3] = (byte)value;
	}

	private static uint Crc32( byte[] data )
	{
		uint crc = 0xFFFFFFFF;
		foreach( byte b in data )
		{
			crc ^= b;
			for( int k = 0 ; k < 8 ; k++ )
			{
				crc = ( crc & 1 ) != 0 ? ( crc >> 1 ) ^ 0xEDB88320 : crc >> 1;
			}
		}
		return ~crc;
	}
}
