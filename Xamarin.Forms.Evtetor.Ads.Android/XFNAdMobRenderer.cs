/*
 * Shows the shared XFNAdMobView as an Android banner ad: on first attach it builds an AdView from
 * the view's ad id, loads a request (with a test device when IsTest is set), and makes it the
 * native control.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Gms.Ads;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(XamarinFormsEvtetor.Ads.XFNAdMobView), typeof(XamarinFormsEvtetor.Ads.Android.XFNAdMobRenderer))]

namespace XamarinFormsEvtetor.Ads.Android
{
    public class XFNAdMobRenderer : ViewRenderer<XFNAdMobView, AdView>
    {
        public XFNAdMobRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<XFNAdMobView> e)
        {
            base.OnElementChanged(e);

            // Control stays null until SetNativeControl runs, so the banner is built and loaded
            // only once.
            if(Control == null)
            {
                var view = e.NewElement;

                var adView = new AdView(Context);
                adView.AdSize = AdSize.Banner;
                adView.AdUnitId = view.AdId;

                var adRequest = new AdRequest.Builder();

                if(view.IsTest)
                {
                    adRequest.AddTestDevice("YOUR_TEST_DEVICE_ID");
                }

                var ad = adRequest.Build();

                adView.LoadAd(ad);

                // Copies the banner's size to the shared view so Forms layout reserves matching
                // space.
                view.WidthRequest = AdSize.Banner.Width;
                view.HeightRequest = AdSize.Banner.Height;

                SetNativeControl(adView);
            }
        }
    }
}
