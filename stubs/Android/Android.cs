// Stand-in for Android: the Context that the platform hands to renderers (the host's Activity) and the View they
// make. Bundle, JNIEnv and FrameLayout only hold the namespaces that the renderer's usings name: nothing calls them.
namespace Android.Content
{
	public class Context
	{
	}
}

namespace Android.App
{
	public class Activity : Android.Content.Context
	{
	}
}

namespace Android.Views
{
	public class View
	{
	}
}

namespace Android.OS
{
	public class Bundle
	{
	}
}

namespace Android.Runtime
{
	public static class JNIEnv
	{
	}
}

namespace Android.Widget
{
	public class FrameLayout : Android.Views.View
	{
	}
}
