/*
 * Paged track list result: ListTrackMessageJSON adds the page count, the total track count and a
 * list of TrackInfo entries to the base fields, and ToString dumps them all as text.
 */
using System.Collections;

using System.Text;

public class ListTrackMessageJSON : MessageJSON
{
	/// <summary>
	/// numPages and totalTracks are stored as text from the reply and are never parsed to numbers
	/// here.
	/// </summary>
	public string numPages = string.Empty;

	public string totalTracks = string.Empty;

	/// <summary>
	/// Should hold only TrackInfo items, because ToString casts each one and throws
	/// InvalidCastException on anything else.
	/// </summary>
	public ArrayList listTracks = new ArrayList( );

	public ListTrackMessageJSON() : base()
	{
	}


	/// <summary>
	/// Declared with new, so it runs only through a ListTrackMessageJSON-typed reference; through
	/// MessageJSON or object another version is used. trackVersion is not printed.
	/// </summary>
	public new string ToString()
	{
		StringBuilder builder = new StringBuilder();
		
		builder.Append( base.ToString() ).Append("; numPages = " + numPages).Append("\n")
			.Append("; totalTracks = " + totalTracks).Append("\n");

		for( int i = 0; i < listTracks.Count; i++ )
		{
			TrackInfo info = (TrackInfo)listTracks[i];

			builder.Append("idUserTrack=").Append( info.idUserTrack).Append("\n");
			builder.Append("dtInsert=").Append( info.dtInsert).Append("\n");
			builder.Append("dtUpdate=").Append( info.dtUpdate ).Append("\n");
			builder.Append("createdBy=").Append( info.createdBy ).Append("\n");
			builder.Append("name=").Append( info.name ).Append("\n");
			builder.Append("bestLap=").Append( info.bestLap ).Append("\n");
			builder.Append("identifier=").Append( info.identifier ).Append("\n");
			builder.Append("country=").Append( info.country ).Append("\n");
			builder.Append("content=").Append( info.content ).Append("\n");
			builder.Append("url=").Append( info.url ).Append("\n");
			builder.Append("downloaded=").Append( info.downloaded ).Append("\n");
			builder.Append("ratingAverage=").Append( info.ratingAverage ).Append("\n");
			builder.Append("platform=").Append( info.platform ).Append("\n");
			builder.Append("version=").Append( info.version ).Append("\n");
			builder.Append("trackWinner=").Append( info.trackWinner ).Append("\n");
			builder.Append("###########################\n");
		}

		return builder.ToString();
	}
}

/// <summary>
/// One track entry; every field starts empty, but the parser sets a field to null when its key is
/// missing.
/// </summary>
public class TrackInfo
{
	public string idUserTrack = string.Empty;
	public string dtInsert = string.Empty;
	public string dtUpdate = string.Empty;
	public string createdBy = string.Empty;
	public string name = string.Empty;
	public string bestLap = string.Empty;
	public string identifier = string.Empty;
	public string country = string.Empty;
	public string content = string.Empty;
	public string url = string.Empty;
	public string downloaded = string.Empty;
	public string ratingAverage = string.Empty;
	public string platform = string.Empty;
	public string version = string.Empty;
	public string trackVersion = string.Empty;
	public string trackWinner = string.Empty;
}
