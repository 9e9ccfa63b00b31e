// Stand-in for Google Mobile Ads' AdPosition: where a banner sits on the screen.
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		TopLeft,
	}
}
