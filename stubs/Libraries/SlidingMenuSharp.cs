// Stand-in of the SlidingMenuSharp component: SlidingFragmentActivity with its side menu (SlidingMenu, MenuMode, TouchMode).
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace SlidingMenuSharp
{
	public enum MenuMode { Left, Right }
	public enum TouchMode { Margin, Fullscreen, None }

	/// <summary>The menu behind the screen's content. It is shown (Visible) while open and Gone while closed;
	/// its views are always found by the activity's FindViewById.</summary>
	public class SlidingMenu : FrameLayout
	{
		bool open;

		public SlidingMenu(Context context) : base(context) { Visibility = ViewStates.Gone; }

		public MenuMode Mode { get; set; }
		public TouchMode TouchModeAbove { get; set; }
		public int ShadowWidthRes { get; set; }
		public int BehindOffsetRes { get; set; }
		public int ShadowDrawableRes { get; set; }
		public float FadeDegree { get; set; }

		/// <summary>Whether the menu is open: the app reads it to close the menu on resume and on back.</summary>
		public bool IsMenuShowing => open;
		public bool IsSecondaryMenuShowing => open;

		public event EventHandler Opened;
		public event EventHandler Closed;

		public void Toggle() => Toggle(true);
		public void Toggle(bool animate) => Show(!open);

		internal void Show(bool menu)
		{
			if (open == menu) return;
			open = menu;
			Visibility = open ? ViewStates.Visible : ViewStates.Gone;
			(open ? Opened : Closed)?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace SlidingMenuSharp.App
{
	/// <summary>A FragmentActivity whose window holds the content and, above it, the sliding menu.</summary>
	public class SlidingFragmentActivity : Android.Support.V4.App.FragmentActivity
	{
		SlidingMenu menu;
		FrameLayout root, above;
		float downX;

		public SlidingMenu SlidingMenu => menu ??= new SlidingMenu(this);

		void EnsureWindow()
		{
			if (root != null) return;
			root = new FrameLayout(this);
			above = new FrameLayout(this);
			root.AddView(above);
			root.AddView(SlidingMenu);
			base.SetContentView(root);
		}

		public override void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
		public override void SetContentView(View view)
		{
			EnsureWindow();
			above.RemoveAllViews();
			if (view != null) above.AddView(view);
		}

		public void SetBehindContentView(int layoutResID) => SetBehindContentView(LayoutInflater.Inflate(layoutResID, null));
		public void SetBehindContentView(View view)
		{
			EnsureWindow();
			SlidingMenu.RemoveAllViews();
			if (view != null) SlidingMenu.AddView(view);
		}

		/// <summary>A horizontal swipe towards the menu's side closes it; away from it opens it, unless TouchModeAbove is None.</summary>
		public override bool OnTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down) { downX = e.GetX(); return true; }
			if (e.Action != MotionEventActions.Up) return base.OnTouchEvent(e);
			var dx = e.GetX() - downX;
			if (Math.Abs(dx) < 20) return base.OnTouchEvent(e);
			bool opening = (dx > 0) == (SlidingMenu.Mode == MenuMode.Left);
			if (opening && SlidingMenu.TouchModeAbove == TouchMode.None) return base.OnTouchEvent(e);
			SlidingMenu.Show(opening);
			return true;
		}
	}
}
