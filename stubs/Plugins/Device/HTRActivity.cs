// Stand-in for the game's Android activity, Java class "com.galbelor.htr.HTRActivity" (reached
// through AndroidJavaClass): the device's country and user name, read from this machine.
using System;
using System.Globalization;

public class HTRActivity
{
	private static HTRActivity instance;

	// The machine's user name; a test may set a longer one.
	public static string UserName = Environment.UserName;

	public static HTRActivity GetInstance_HTRActivity()
	{
		if (instance == null)
			instance = new HTRActivity();
		return instance;
	}

	public string getLocaleCountryCode()
	{
		try
		{
			string code = RegionInfo.CurrentRegion.TwoLetterISORegionName;
			if (!string.IsNullOrEmpty(code) && code != "IV")
				return code;
		}
		catch (Exception)
		{
		}
		return "US";
	}

	public string getUserName()
	{
		return UserName;
	}
}
