// Stand-in of the Plugin.CurrentActivity component: CrossCurrentActivity.Current.Activity, a holder the app's Application sets.
using Android.App;

namespace Plugin.CurrentActivity
{
	public interface ICurrentActivity
	{
		Activity Activity { get; set; }
	}

	public static class CrossCurrentActivity
	{
		public static ICurrentActivity Current { get; } = new Holder();

		sealed class Holder : ICurrentActivity
		{
			public Activity Activity { get; set; }
		}
	}
}
