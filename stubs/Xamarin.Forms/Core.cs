// Stand-in for Xamarin.Forms, which no registry here serves: the application, the views and layouts and the
// bindings that SwipeSwipeSwipe uses, with a plain layout in place of the platform's measuring.
using System.Buffers.Binary;
using System.ComponentModel;
using System.Reflection;

namespace Xamarin.Forms
{
	public class Application
	{
		public static Application Current { get; private set; }

		public Page MainPage { get; set; }

		public Application()
		{
			Current = this;
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnSleep()
		{
		}

		protected virtual void OnResume()
		{
		}

		// The host's way in: the phone sends these as the app starts, goes to the background and comes back.
		public void SendStart() => OnStart();

		public void SendSleep() => OnSleep();

		public void SendResume() => OnResume();
	}

	public class VisualElement
	{
		object _BindingContext;

		internal readonly List<Binding> Bindings = new List<Binding>();

		public event EventHandler SizeChanged;

		public double X { get; private set; }

		public double Y { get; private set; }

		public double Width { get; private set; } = -1;

		public double Height { get; private set; } = -1;

		public double WidthRequest { get; set; } = -1;

		public double HeightRequest { get; set; } = -1;

		public double MinimumHeightRequest { get; set; } = -1;

		public double TranslationX { get; set; }

		public double TranslationY { get; set; }

		public Color BackgroundColor { get; set; }

		public virtual IEnumerable<VisualElement> LogicalChildren => [];

		// Children take the context of their parent.
		public object BindingContext
		{
			get => _BindingContext;
			set
			{
				_BindingContext = value;
				foreach (var binding in Bindings)
				{
					binding.Apply();
				}
				// Each child's context is overwritten, even one set on the child itself, unlike
				// Xamarin.Forms, which keeps a context set directly on an element.
				foreach (var child in LogicalChildren)
				{
					child.BindingContext = value;
				}
			}
		}

		public void Layout(double x, double y, double width, double height)
		{
			X = x;
			Y = y;
			if (Width != width || Height != height)
			{
				Width = width;
				Height = height;
				SizeChanged?.Invoke(this, EventArgs.Empty);
			}
			LayoutChildren(width, height);
		}

		protected virtual void LayoutChildren(double width, double height)
		{
		}

		// The size asked for: the requests, else what the content needs; at least the minimum height.
		internal (double Width, double Height) Measure()
		{
			var size = Natural();
			return (WidthRequest >= 0 ? WidthRequest : size.Width, Math.Max(HeightRequest >= 0 ? HeightRequest : size.Height, MinimumHeightRequest));
		}

		protected virtual (double Width, double Height) Natural() => (0, 0);

		// Lays the element out in a cell, keeping the size it requests.
		internal void Place(double x, double y, double width, double height)
		{
			Layout(x, y, WidthRequest >= 0 ? WidthRequest : width, HeightRequest >= 0 ? HeightRequest : height);
		}
	}

	public class View : VisualElement
	{
		internal int Row;

		public IList<GestureRecognizer> GestureRecognizers { get; } = new List<GestureRecognizer>();

		public LayoutOptions HorizontalOptions { get; set; }

		public LayoutOptions VerticalOptions { get; set; }
	}

	public class Page : VisualElement
	{
		public string Title { get; set; }
	}

	public class ContentPage : Page
	{
		public View Content { get; set; }

		public override IEnumerable<VisualElement> LogicalChildren => Content == null ? [] : [Content];

		protected override void LayoutChildren(double width, double height) => Content?.Place(0, 0, width, height);
	}

	public class ContentView : View
	{
		public View Content { get; set; }

		public override IEnumerable<VisualElement> LogicalChildren => Content == null ? [] : [Content];

		protected override void LayoutChildren(double width, double height) => Content?.Place(0, 0, width, height);
	}

	public abstract class Layout : View
	{
		public IList<View> Children { get; } = new List<View>();

		public bool IsClippedToBounds { get; set; }

		public override IEnumerable<VisualElement> LogicalChildren => Children;
	}

	public class Grid : Layout
	{
		public double RowSpacing { get; set; } = 6;

		public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();

		public static void SetRow(View view, int row) => view.Row = row;

