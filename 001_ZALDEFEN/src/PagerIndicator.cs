/*
 * Contract for a page indicator bound to a ViewPager. It also receives page-change events, can
 * start at a given page, jump to a page, pass events on to another listener, and redraw after the
 * pager's data changes.
 */
using System;

using Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Content;
using Android.Graphics;

using R = Android.Resource;
using Console = System.Console;

namespace ZALDEFEN
{
    public interface PagerIndicator : ViewPager.IOnPageChangeListener
	{
		void SetViewPager(ViewPager view);
		void SetViewPager(ViewPager view, int initialPosition);
		void SetCurrentItem(int item);
		void SetActivity(Activity context);
        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);
		void NotifyDataSetChanged();
	}

}
