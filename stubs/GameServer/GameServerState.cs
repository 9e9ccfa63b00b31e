// Stand-in for the game's web server's storage: what the server is sent, kept in memory for the
// life of the process, plus the data files beside the program (banners, special offers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;

internal static class GameServerState
{
	#region Types

	public class SharedTrack
	{
		public int id;
		public int trackVersion;
		public string name;
		public string createdBy;
		public string content;
		public string identifier;
		public string platform;
		public string version;
		public string store;
		public string isClosed;
		public string hasEmail;
		public string dtInsert;
		public string dtUpdate;

		public SharedTrack Clone( )
		{
			return (SharedTrack)MemberwiseClone( );
		}
	}

	private class RedeemCodeEntry
	{
		public string product;
		public bool used;
	}

	#endregion

	#region Variables

	private static readonly object _lock = new object( );

	private static readonly List<string> _statistics = new List<string>( );

	private static readonly Dictionary<int, SharedTrack> _tracks = new Dictionary<int, SharedTrack>( );

	private static int _lastTrackId = 0;

	private static readonly List<string> _contestEmails = new List<string>( );

	private static readonly Dictionary<string, RedeemCodeEntry> _redeemCodes = new Dictionary<string, RedeemCodeEntry>( );

	//fastest ghost by track id
	private static readonly Dictionary<string, string[]> _ghosts = new Dictionary<string, string[]>( );

	private static int _lastGhostId = 0;

	//the coin packs a redeem code may pay, by coins
	private static readonly Dictionary<int, string> _coinPacks = new Dictionary<int, string>
	{
		{ 30000 , "com.galbelor.htr.basic_coins_pack" },
		{ 70000 , "com.galbelor.htr.great_coins_pack" },
		{ 160000 , "com.galbelor.htr.rich__coins_pack" },
		{ 350000 , "com.galbelor.htr.millionaire_coins_pack" },
		{ 1000000 , "com.galbelor.htr.presidential_coins_pack" },
		{ 2000000 , "com.galbelor.htr.supreme_coins_pack" },
	};

	#endregion

	#region Data files

	public static JsonNode LoadDataFile( string fileName )
	{
		return JsonNode.Parse( File.ReadAllText( DataPath( fileName ) ) );
	}

	/// <summary>
	/// A data file of stubs/GameServer/data, beside the GameServer assembly (or the program that
	/// loaded it).
	/// </summary>
	public static string DataPath( string fileName )
	{
		string[] folders =
		{
			Path.GetDirectoryName( typeof( GameServerState ).Assembly.Location ),
			AppContext.BaseDirectory,
		};

		foreach( string folder in folders )
		{
			if( string.IsNullOrEmpty( folder ) )
			{
				continue;
			}

			string path = Path.Combine( folder , "data" , fileName );
			if( File.Exists( path ) )
			{
				return path;
			}
		}

		throw new FileNotFoundException( "server data file not found: data/" + fileName );
	}

	#endregion

	#region Statistics

	public static void AddStatistic( string item )
	{
		lock( _lock )
		{
			_statistics.Add( item );
		}
	}

	public static List<string> StatisticsSnapshot( )
	{
		lock( _lock )
		{
			return new List<string>( _statistics );
		}
	}

	#endregion

	#region Shared tracks

	public static int AddSharedTrack( string name , string createdBy , string design , int trackVersion )
	{
		SharedTrack track = new SharedTrack( );
		track.name = name;
		track.createdBy = createdBy;
		track.content = design;
		track.identifier = string.Empty;
		track.platform = "Android";
		track.version = string.Empty;
		track.store = string.Empty;
		track.isClosed = "0";
		track.hasEmail = "0";

		lock( _lock )
		{
			SaveNewTrack( track );
			track.trackVersion = trackVersion;
			return track.id;
		}
	}

	/// <summary>
	/// SAVE: a new id, version 1.
	/// </summary>
	public static SharedTrack SaveTrack( SharedTrack track )
	{
		lock( _lock )
		{
			SaveNewTrack( track );
			return track.Clone( );
		}
	}

