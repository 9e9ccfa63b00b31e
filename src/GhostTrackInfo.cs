/// <summary>
/// Keeps one ghost record as an 11-slot string array, and each property reads or writes the slot
/// named by its index constant, with slot number in slot 9 and raw data in slot 10. The
/// parameterless constructor fills every slot, GhostId with "-1" and the rest with empty strings.
/// The array constructor adopts the caller's array as is, with no copy and no length check, so an
/// array shorter than 11 makes some property calls throw IndexOutOfRangeException. ToStringArray
/// hands back that same array, so edits through it and through the properties affect each other.
/// ToString lists every field except RawData.
/// </summary>
public class GhostTrackInfo
{
	//index used to indentify ghost data info
	private const int ghostIDIdx = 0;
	
	private const int trackIDIdx = 1;
	
	private const int playerNameIdx = 2;
	
	private const int totalTimeIdx = 3;
	
	private const int countryIdx = 4;
	
	private const int idCarIdx = 5;
	
	private const int idEngineIdx = 6;
	
	private const int idChassiIdx = 7;
	
	private const int idTireIdx = 8;
	
	private const int slotNumberIdx = 9;
	
	private const int rawDataIdx = 10;
	
	private const int infoLength = 11;
	
	private string[] infoList = null;
	
	public GhostTrackInfo()
	{
		infoList = new string[infoLength];
		
		infoList[ghostIDIdx] = "-1";
		
		infoList[trackIDIdx] = string.Empty;
		
		infoList[playerNameIdx] = string.Empty;
		
		infoList[totalTimeIdx] = string.Empty;
		
		infoList[countryIdx] = string.Empty;
		
		infoList[idCarIdx] = string.Empty;
		
		infoList[idEngineIdx] = string.Empty;
		
		infoList[idChassiIdx] = string.Empty;
		
		infoList[idTireIdx] = string.Empty;
		
		infoList[slotNumberIdx] = string.Empty;
		
		infoList[rawDataIdx] = string.Empty;
	}
	
	public GhostTrackInfo(string[] prefs)
	{
		infoList = prefs;
	}
	
	public string GhostId
	{
		get
		{
			return infoList[ghostIDIdx];
		}
		
		set
		{
			infoList[ghostIDIdx] = value;
		}
	}
	
	public string IdTrack
	{
		get
		{
			return infoList[trackIDIdx];
		}
		
		set
		{
			infoList[trackIDIdx] = value;
		}
	}
	
	public string PlayerName
	{
		get
		{
			return infoList[playerNameIdx];
		}
		
		set
		{
			infoList[playerNameIdx] = value;
		}
	}
	
	public string TotalTime
	{
		get
		{
			return infoList[totalTimeIdx];
		}
		
		set
		{
			infoList[totalTimeIdx] = value;
		}
	}
	
	public string Country
	{
		get
		{
			return infoList[countryIdx];
		}
		
		set
		{
			infoList[countryIdx] = value;
		}
	}
	
	public string IdCar
	{
		get
		{
			return infoList[idCarIdx];
		}
		
		set
		{
			infoList[idCarIdx] = value;
		}
	}
	
	public string IdEngine
	{
		get
		{
			return infoList[idEngineIdx];
		}
		
		set
		{
			infoList[idEngineIdx] = value;
		}
	}
	
	public string IdChassi
	{
		get
		{
			return infoList[idChassiIdx];
		}
		
		set
		{
			infoList[idChassiIdx] = value;
		}
	}
	
	public string IdTire
	{
		get
		{
			return infoList[idTireIdx];
		}
		
		set
		{
			infoList[idTireIdx] = value;
		}
	}
	
	public string RawData
	{
		get
		{
			return infoList[rawDataIdx];
		}
		
		set
		{
			infoList[rawDataIdx] = value;
		}
	}
	
	public string SlotNumber
	{
		get
		{
			return infoList[slotNumberIdx];
		}
		
		set
		{
			infoList[slotNumberIdx] = value;
		}
	}

	public override string ToString ()
	{
		return string.Format ("GhostTrackInfo:\nGhostId={0}\nIdTrack={1}\nPlayerName={2}\nTotalTime={3}\nCountry={4}\nIdCar={5}\nIdEngine={6}\nIdChassi={7}\nIdTire={8}\nSlotNumber={9}", GhostId, IdTrack, PlayerName, TotalTime, Country, IdCar, IdEngine, IdChassi, IdTire, SlotNumber);
	}
	
	public string[] ToStringArray ()
	{
		return infoList;
	}
}
