/*
 * Pager adapter with exactly three pages, each a new LoExpertDetailFragment built from its
 * position (0, 1 or 2). Because it derives from FragmentPagerAdapter, the fragment manager keeps
 * each page's fragment once it is created and reuses it when that page is shown again.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Graphics;
using Android.Util;
using Android.Views.Animations;
using Android.Animation;
using Android.Graphics.Drawables;
namespace ZALDEFEN
{
	public class LoExpertDetailFragmentAdapter : FragmentPagerAdapter
	{
		int DataCount;
		public  LoExpertDetailFragmentAdapter (Android.Support.V4.App.FragmentManager fm) : base (fm)
		{
			DataCount = 3;
		}
		public override int Count {
			get {
				return DataCount;
			}
		}

		public override Android.Support.V4.App.Fragment GetItem(int position)
		{
			return new LoExpertDetailFragment(position);
		}
	}
}
