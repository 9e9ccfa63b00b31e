/*
 * Banner list result: BannerMessageJSON adds a list of BannerInfo entries to the base fields, one
 * per banner.
 */
using System.Collections;

public class BannerMessageJSON : MessageJSON
{
	public ArrayList listBanners = new ArrayList( );

	//Constructor
	public BannerMessageJSON() : base()
	{
	}

	/// <summary>
	/// Hides the base method and returns a plain MessageJSON, so listBanners is not carried over.
	/// </summary>
	public new object Clone()
	{
		return base.Clone();
	}

	public new string ToString()
	{
		return base.ToString();
	}
 
}

public class BannerInfo
{
	public string idBanner = string.Empty;
	public string url = string.Empty;
	public string version = string.Empty;
	public string link = string.Empty;
	public string description = string.Empty;
    public string featured = string.Empty;
	
	public UnityEngine.Texture2D image = null;
}
