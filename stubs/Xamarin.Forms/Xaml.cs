// Stand-in for Xamarin.Forms' XAML loader: builds at run time what a XAML file names, for the
// InitializeComponent that Xamarin.Forms.targets generates.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
	[AttributeUsage(AttributeTargets.Class)]
	public class XamlCompilationAttribute(XamlCompilationOptions options) : Attribute
	{
		public XamlCompilationOptions XamlCompilationOptions => options;
	}

	public enum XamlCompilationOptions { Compile }

	public static class Extensions
	{
		static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

		/// <summary>
		/// resourceName names a manifest resource of the view's assembly, unlike Xamarin.Forms,
		/// where this overload takes the XAML text itself.
		/// </summary>
		public static TXaml LoadFromXaml<TXaml>(this TXaml view, string resourceName)
		{
			using var stream = view.GetType().Assembly.GetManifestResourceStream(resourceName);
			Fill(view, view, XElement.Load(stream));
			return view;
		}

		static Type FormsType(string name) => typeof(View).Assembly.GetType("Xamarin.Forms." + name);

		static object Static(Type type, string name) => type.GetField(name)?.GetValue(null) ?? type.GetProperty(name).GetValue(null);

		// Sets what the element says on target: x:Name goes into root's field, an event to root's method.
		static void Fill(object root, object target, XElement element)
		{
			var type = target.GetType();
			foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != X + "Class"))
			{
				var name = attribute.Name.LocalName;
				var value = attribute.Value;
				var property = type.GetProperty(name);
				if (attribute.Name == X + "Name")
				{
					root.GetType().GetField(value, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(root, target);
				}
				else if (name.Contains('.'))
				{
					var setter = FormsType(name.Split('.')[0]).GetMethod("Set" + name.Split('.')[1]);
					setter.Invoke(null, [target, Convert(value, setter.GetParameters()[1].ParameterType)]);
				}
				else if (type.GetEvent(name) is EventInfo e)
				{
					e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, root, value));
				}
				else if (value.StartsWith("{Binding "))
				{
					var binding = new Binding { Target = (VisualElement)target, Property = property };
					foreach (var pair in value[9..^1].Split(',').Select(part => part.Trim().Split('=', 2)))
					{
						if (pair[0] == "Source")
						{
							var member = pair[1]["{x:Static ".Length..^1].Split('.');
							binding.Source = Static(FormsType(member[0]), member[1]);
						}
						else
						{
							binding.Path = pair[^1];
						}
					}
					binding.Target.Bindings.Add(binding);
					binding.Apply();
				}
				else
				{
					property.SetValue(target, Convert(value, property.PropertyType));
				}
			}
			foreach (var child in element.Elements())
			{
				var name = child.Name.LocalName;
				if (name.Contains('.'))
				{
					var list = (IList)type.GetProperty(name.Split('.')[1]).GetValue(target);
					foreach (var item in child.Elements())
					{
						list.Add(Create(root, item));
					}
				}
				else if (type.GetProperty("Content") is PropertyInfo content)
				{
					content.SetValue(target, Create(root, child));
				}
				else
				{
					((IList)type.GetProperty("Children").GetValue(target)).Add(Create(root, child));
				}
			}
		}

		static object Create(object root, XElement element)
		{
			var target = Activator.CreateInstance(FormsType(element.Name.LocalName));
			Fill(root, target, element);
			return target;
		}

		// Numbers, booleans and text as they are; named sizes, enums ("*" is the star row height) and named statics.
		static object Convert(string value, Type type)
		{
			if (type == typeof(double) && Enum.TryParse(value, out NamedSize size))
			{
				return (double)size;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, value == "*" ? "Star" : value);
			}
			if (type == typeof(string) || type.IsPrimitive)
			{
				return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			return Static(type, value);
		}
	}
}