		// Auto rows take their tallest child's request, the star rows share what is left.
		protected override void LayoutChildren(double width, double height)
		{
			var heights = RowDefinitions.Select((row, i) => row.Height == GridLength.Auto ? Children.Where(c => c.Row == i).Max(c => (double?)c.Measure().Height) ?? 0 : -1).ToArray();
			// Every star row gets an equal share, since star rows here carry no weight, unlike
			// Xamarin.Forms, where a star length has a factor.
			var star = (height - heights.Where(h => h >= 0).Sum() - RowSpacing * (heights.Length - 1)) / heights.Count(h => h < 0);
			double top = 0;
			for (var i = 0; i < heights.Length; i++)
			{
				var rowHeight = heights[i] < 0 ? star : heights[i];
				foreach (var child in Children.Where(c => c.Row == i))
				{
					child.Place(0, top, width, rowHeight);
				}
				top += rowHeight + RowSpacing;
			}
		}
	}

	public class RowDefinition
	{
		public GridLength Height { get; set; }
	}

	public class AbsoluteLayout : Layout
	{
		protected override void LayoutChildren(double width, double height)
		{
			foreach (var child in Children)
			{
				var size = child.Measure();
				child.Layout(0, 0, size.Width, size.Height);
			}
		}
	}

	public class StackLayout : Layout
	{
		public StackOrientation Orientation { get; set; }

		bool Horizontal => Orientation == StackOrientation.Horizontal;

		protected override (double Width, double Height) Natural()
		{
			var sizes = Children.Select(c => c.Measure()).Append((0, 0)).ToList();
			return Horizontal ? (sizes.Sum(s => s.Width), sizes.Max(s => s.Height)) : (sizes.Max(s => s.Width), sizes.Sum(s => s.Height));
		}

		// The children one after another, across or down, each as long as it asks.
		protected override void LayoutChildren(double width, double height)
		{
			// Children sit edge to edge, unlike Xamarin.Forms, whose StackLayout leaves a Spacing
			// of 6 between them by default.
			double offset = 0;
			foreach (var child in Children)
			{
				var size = child.Measure();
				if (Horizontal)
				{
					child.Place(offset, 0, size.Width, height);
					offset += size.Width;
				}
				else
				{
					child.Place(0, offset, width, size.Height);
					offset += size.Height;
				}
			}
		}
	}

	public class BoxView : View
	{
	}

	public class Image : View
	{
		public ImageSource Source { get; set; }

		// The picture's own size, from its PNG header.
		protected override (double Width, double Height) Natural()
		{
			using var stream = Source?.Stream();
			var header = new byte[24];
			if (stream == null || stream.ReadAtLeast(header, 24, false) < 24)
			{
				return (0, 0);
			}
			return (BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)));
		}
	}

	public class ImageSource
	{
		public Func<Stream> Stream { get; private set; }

		public static ImageSource FromStream(Func<Stream> stream) => new ImageSource { Stream = stream };
	}

	public class Label : View
	{
		public string Text { get; set; }

		public Color TextColor { get; set; }

		public double FontSize { get; set; } = 14;

		public TextAlignment VerticalTextAlignment { get; set; }

		// A line of text, each character half as wide as the font is high.
		protected override (double Width, double Height) Natural() => (FontSize * (Text?.Length ?? 0) / 2, FontSize);
	}

	public readonly record struct Color(string Name)
	{
		public static readonly Color Yellow = new("Yellow"), SkyBlue = new("SkyBlue"), Red = new("Red"), Gray = new("Gray"), Black = new("Black"), White = new("White");

		public override string ToString() => Name ?? "Default";
	}

	public enum LayoutOptions { Fill, FillAndExpand }

	public enum GridLength { Star, Auto }

	public enum StackOrientation { Vertical, Horizontal }

	public enum TextAlignment { Start, Center }

	// Font sizes in points.
	public enum NamedSize { Micro = 10 }

	// Keeps Target's property at the value of Path on Source, else on Target's BindingContext.
	public class Binding
	{
		object _Watched;

		public string Path { get; set; }

		public object Source { get; set; }

		internal VisualElement Target;

		internal PropertyInfo Property;

		internal void Apply()
		{
			var source = Source ?? Target.BindingContext;
			if (_Watched != source)
			{
				if (_Watched is INotifyPropertyChanged old)
				{
					old.PropertyChanged -= Changed;
				}
				if (source is INotifyPropertyChanged now)
				{
					now.PropertyChanged += Changed;
				}
				_Watched = source;
			}
			// Path is taken as one property name of the source, while Xamarin.Forms also follows
			// dotted paths.
			var value = source?.GetType().GetProperty(Path).GetValue(source);
			Property.SetValue(Target, Property.PropertyType == typeof(string) ? value?.ToString() : value);
		}

		void Changed(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Path)
			{
				Apply();
			}
		}
	}
}
