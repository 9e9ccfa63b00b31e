// Stand-in for the game's web server's pages: each path the game's managers post to, answered
// with the JSON keys the game's reply parsers read (src/ParseJSON.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json.Nodes;

internal static class Routes
{
	#region Paths

	public const string BANNERS = "/games/banner/request_list_banners.php";
	public const string STATISTICS = "/games/htr/statistics.php";
	public const string SPECIAL_OFFERS = "/games/htr/special_offers.php";
	public const string SHARE_TRACK = "/games/htr/share_track.php";
	public const string CHECK_TRACK_VERSIONS = "/games/htr/check_track_versions.php";
	public const string CHECK_TRACK_CONTEST = "/games/htr/check_track_contest.php";
	public const string CONTEST_RULES = "/games/htr/contest_rules.php";
	public const string REDEEM = "/games/htr/redeem.php";
	public const string REDEEM_DONE = "/games/htr/redeem_done.php";
	public const string GHOST_UPLOAD = "/games/htr/ghost_upload.php";
	public const string GHOST_DOWNLOAD = "/games/htr/ghost_download.php";

	#endregion

	public static Reply Handle( string path , Dictionary<string, string> fields )
	{
		if( path.EndsWith( ".png" , StringComparison.OrdinalIgnoreCase ) )
		{
			// every image the banner list points at is a blank one
			Reply image = new Reply( );
			image.contentType = "image/png";
			image.body = File.ReadAllBytes( GameServerState.DataPath( "blank.png" ) );
			return image;
		}

		switch( path )
		{
			case BANNERS: return DataList( "banners.json" , "arrBannerInfo" );
			case STATISTICS: return Statistic( fields );
			case SPECIAL_OFFERS: return DataList( "special_offers.json" , "arrSpecialOfferInfo" );
			case SHARE_TRACK: return ShareTrack( fields );
			case CHECK_TRACK_VERSIONS: return CheckTrackVersions( fields );
			case CHECK_TRACK_CONTEST: return CheckTrackContest( );
			case CONTEST_RULES: return ContestRules( fields );
			case REDEEM: return Redeem( fields );
			case REDEEM_DONE: return RedeemDone( fields );
			case GHOST_UPLOAD: return GhostUpload( fields );
			case GHOST_DOWNLOAD: return GhostDownload( fields );
		}

		Reply notFound = Reply.Json( "{\"error\":1,\"msgError\":\"NOT FOUND\"}" );
		notFound.status = 404;
		return notFound;
	}

	#region Pages

	// the banners and the special offers: the list its data file holds under that key
	private static Reply DataList( string file , string key )
	{
		JsonObject reply = Message( 0 , string.Empty );
		reply[key] = GameServerState.LoadDataFile( file )[key].DeepClone( );
		return Reply.Json( reply.ToJsonString( ) );
	}

	private static Reply Statistic( Dictionary<string, string> fields )
	{
		// the game escapes the item once more before the form encodes it
		string item = Field( fields , "scene_item" );
		item = Uri.UnescapeDataString( item.Replace( "+" , " " ) );

		GameServerState.AddStatistic( item );
		Console.WriteLine( "[server] statistic: " + item );

		return Ok( );
	}

	private static Reply ShareTrack( Dictionary<string, string> fields )
	{
		GameServerState.SharedTrack track = new GameServerState.SharedTrack( );
		track.name = Field( fields , "name" );
		track.createdBy = Field( fields , "userName" );
		track.content = Field( fields , "content" );
		track.identifier = Field( fields , "identifier" );
		track.platform = Field( fields , "platform" );
		track.version = Field( fields , "version" );
		track.store = Field( fields , "store" );
		track.isClosed = Field( fields , "isClosed" );
		track.hasEmail = Field( fields , "hasEmail" );

		string action = Field( fields , "action" );
		GameServerState.SharedTrack saved;

		if( action == "SAVE" )
		{
			saved = GameServerState.SaveTrack( track );
		}
		else if( action == "UPDATE" )
		{
			int id;
			int.TryParse( Field( fields , "id" ) , out id );
			saved = GameServerState.UpdateTrack( id , track );
			if( saved == null )
			{
				return Error( 1 , "Track not found" );
			}
		}
		else
		{
			return Error( 1 , "Unknown action" );
		}

		JsonObject reply = Message( 0 , string.Empty );
		reply["id"] = saved.id.ToString( );
		reply["trackVersion"] = saved.trackVersion;
		return Reply.Json( reply.ToJsonString( ) );
	}

