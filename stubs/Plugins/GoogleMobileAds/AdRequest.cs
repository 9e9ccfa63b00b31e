// Stand-in for Google Mobile Ads' AdRequest and its Builder: it only keeps what the game puts in.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public List<string> Keywords = new List<string>();
		public Dictionary<string, string> Extras = new Dictionary<string, string>();
		public bool ChildDirectedTreatment;

		public class Builder
		{
			private readonly AdRequest request = new AdRequest();

			public Builder AddKeyword(string keyword)
			{
				request.Keywords.Add(keyword);
				return this;
			}

			public Builder AddExtra(string key, string value)
			{
				request.Extras[key] = value;
				return this;
			}

			public Builder TagForChildDirectedTreatment(bool tag)
			{
				request.ChildDirectedTreatment = tag;
				return this;
			}

			public AdRequest Build()
			{
				return request;
			}
		}
	}
}
