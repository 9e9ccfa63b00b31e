// Stand-in for the game's web server (banners, statistics, special offers, shared tracks, contest,
// redeem codes, ghosts): a plain HTTP listener on 127.0.0.1 that keeps what it is sent in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class GameServerHost
{
	#region Variables

	//base URL of the running listener
	private static string _url;

	private static readonly object _lock = new object();

	#endregion

	#region Functions

	/// <summary>
	/// Starts the listener in-process on 127.0.0.1 (a free port when 0) and returns its base URL.
	/// With a listener already running, that one's URL is returned.
	/// </summary>
	public static string Start( int port = 0 )
	{
		lock( _lock )
		{
			if( _url != null )
			{
				return _url;
			}

			for( int attempt = 0 ; ; attempt++ )
			{
				int chosen = port != 0 ? port : FreePort( );

				HttpListener listener = new HttpListener( );
				listener.Prefixes.Add( BaseUrl( chosen ) + "/" );

				try
				{
					listener.Start( );
				}
				catch( HttpListenerException ) when( port == 0 && attempt < 10 )
				{
					// the free port was taken meanwhile: pick another one
					listener.Close( );
					continue;
				}

				_url = BaseUrl( chosen );

				Thread thread = new Thread( ( ) => Serve( listener ) );
				thread.IsBackground = true;
				thread.Name = "GameServer:" + chosen;
				thread.Start( );

				return _url;
			}
		}
	}

	/// <summary>
	/// Console program: runs the server on port args[0] (a free port when absent) until killed.
	/// </summary>
	public static void Main( string[] args )
	{
		int port = args.Length > 0 ? int.Parse( args[0] ) : 0;

		string url = Start( port );

		Console.WriteLine( "[server] listening on " + url );

		Thread.Sleep( Timeout.Infinite );
	}

	#endregion

	#region Test-only calls

	/// <summary>
	/// Test-only: makes the redeem code valid for one payment of that many coins (30000, 70000,
	/// 160000, 350000, 1000000 or 2000000: the coin packs of the store).
	/// </summary>
	public static void RegisterRedeemCode( string code , int coins )
	{
		GameServerState.RegisterRedeemCode( code , coins );
	}

	/// <summary>
	/// Test-only: puts a shared track on the server as if a player had shared it; returns its id.
	/// </summary>
	public static int AddSharedTrack( string name , string createdBy , string design , int trackVersion = 1 )
	{
		return GameServerState.AddSharedTrack( name , createdBy , design , trackVersion );
	}

	/// <summary>
	/// Every statistic received so far (the "scene_item" text), oldest first.
	/// </summary>
	public static List<string> Statistics
	{
		get { return GameServerState.StatisticsSnapshot( ); }
	}

	#endregion

	#region Listener

	private static string BaseUrl( int port )
	{
		return "http://127.0.0.1:" + port;
	}

	private static int FreePort( )
	{
		TcpListener probe = new TcpListener( IPAddress.Loopback , 0 );
		probe.Start( );
		int port = ( (IPEndPoint)probe.LocalEndpoint ).Port;
		probe.Stop( );
		return port;
	}

	private static void Serve( HttpListener listener )
	{
		while( listener.IsListening )
		{
			HttpListenerContext context;

			try
			{
				context = listener.GetContext( );
			}
			catch( Exception )
			{
				return;
			}

			ThreadPool.QueueUserWorkItem( _ => Answer( context ) );
		}
	}

	private static void Answer( HttpListenerContext context )
	{
		try
		{
			Dictionary<string, string> fields = FormReader.Read( context.Request );

			Reply reply = Routes.Handle( context.Request.Url.AbsolutePath , fields );

			context.Response.StatusCode = reply.status;
			context.Response.ContentType = reply.contentType;
			context.Response.ContentLength64 = reply.body.Length;
			context.Response.OutputStream.Write( reply.body , 0 , reply.body.Length );
		}
		catch( Exception e )
		{
			Console.WriteLine( "[server] error: " + e.Message );
			try
			{
				context.Response.StatusCode = 500;
			}
			catch( Exception )
			{
			}
		}
		finally
		{
			try
			{
				context.Response.Close( );
			}
			catch( Exception )
			{
			}
		}
	}

	#endregion
}

/// <summary>
/// One HTTP answer.
/// </summary>
internal class Reply
{
	public int status = 200;

	public string contentType = "application/json; charset=utf-8";

	public byte[] body = new byte[0];

	public static Reply Json( string json )
	{
		Reply reply = new Reply( );
		reply.body = Encoding.UTF8.GetBytes( json );
		return reply;
	}
}
