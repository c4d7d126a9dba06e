/*
 * Draws nothing itself; it keeps the selected page number for the pager it is bound to. It stands
 * in as that pager's page-change listener and forwards every event to the listener set through
 * SetOnPageChangeListener.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace ZALDEFEN
{
	/// <summary>
	/// A row of dots under a ViewPager, one per page, the current one filled. It follows the pager's
	/// page changes and hands them on to the listener set with SetOnPageChangeListener.
	/// </summary>
	public class CirclePageIndicator : View, PagerIndicator
	{
		ViewPager viewPager;
		ViewPager.IOnPageChangeListener listener;
		Activity activity;

		public CirclePageIndicator(Context context) : base(context)
		{
		}

		public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public int CurrentPage { get; private set; }

		/// <summary>
		/// Zero while no pager or adapter is bound.
		/// </summary>
		public int PageCount => viewPager?.Adapter?.Count ?? 0;

		/// <summary>
		/// Rebinding the same pager does nothing. Otherwise it takes the listener off the old
		/// pager, registers on the new one, and reads the pager's current item.
		/// </summary>
		public void SetViewPager(ViewPager view)
		{
			if (viewPager == view)
				return;
			viewPager?.SetOnPageChangeListener(null);
			viewPager = view;
			viewPager.SetOnPageChangeListener(this);
			CurrentPage = viewPager.CurrentItem;
			Invalidate();
		}

		public void SetViewPager(ViewPager view, int initialPosition)
		{
			SetViewPager(view);
			SetCurrentItem(initialPosition);
		}

		/// <summary>
		/// Needs SetViewPager first, because viewPager is dereferenced without a null check.
		/// </summary>
		public void SetCurrentItem(int item)
		{
			viewPager.CurrentItem = item;
			CurrentPage = item;
			Invalidate();
		}

		public void SetActivity(Activity context)
		{
			activity = context;
		}

		public void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener)
		{
			this.listener = listener;
		}

		public void NotifyDataSetChanged()
		{
			Invalidate();
		}

		public void OnPageScrollStateChanged(int state)
		{
			listener?.OnPageScrollStateChanged(state);
		}

		public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
		{
			listener?.OnPageScrolled(position, positionOffset, positionOffsetPixels);
		}

		/// <summary>
		/// CurrentPage is updated before the outside listener hears of the change.
		/// </summary>
		public void OnPageSelected(int position)
		{
			CurrentPage = position;
			Invalidate();
			listener?.OnPageSelected(position);
		}
	}
}
