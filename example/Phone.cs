// The start: it does the phone's part and no more. It makes the local data folder (a phone has it), loads the
// app's assemblies, creates the App, has the platform render it, lays it out on a 360x640 screen and prints it.
// Each line on standard input is then a touch or a lifecycle event (see README.md).
using System.Reflection;
using System.Text;
using Android.App;
using Android.Gms.Ads;
using SwipeSwipeSwipe;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

public static class Phone
{
	public static App App { get; private set; }

	public static readonly Dictionary<VisualElement, IVisualElementRenderer> Renderers = new Dictionary<VisualElement, IVisualElementRenderer>();

	public static void Start()
	{
		Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
		// This assembly's ExportRenderer attribute gives the ad view its renderer; without it
		// loaded, the ad view maps to null.
		Assembly.Load("Xamarin.Forms.Evtetor.Ads.Android");
		App = new App();
		App.SendStart();
		var context = new Activity();
		foreach (var element in Elements(App.MainPage))
		{
			// Assignment, not Add, so a second Start replaces the renderers instead of throwing on
			// duplicate keys.
			Renderers[element] = Platform.CreateRendererWithContext(element, context);
		}
	}

	/// <summary>
	/// Pre-order: the root first, then each child's subtree in turn.
	/// </summary>
	public static IEnumerable<VisualElement> Elements(VisualElement root) => root.LogicalChildren.SelectMany(Elements).Prepend(root);

	// A finger's drag over the view that holds the pan recognizer; a phone ends it with totals of 0.
	public static void Pan(double totalX, double totalY, GestureStatus end = GestureStatus.Completed)
	{
		foreach (var view in Elements(App.MainPage).OfType<View>())
		{
			foreach (var pan in view.GestureRecognizers.OfType<PanGestureRecognizer>())
			{
				// Every view with a pan recognizer gets the whole drag, with the same totals.
				pan.SendPan(view, GestureStatus.Started, 0, 0);
				pan.SendPan(view, GestureStatus.Running, totalX, totalY);
				pan.SendPan(view, end, 0, 0);
			}
		}
	}

	public static string Screen()
	{
		// Laid out on every print, so sizes changed by events show.
		App.MainPage.Layout(0, 0, 360, 640);
		var text = new StringBuilder();
		Print(App.MainPage, "", text);
		return text.ToString();
	}

	// Each element under its parent: kind, position, size, background colour and translation.
	static void Print(VisualElement element, string indent, StringBuilder text)
	{
		text.Append($"{indent}{element.GetType().Name} at {element.X},{element.Y} size {element.Width}x{element.Height} {element.BackgroundColor} moved {element.TranslationX},{element.TranslationY}");
		if (element is Label label)
		{
			text.Append($" \"{label.Text}\"");
		}
		if (element is Image image)
		{
			// Stream() opens a new stream each time; it is disposed once its length is read.
			using var stream = image.Source?.Stream();
			text.Append(stream == null ? " missing" : $" {stream.Length} bytes");
		}
		text.AppendLine();
		if (Renderers.GetValueOrDefault(element)?.View is AdView ad)
		{
			var request = ad.Request == null ? "no request" : $"loaded request, test devices [{string.Join(", ", ad.Request.TestDevices)}]";
			text.AppendLine($"{indent}  AdView {ad.AdUnitId} size {ad.AdSize.Width}x{ad.AdSize.Height} {request}");
		}
		foreach (var child in element.LogicalChildren)
		{
			Print(child, indent + "  ", text);
		}
	}

	static void Main()
	{
		Start();
		Console.Write(Screen());
		for (string line; (line = Console.ReadLine()) != null;)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (words.FirstOrDefault())
			{
				case "pan" when words.Length == 3 && double.TryParse(words[1], out var x) && double.TryParse(words[2], out var y):
					Pan(x, y);
					break;
				case "sleep":
					App.SendSleep();
					break;
				case "resume":
					App.SendResume();
					break;
				default:
					// Unknown or malformed lines, such as "pan 10", print nothing.
					continue;
			}
			Console.WriteLine($"-- {line}");
			Console.Write(Screen());
		}
	}
}
