// Stand-in for Xamarin.Forms' Android platform: it finds the renderer exported for a view's type, makes it with
// the Context and hands it the view, as the platform does for each element it shows.
using System.Reflection;
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
	public interface IVisualElementRenderer
	{
		global::Android.Views.View View { get; }

		void SetElement(VisualElement element);
	}

	public static class Platform
	{
		// null where no renderer is exported for the element's type.
		public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
		{
			// Only an exact type matches; Xamarin.Forms' registrar also looks up base types.
			var export = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>()).FirstOrDefault(e => e.HandlerType == element.GetType());
			var renderer = (IVisualElementRenderer)(export == null ? null : Activator.CreateInstance(export.TargetType, context));
			renderer?.SetElement(element);
			return renderer;
		}
	}

	public class ElementChangedEventArgs<TElement>(TElement oldElement, TElement newElement) : EventArgs
	{
		public TElement OldElement => oldElement;

		public TElement NewElement => newElement;
	}

	public class ViewRenderer<TView, TNativeView>(Context context) : IVisualElementRenderer where TView : View where TNativeView : global::Android.Views.View
	{
		public Context Context => context;

		public TNativeView Control { get; private set; }

		global::Android.Views.View IVisualElementRenderer.View => Control;

		public void SetElement(VisualElement element)
		{
			OnElementChanged(new ElementChangedEventArgs<TView>(null, (TView)element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
		{
		}

		protected void SetNativeControl(TNativeView control) => Control = control;
	}
}