	/// <summary>
	/// UPDATE: the track's new name and design, one version more; null when the id is unknown.
	/// </summary>
	public static SharedTrack UpdateTrack( int id , SharedTrack changes )
	{
		lock( _lock )
		{
			SharedTrack track;
			if( !_tracks.TryGetValue( id , out track ) )
			{
				return null;
			}

			track.name = changes.name;
			track.createdBy = changes.createdBy;
			track.content = changes.content;
			track.platform = changes.platform;
			track.version = changes.version;
			track.store = changes.store;
			track.isClosed = changes.isClosed;
			track.hasEmail = changes.hasEmail;
			track.trackVersion++;
			track.dtUpdate = Now( );

			return track.Clone( );
		}
	}

	/// <summary>
	/// The tracks among "id-version" entries whose version on the server is newer.
	/// </summary>
	public static List<SharedTrack> NewerTracks( IEnumerable<string> idVersions )
	{
		List<SharedTrack> newer = new List<SharedTrack>( );

		lock( _lock )
		{
			foreach( string entry in idVersions )
			{
				string[] parts = entry.Trim( ).Split( '-' );
				int id, version;

				if( parts.Length != 2
					|| !int.TryParse( parts[0] , out id )
					|| !int.TryParse( parts[1] , out version ) )
				{
					continue;
				}

				SharedTrack track;
				if( _tracks.TryGetValue( id , out track ) && track.trackVersion > version )
				{
					newer.Add( track.Clone( ) );
				}
			}
		}

		return newer;
	}

	private static void SaveNewTrack( SharedTrack track )
	{
		_lastTrackId++;
		track.id = _lastTrackId;
		track.trackVersion = 1;
		track.dtInsert = Now( );
		track.dtUpdate = track.dtInsert;
		_tracks[track.id] = track;
	}

	private static string Now( )
	{
		return DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" , CultureInfo.InvariantCulture );
	}

	#endregion

	#region Contest

	public static void AddContestEmail( string email )
	{
		lock( _lock )
		{
			if( !_contestEmails.Contains( email ) )
			{
				_contestEmails.Add( email );
			}
		}
	}

	#endregion

	#region Redeem

	public static void RegisterRedeemCode( string code , int coins )
	{
		string product;
		if( !_coinPacks.TryGetValue( coins , out product ) )
		{
			throw new ArgumentException( "no coin pack of " + coins + " coins" , nameof( coins ) );
		}

		lock( _lock )
		{
			RedeemCodeEntry entry = new RedeemCodeEntry( );
			entry.product = product;
			_redeemCodes[code] = entry;
		}
	}

	/// <summary>
	/// The product the code pays, or null with the refusal's message.
	/// </summary>
	public static string CheckRedeemCode( string code , out string refusal )
	{
		lock( _lock )
		{
			RedeemCodeEntry entry;
			if( code == null || !_redeemCodes.TryGetValue( code , out entry ) )
			{
				refusal = "Invalid redeem code";
				return null;
			}

			if( entry.used )
			{
				refusal = "Redeem code already used";
				return null;
			}

			refusal = null;
			return entry.product;
		}
	}

	/// <summary>
	/// Marks the code used, so it pays once; false with the refusal's message otherwise.
	/// </summary>
	public static bool UseRedeemCode( string code , out string refusal )
	{
		lock( _lock )
		{
			if( CheckRedeemCode( code , out refusal ) == null )
			{
				return false;
			}

			RedeemCodeEntry entry = _redeemCodes[code];
			entry.used = true;
			return true;
		}
	}

	#endregion

	#region Ghosts

	/// <summary>
	/// Gives the run a new id and keeps it when it is the fastest of its track; returns the id.
	/// </summary>
	public static int AddGhost( string[] ghost )
	{
		lock( _lock )
		{
			_lastGhostId++;
			ghost[0] = _lastGhostId.ToString( CultureInfo.InvariantCulture );

			string trackId = ghost[1];
			string[] best;

			if( !_ghosts.TryGetValue( trackId , out best ) || Seconds( ghost[3] ) < Seconds( best[3] ) )
			{
				_ghosts[trackId] = ghost;
			}

			return _lastGhostId;
		}
	}

	public static string[] FastestGhost( string trackId )
	{
		lock( _lock )
		{
			string[] best;
			if( trackId != null && _ghosts.TryGetValue( trackId , out best ) )
			{
				return (string[])best.Clone( );
			}

			return null;
		}
	}

	private static float Seconds( string time )
	{
		// plain seconds ("83.5"), as RecordGameplay sends them
		float seconds;
		if( float.TryParse( time , NumberStyles.Float , CultureInfo.InvariantCulture , out seconds ) )
		{
			return seconds;
		}

		return float.MaxValue;
	}

	#endregion
}
