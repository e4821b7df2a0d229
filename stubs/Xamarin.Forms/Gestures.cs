// Stand-in for Xamarin.Forms' gestures, animation and renderer registration: the host sends touches through
// SendPan, and TranslateTo moves at once (every animation in the app has a length of 0).
namespace Xamarin.Forms
{
	public class GestureRecognizer
	{
	}

	public class TapGestureRecognizer : GestureRecognizer
	{
#pragma warning disable CS0067
		/// <summary>
		/// Never raised here; Xamarin.Forms raises it on each tap.
		/// </summary>
		public event EventHandler Tapped;
#pragma warning restore CS0067
	}

	public class PanGestureRecognizer : GestureRecognizer
	{
		public event EventHandler<PanUpdatedEventArgs> PanUpdated;

		public void SendPan(View view, GestureStatus status, double totalX, double totalY)
		{
			PanUpdated?.Invoke(view, new PanUpdatedEventArgs(status, totalX, totalY));
		}
	}

	public enum GestureStatus { Started, Running, Completed, Canceled }

	public class PanUpdatedEventArgs(GestureStatus type, double totalX, double totalY) : EventArgs
	{
		public GestureStatus StatusType => type;

		public double TotalX => totalX;

		public double TotalY => totalY;
	}

	public enum SwipeDirection { Right, Left, Up, Down }

	public class SwipedEventArgs(object parameter, SwipeDirection direction) : EventArgs
	{
		public object Parameter => parameter;

		public SwipeDirection Direction => direction;
	}

	public static class ViewExtensions
	{
		public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250)
		{
			view.TranslationX = x;
			view.TranslationY = y;
			return Task.FromResult(false);
		}
	}

	// Names the renderer (target) that the platform makes for a kind of view (handler).
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class ExportRendererAttribute(Type handler, Type target) : Attribute
	{
		public Type HandlerType => handler;

		public Type TargetType => target;
	}
}