	private static Reply CheckTrackVersions( Dictionary<string, string> fields )
	{
		string list = Field( fields , "tracks" );
		List<GameServerState.SharedTrack> newer = GameServerState.NewerTracks( list.Split( ',' , StringSplitOptions.RemoveEmptyEntries ) );

		JsonArray tracks = new JsonArray( );
		foreach( GameServerState.SharedTrack track in newer )
		{
			JsonObject info = new JsonObject( );
			info["idUserTrack"] = track.id.ToString( );
			info["dtInsert"] = track.dtInsert;
			info["dtUpdate"] = track.dtUpdate;
			info["createdBy"] = track.createdBy;
			info["name"] = track.name;
			info["bestLap"] = "0";
			info["identifier"] = track.identifier;
			info["country"] = string.Empty;
			info["content"] = track.content;
			info["url"] = string.Empty;
			info["downloaded"] = "0";
			info["ratingAverage"] = "0";
			info["platform"] = track.platform;
			info["version"] = track.version;
			info["trackVersion"] = track.trackVersion.ToString( );
			tracks.Add( info );
		}

		JsonObject reply = Message( 0 , string.Empty );
		reply["numPages"] = "1";
		reply["totalTracks"] = newer.Count.ToString( );
		reply["arrTrackInfo"] = tracks;
		return Reply.Json( reply.ToJsonString( ) );
	}

	private static Reply CheckTrackContest( )
	{
		// whether a contest runs is the data file's; with none the answer is a refusal
		if( !(bool)GameServerState.LoadDataFile( "contest.json" )["running"] )
		{
			return Error( 1 , "No contest running" );
		}

		return Ok( );
	}

	private static Reply ContestRules( Dictionary<string, string> fields )
	{
		string email = Field( fields , "email" );
		if( email.IndexOf( '@' ) <= 0 )
		{
			return Error( 1 , "Invalid email" );
		}

		GameServerState.AddContestEmail( email );
		return Ok( );
	}

	private static Reply Redeem( Dictionary<string, string> fields )
	{
		string refusal;
		Console.WriteLine( "[server] redeem: " + Field( fields , "code" ) + ", player state " + Field( fields , "playerState" ) );
		string product = GameServerState.CheckRedeemCode( Field( fields , "code" ) , out refusal );

		if( product == null )
		{
			return Error( 1 , refusal );
		}

		JsonObject reply = Message( 0 , string.Empty );
		reply["userName"] = Field( fields , "email" );
		reply["product"] = product;
		return Reply.Json( reply.ToJsonString( ) );
	}

	private static Reply RedeemDone( Dictionary<string, string> fields )
	{
		string refusal;
		if( !GameServerState.UseRedeemCode( Field( fields , "code" ) , out refusal ) )
		{
			return Error( 1 , refusal );
		}

		return Ok( );
	}

	private static Reply GhostUpload( Dictionary<string, string> fields )
	{
		string[] ghost = new string[11];
		for( int i = 0 ; i < ghost.Length ; i++ )
		{
			ghost[i] = Field( fields , "ghost_" + i );
		}

		int id = GameServerState.AddGhost( ghost );

		JsonObject reply = new JsonObject( );
		reply["error"] = 0;
		reply["id"] = id;
		return Reply.Json( reply.ToJsonString( ) );
	}

	private static Reply GhostDownload( Dictionary<string, string> fields )
	{
		string[] ghost = GameServerState.FastestGhost( Field( fields , "trackID" ) );

		if( ghost == null )
		{
			return Error( 1 , "NO GHOST" );
		}

		JsonArray array = new JsonArray( );
		foreach( string value in ghost )
		{
			array.Add( value );
		}

		JsonObject reply = new JsonObject( );
		reply["error"] = 0;
		reply["ghost"] = array;
		return Reply.Json( reply.ToJsonString( ) );
	}

	#endregion

	#region Helpers

	private static string Field( Dictionary<string, string> fields , string name )
	{
		string value;
		return fields.TryGetValue( name , out value ) ? value : string.Empty;
	}

	private static JsonObject Message( int error , string msgError )
	{
		JsonObject message = new JsonObject( );
		message["error"] = error;
		message["msgError"] = msgError;
		return message;
	}

	private static Reply Ok( )
	{
		return Reply.Json( Message( 0 , string.Empty ).ToJsonString( ) );
	}

	private static Reply Error( int error , string msgError )
	{
		return Reply.Json( Message( error , msgError ).ToJsonString( ) );
	}

	#endregion
}
