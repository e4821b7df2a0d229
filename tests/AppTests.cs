/*
 * xUnit tests drive SwipeSwipeSwipe through the Phone host and check what the page shows: the
 * launch screen, swipes and drags, counters saved on sleep and loaded on start and resume, the ad
 * renderer, the test page's layout and the Util helpers. xUnit makes a new instance for each test,
 * so each test starts from a fresh app laid out on a fresh data folder. Phone and
 * Application.Current are static, so tests run one at a time.
 */
using Android.App;
using Android.Gms.Ads;
using SwipeSwipeSwipe;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XamarinFormsEvtetor.Ads;
using Xunit;

// The tests share Application.Current and the data folder: one at a time, each on an empty folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AppTests
{
	public AppTests()
	{
		// This must come before Phone.Start: on Unix, .NET takes LocalApplicationData from
		// XDG_DATA_HOME, so each test's memory.dat lands in a new empty folder.
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
		Phone.Start();
		// This lays the page out at 360x640, so Width and Height hold real sizes before any test
		// reads them.
		Phone.Screen();
	}

	static IEnumerable<VisualElement> Elements => Phone.Elements(Phone.App.MainPage);

	static string Labels() => string.Join(" ", Elements.OfType<Label>().Select(label => label.Text));

	static StackLayout AdArea => Elements.OfType<StackLayout>().Single(area => area.BackgroundColor == Color.Gray);

	[Fact]
	public void LaunchShowsCountersVersionImagesAndAdView()
	{
		Assert.Equal("0 0 0 0 v 1.1", Labels());
		Assert.Equal(4, Elements.OfType<Image>().Count(image => image.Source.Stream() != null));
		Assert.IsType<XFNAdMobView>(AdArea.Children.Single());
	}

	[Fact]
	public void SwipesCountTheirDirectionShortAndCanceledDragsDoNot()
	{
		var area = Elements.OfType<AbsoluteLayout>().Single();
		var (box, mask) = (area.Children[0], area.Children[1]);
		Assert.Equal((360, 580), (box.Width, box.Height));
		(double X, double Y, string Labels, double MaskX, double MaskY)[] swipes =
			[(100, 0, "0 0 1 0", 360, 0), (0, -80, "0 1 1 0", 0, -580), (-70, 10, "1 1 1 0", -360, 0), (5, 65, "1 1 1 1", 0, 580), (64, 0, "1 1 1 1", 0, 580)];
		foreach (var swipe in swipes)
		{
			var colours = (area.BackgroundColor, box.BackgroundColor);
			Phone.Pan(swipe.X, swipe.Y);
			Assert.Equal(swipe.Labels + " v 1.1", Labels());
			Assert.Equal(swipe.X == 64 ? colours : (colours.Item2, colours.Item1), (area.BackgroundColor, box.BackgroundColor));
			Assert.Equal((swipe.MaskX, swipe.MaskY, 0.0, 0.0), (mask.TranslationX, mask.TranslationY, box.TranslationX, box.TranslationY));
		}
		var view = Elements.OfType<ContentView>().Single();
		var pan = (PanGestureRecognizer)view.GestureRecognizers.Single();
		// A running drag moves the box with the finger, and a cancel puts it back without
		// counting.
		pan.SendPan(view, GestureStatus.Running, 40, -200);
		Assert.Equal((40.0, -200.0), (box.TranslationX, box.TranslationY));
		pan.SendPan(view, GestureStatus.Canceled, 0, 0);
		Assert.Equal(("1 1 1 1 v 1.1", 0.0, 0.0), (Labels(), box.TranslationX, box.TranslationY));
	}

	[Fact]
	public void SleepSavesCountersStartAndResumeLoadThem()
	{
		Phone.Pan(100, 0);
		Phone.Pan(0, 100);
		Phone.App.SendSleep();
		var path = Util.GetLocalPath("memory.dat");
		Assert.Equal(["Version\t1", "Dummy\t0", "SwipeLeft\t0", "SwipeUp\t0", "SwipeRight\t1", "SwipeDown\t1"], File.ReadAllLines(path));
		// Start builds a new App, which shows the counters that sleep saved.
		Phone.Start();
		Assert.Equal("0 0 1 1 v 1.1", Labels());
		File.WriteAllLines(path, ["Unknown\t9", "SwipeLeft\t5", "SwipeUp\t6"]);
		// Resume reads the file again: the unknown key is ignored, and the counters the file does
		// not name keep their values.
		Phone.App.SendResume();
		Assert.Equal("5 6 1 1 v 1.1", Labels());
	}

	[Fact]
	public void RendererGivesTheAdViewALoadedBanner()
	{
		var view = (XFNAdMobView)AdArea.Children[0];
		var ad = (AdView)Phone.Renderers[view].View;
		Assert.Equal(("ca-app-pub-0000000000000000/0000000000", AdSize.Banner, 320.0, 50.0, 50.0), (ad.AdUnitId, ad.AdSize, view.WidthRequest, view.HeightRequest, AdArea.Height));
		Assert.Empty(ad.Request.TestDevices);
		// Passing true gives the test ad unit and a single test device in the request.
		var test = (AdView)Platform.CreateRendererWithContext(new XFNAdMobView(true, "unused"), new Activity()).View;
		Assert.Equal(("ca-app-pub-3940256099942544/6300978111", "YOUR_TEST_DEVICE_ID"), (test.AdUnitId, test.Request.TestDevices.Single()));
	}

	[Fact]
	public void TestPageShowsRedAreaOverGreyStrip()
	{
		var page = new TestPage();
		page.Layout(0, 0, 360, 640);
		var rows = ((Grid)page.Content).Children;
		Assert.Equal((Color.Red, 624.0, Color.Gray, 16.0), (rows[0].BackgroundColor, rows[0].Height, rows[1].BackgroundColor, rows[1].Height));
	}

	[Fact]
	public void ClampAndRandomRangeStayInRange()
	{
		var (low, high) = (-1.0, 7.5);
		Util.Clamp(ref low, 0.0, 2.0);
		Util.Clamp(ref high, 0.0, 2.0);
		Assert.Equal((1, 5, 3, 0.0, 2.0), (Util.Clamp(-2, 1, 5), Util.Clamp(9, 1, 5), Util.Clamp(3, 1, 5), low, high));
		var random = new Random(1);
		for (var i = 0; i < 100; i++)
		{
			// The integer range leaves out its upper bound, while the double range stays within
			// both ends.
			Assert.InRange(Util.RandomRange(random, 3, 6), 3, 5);
			Assert.InRange(Util.RandomRange(random, -1.0, 1.0), -1.0, 1.0);
		}
	}
}
