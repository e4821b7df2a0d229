// Stand-in for Google Mobile Ads, an ad service that is not rebuilt: an AdView keeps the request it is given
// to load, and no ad is served.
using Android.Content;

namespace Android.Gms.Ads
{
	public class AdView : Android.Views.View
	{
		public AdView(Context context)
		{
		}

		public AdSize AdSize { get; set; }

		public string AdUnitId { get; set; }

		// The request of the last LoadAd.
		public AdRequest Request { get; private set; }

		public void LoadAd(AdRequest request) => Request = request;
	}

	public record AdSize(int Width, int Height)
	{
		public static readonly AdSize Banner = new(320, 50);
	}

	public class AdRequest
	{
		public List<string> TestDevices { get; } = new List<string>();

		public class Builder
		{
			readonly AdRequest _Request = new AdRequest();

			public Builder AddTestDevice(string deviceId)
			{
				_Request.TestDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() => _Request;
		}
	}
}
