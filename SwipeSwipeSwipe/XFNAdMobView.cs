/*
 * A Forms view that holds ad settings: a test flag and an ad unit id, which is fixed when testing.
 */
using Xamarin.Forms;

namespace XamarinFormsEvtetor.Ads
{
	public class XFNAdMobView : View
	{
		public bool IsTest { get; private set; }

		public string AdId { get; private set; }

		public XFNAdMobView(bool test, string adId)
		{
			IsTest = test;
			if (test)
				AdId = "ca-app-pub-3940256099942544/6300978111";
			else
				AdId = adId;
		}
	}
}
