using System.Globalization;

/// <summary>
/// A custom track's info kept as a fixed string array, so it is stored and restored as a whole with
/// PlayerPrefsX.SetStringArray / GetStringArray.
/// </summary>
public class CustomTrackInfo
{
	//index of each field in the stored array
	private const int trackNameIdx = 0;
	
	private const int trackDesignIdx = 1;
	
	private const int bestLapIdx = 2;
	
	private const int isPlayerIdx = 3;
	
	private const int isClosedIdx = 4;
	
	private const int isSharedIdx = 5;
	
	private const int trackIDIdx = 6;
	
	private const int trackVersionIdx = 7;
	
	private const int usernameIdx = 8;
	
	private const int totalDownloadsIdx = 9;
	
	/// <summary>
	/// Order of these indices is the storage layout; changing them misreads arrays saved earlier.
	/// </summary>
	private const int rateAverageIdx = 10;
	
	/// <summary>
	/// Must stay one past the highest index.
	/// </summary>
	private const int infoLength = 11;
	
	private string[] infoList = null;
	
	public CustomTrackInfo()
	{
		infoList = new string[infoLength];
		
		infoList[trackNameIdx] = string.Empty;
		
		infoList[trackDesignIdx] = string.Empty;
		
		infoList[bestLapIdx] = "0";
		
		infoList[isPlayerIdx] = "0";
		
		infoList[isClosedIdx] = "0";
		
		infoList[isSharedIdx] = "0";
		
		// -1 marks a track the server has not given an id yet.
		infoList[trackIDIdx] = "-1";
		
		infoList[trackVersionIdx] = "0";
		
		infoList[usernameIdx] = string.Empty;
		
		infoList[totalDownloadsIdx] = "0";
		
		infoList[rateAverageIdx] = "0";
	}
	
	/// <summary>
	/// Keeps the given array itself, so outside changes to it show here. A shorter array (or none)
	/// is copied over the defaults first, so every field can be read.
	/// </summary>
	public CustomTrackInfo(string[] prefs) : this()
	{
		if (prefs != null && prefs.Length >= infoLength)
		{
			infoList = prefs;
		}
		else if (prefs != null)
		{
			prefs.CopyTo(infoList, 0);
		}
	}
	
	public string TrackName
	{
		get
		{
			return infoList[trackNameIdx];
		}
		
		set
		{
			infoList[trackNameIdx] = value;
		}
	}
	
	public string TrackDesign
	{
		get
		{
			return infoList[trackDesignIdx];
		}
		
		set
		{
			infoList[trackDesignIdx] = value;
		}
	}
	
	public float BestLap
	{
		get
		{
			float valor;
			float.TryParse(infoList[bestLapIdx], NumberStyles.Float, CultureInfo.InvariantCulture, out valor);
			return valor;
		}
		
		set
		{
			infoList[bestLapIdx] = value.ToString("R", CultureInfo.InvariantCulture);
		}
	}
	
	public bool IsPlayer
	{
		get
		{
			return infoList[isPlayerIdx] == "1";
		}
		
		set
		{
			infoList[isPlayerIdx] = value ? "1" : "0";
		}
	}
	
	public bool IsClosed
	{
		get
		{
			return infoList[isClosedIdx] == "1";
		}
		
		set
		{
			infoList[isClosedIdx] = value ? "1" : "0";
		}
	}
	
	public bool IsShared
	{
		get
		{
			return infoList[isSharedIdx] == "1";
		}
		
		set
		{
			infoList[isSharedIdx] = value ? "1" : "0";
		}
	}
	
	public int TrackID
	{
		get
		{
			int valor;
			int.TryParse(infoList[trackIDIdx], out valor);
			return valor;
		}
		
		set
		{
			infoList[trackIDIdx] = value.ToString();
		}
	}
	
	public int TrackVersion
	{
		get
		{
			int valor;
			int.TryParse(infoList[trackVersionIdx], out valor);
			return valor;
		}
		
		set
		{
			infoList[trackVersionIdx] = value.ToString();
		}
	}
	
	public string Username
	{
		get
		{
			return infoList[usernameIdx];
		}
		
		set
		{
			infoList[usernameIdx] = value;
		}
	}
	
	public string TotalDownloads
	{
		get
		{
			return infoList[totalDownloadsIdx];
		}
		
		set
		{
			infoList[totalDownloadsIdx] = value;
		}
	}
	
	public int RateAverage
	{
		get
		{
			int valor;
			int.TryParse(infoList[rateAverageIdx], out valor);
			return valor;
		}
		
		set
		{
			infoList[rateAverageIdx] = value.ToString();
		}
	}
	
	public string[] ToStringArray ()
	{
		// Returns the live array, not a copy; changes to it alter this object.
		return infoList;
	}
}
