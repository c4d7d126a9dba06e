// Stand-in of the PagerSlidingTabStrip component: a strip with one tab per page title of a ViewPager; tapping a tab selects its page.
using System;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PagerSlidingTabStrip
{
	/// <summary>Child 0 is the row of tabs; each tab is a LinearLayout holding the page title's TextView.</summary>
	public class PagerSlidingTabStrip : FrameLayout
	{
		readonly LinearLayout tabs;
		ViewPager pager;
		PagerAdapter adapter;

		public PagerSlidingTabStrip(Context context) : this(context, null) { }
		public PagerSlidingTabStrip(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			tabs = new LinearLayout(context) { Orientation = Orientation.Horizontal };
			AddView(tabs);
		}

		public bool ShouldExpand { get; set; }
		public Android.Graphics.Color IndicatorColor { get; set; }

		public void SetViewPager(ViewPager pager, ViewPager.IOnPageChangeListener pageListener = null)
		{
			if (adapter != null) adapter.Changed -= OnAdapterChanged;
			this.pager = pager;
			adapter = pager.Adapter ?? throw new InvalidOperationException("ViewPager does not have adapter instance.");
			adapter.Changed += OnAdapterChanged;
			if (pageListener != null) pager.AddOnPageChangeListener(pageListener);
			NotifyDataSetChanged();
		}

		public void SetCurrentItem(int item, bool smoothScroll) => pager?.SetCurrentItem(item, smoothScroll);

		void OnAdapterChanged(object sender, EventArgs e) => NotifyDataSetChanged();

		void NotifyDataSetChanged()
		{
			tabs.RemoveAllViews();
			for (int i = 0; i < adapter.Count; i++)
			{
				int position = i;
				var tab = new LinearLayout(Context) { Clickable = true };
				var title = new TextView(Context) { Text = adapter.GetPageTitle(i) ?? "" };
				tab.AddView(title);
				tab.Click += (s, e) => pager.CurrentItem = position;
				title.Click += (s, e) => pager.CurrentItem = position;
				tabs.AddView(tab);
			}
		}
	}
}
