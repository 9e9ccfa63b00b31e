// Stand-in for Google Mobile Ads' AdSize: only the smart banner size the game asks for.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

		private readonly string sizeName;

		private AdSize(string sizeName)
		{
			this.sizeName = sizeName;
		}

		public override string ToString()
		{
			return sizeName;
		}
	}
}
