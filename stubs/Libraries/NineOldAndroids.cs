// Stand-in of the NineOldAndroids component (Xamarin.NineOldAndroids.Views.ViewHelper): sets a view's alpha and Y rotation.
using Android.Views;

namespace Xamarin.NineOldAndroids.Views
{
	public static class ViewHelper
	{
		public static void SetAlpha(View view, float alpha) => view.Alpha = alpha;
		public static void SetRotationY(View view, float rotationY) => view.RotationY = rotationY;
	}
}
