// Stand-in of the Android Support v4 library (Xamarin.Android.Support.v4): fragments and their
// manager, FragmentActivity, ViewPager with its adapters, SwipeRefreshLayout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
	public class Fragment : Java.Lang.Object
	{
		internal FragmentManager manager;
		internal string tag;
		internal int containerId;
		internal bool resumed;

		public Fragment() { }

		public Android.App.Activity Activity => manager?.activity;
		public Context Context => Activity;
		public Bundle Arguments { get; set; }
		public Android.Views.View View { get; private set; }
		public string Tag => tag;
		public bool IsAdded => manager != null;
		public bool IsVisible => View != null && View.IsShown;
		public LayoutInflater LayoutInflater => new LayoutInflater(Activity);
		public Android.Content.Res.Resources Resources => Activity?.Resources ?? Device.Resources;
		public FragmentManager FragmentManager => manager;
		/// <summary>
		/// In this stub the child manager is the fragment's own manager, so child and parent
		/// fragments share one list and one back stack. The real library gives each fragment a
		/// separate child FragmentManager.
		/// </summary>
		public FragmentManager ChildFragmentManager => manager;

		public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }

		public void StartActivity(Intent intent) => Activity.StartActivity(intent);
		public void StartActivity(Type type) => Activity.StartActivity(type);
		public string GetString(int resId) => Resources.GetString(resId);

		/// <summary>
		/// Searches every loaded assembly for the type by name. If no type matches, First throws
		/// InvalidOperationException, where the real Instantiate throws
		/// Fragment.InstantiationException.
		/// </summary>
		public static Fragment Instantiate(Context context, string fname, Bundle args)
		{
			var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fname, false)).First(t => t != null);
			var f = (Fragment)Activator.CreateInstance(type);
			f.Arguments = args;
			return f;
		}

		/// <summary>Creates the fragment's view in a container and brings it up to its activity's state.</summary>
		internal Android.Views.View Attach(FragmentManager fm, string tag, ViewGroup container)
		{
			manager = fm;
			this.tag = tag;
			if (!fm.fragments.Contains(this)) fm.fragments.Add(this);
			if (View == null)
			{
				OnCreate(Arguments);
				View = OnCreateView(new LayoutInflater(Activity), container, null);
				OnActivityCreated(null);
				OnStart();
			}
			if (fm.activity is FragmentActivity fa && fa.resumedState) Resume();
			return View;
		}

		internal void Resume() { if (!resumed && View != null) { resumed = true; OnResume(); } }
		internal void Pause() { if (resumed) { resumed = false; OnPause(); } }

		internal void Detach()
		{
			Pause();
			if (View != null)
			{
				OnStop();
				OnDestroyView();
				View.Parent?.RemoveView(View);
				View = null;
			}
			OnDestroy();
			manager?.fragments.Remove(this);
			manager = null;
		}
	}

	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager fm;
		internal bool resumedState;
		public FragmentManager SupportFragmentManager => fm ??= new FragmentManager(this);

		protected override void OnResume()
		{
			base.OnResume();
			resumedState = true;
			foreach (var f in SupportFragmentManager.fragments.ToList()) f.Resume();
		}

		protected override void OnPause()
		{
			base.OnPause();
			resumedState = false;
			foreach (var f in SupportFragmentManager.fragments.ToList()) f.Pause();
		}

		public override void OnBackPressed()
		{
			if (SupportFragmentManager.BackStackEntryCount > 0) SupportFragmentManager.PopBackStack();
			else base.OnBackPressed();
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal readonly Android.App.Activity activity;
		internal readonly List<Fragment> fragments = new List<Fragment>();
		internal readonly Stack<FragmentTransaction> backStack = new Stack<FragmentTransaction>();

		internal FragmentManager(Android.App.Activity activity) { this.activity = activity; }

		public IList<Fragment> Fragments => fragments.ToList();
		public int BackStackEntryCount => backStack.Count;
		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
		public Fragment FindFragmentByTag(string tag) => fragments.FirstOrDefault(f => f.tag == tag);
		public Fragment FindFragmentById(int id) => fragments.LastOrDefault(f => f.containerId == id);

		public void PopBackStack() => Device.Post(() => PopBackStackImmediate());
		public bool PopBackStackImmediate()
		{
			if (backStack.Count == 0) return false;
			backStack.Pop().Undo();
			return true;
		}

		internal void Show(Fragment f, int containerId, string tag)
		{
			f.containerId = containerId;
			var container = activity.FindViewById(containerId) as ViewGroup;
			var view = f.Attach(this, tag, container);
			if (view != null && container != null) container.AddView(view);
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager fm;
		readonly List<Action> ops = new List<Action>();
		readonly List<(Fragment Fragment, int Container, string Tag)> added = new List<(Fragment, int, string)>();
		readonly List<(Fragment Fragment, int Container, string Tag)> removed = new List<(Fragment, int, string)>();
		bool toBackStack;

		internal FragmentTransaction(FragmentManager fm) { this.fm = fm; }

		public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
		{
			ops.Add(() => { added.Add((fragment, containerViewId, tag)); fm.Show(fragment, containerViewId, tag); });
			return this;
		}
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
		{
			ops.Add(() =>
			{
				foreach (var f in fm.fragments.Where(f => f.containerId == containerViewId).ToList())
				{
					removed.Add((f, f.containerId, f.tag));
					f.Detach();
				}
			});
			return Add(containerViewId, fragment, tag);
		}
		public FragmentTransaction Remove(Fragment fragment)
		{
			ops.Add(() => { removed.Add((fragment, fragment.containerId, fragment.tag)); fragment.Detach(); });
			return this;
		}
		/// <summary>
		/// The name is ignored, and each committed transaction pushes one unnamed entry.
		/// </summary>
		public FragmentTransaction AddToBackStack(string name) { toBackStack = true; return this; }
		/// <summary>
		/// Animations are ignored here, while the real transaction plays them.
		/// </summary>
		public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
		public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;

		public int Commit()
		{
			Device.Post(CommitNow);
			// The real Commit returns the back stack entry id when AddToBackStack was called, and
			// a negative number otherwise. This stub always returns 0.
			return 0;
		}
		public int CommitAllowingStateLoss() => Commit();
		/// <summary>
		/// In the real library, CommitNow throws on a transaction added to the back stack. Here it
		/// runs the queued operations and pushes the transaction anyway.
		/// </summary>
		public void CommitNow()
		{
			foreach (var op in ops) op();
			if (toBackStack) fm.backStack.Push(this);
		}

		internal void Undo()
		{
			foreach (var a in added) a.Fragment.Detach();
			foreach (var r in removed) fm.Show(r.Fragment, r.Container, r.Tag);
		}
	}

	public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
	{
		internal readonly FragmentManager fm;
		protected FragmentPagerAdapter(FragmentManager fm) { this.fm = fm; }
		public abstract Fragment GetItem(int position);
		public virtual long GetItemId(int position) => position;

		internal override Android.Views.View PageView(Android.Support.V4.View.ViewPager pager, int position)
		{
			var tag = "android:switcher:" + pager.Id + ":" + GetItemId(position);
			var fragment = fm.FindFragmentByTag(tag) ?? GetItem(position);
			return fragment.View ?? fragment.Attach(fm, tag, pager);
		}
	}

	/// <summary>
	/// This adds nothing to FragmentPagerAdapter. The real state adapter destroys fragments that
	/// leave the pager and keeps only their saved state.
	/// </summary>
	public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
	{
		protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }
	}
}

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
		public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();
		public event EventHandler Changed;
		public void NotifyDataSetChanged() => Changed?.Invoke(this, EventArgs.Empty);
		internal abstract Android.Views.View PageView(ViewPager pager, int position);
	}

	public class ViewPager : ViewGroup
	{
		PagerAdapter adapter;
		int current;
		readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
		readonly Dictionary<int, Android.Views.View> pages = new Dictionary<int, Android.Views.View>();

		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

		/// <summary>
		/// The real ViewPager raises any limit below 1 to 1. This setter stores any value, and 0
		/// makes Populate create only the current page.
		/// </summary>
		public int OffscreenPageLimit { get; set; } = 1;
		/// <summary>
		/// Stored only; no margin is applied.
		/// </summary>
		public int PageMargin { get; set; }
		public event EventHandler<PageSelectedEventArgs> PageSelected;

		public PagerAdapter Adapter
		{
			get => adapter;
			set
			{
				RemoveAllViews();
				pages.Clear();
				adapter = value;
				current = 0;
				if (adapter != null) adapter.Changed += (s, e) => { RemoveAllViews(); pages.Clear(); Populate(); };
				Populate();
				var set = adapter;
				Device.Post(() => LaidOut(set));
			}
		}

		/// <summary>The first layout after an adapter is set reports the current page as scrolled to, as Android's does.</summary>
		void LaidOut(PagerAdapter set)
		{
			if (set != adapter || adapter.Count == 0) return;
			foreach (var l in listeners.ToList()) l.OnPageScrolled(current, 0, 0);
		}

		public int CurrentItem { get => current; set => SetCurrentItem(value, true); }

		/// <summary>
		/// smoothScroll is ignored. Listeners get a single scroll to offset 0 and the idle state 0,
		/// with no dragging or settling states.
		/// </summary>
		public void SetCurrentItem(int item, bool smoothScroll)
		{
			if (adapter == null || adapter.Count == 0) return;
			item = Math.Max(0, Math.Min(item, adapter.Count - 1));
			bool changed = item != current;
			current = item;
			Populate();
			if (!changed) return;
			foreach (var l in listeners.ToList()) { l.OnPageScrolled(item, 0, 0); l.OnPageSelected(item); l.OnPageScrollStateChanged(0); }
			PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
		}

		/// <summary>The view of page n, made when the pager holds it (the current page and its neighbours).</summary>
		public Android.Views.View PageAt(int position) => pages.TryGetValue(position, out var v) ? v : null;

		void Populate()
		{
			if (adapter == null) return;
			for (int i = Math.Max(0, current - OffscreenPageLimit); i <= Math.Min(adapter.Count - 1, current + OffscreenPageLimit); i++)
			{
				if (pages.ContainsKey(i)) continue;
				var view = adapter.PageView(this, i);
				pages[i] = view;
				if (view != null && view.Parent != this) AddView(view);
			}
			// Pages are stacked, and all but the current one are hidden with Gone. The real pager
			// lays them out side by side.
			foreach (var kv in pages) if (kv.Value != null) kv.Value.Visibility = kv.Key == current ? ViewStates.Visible : ViewStates.Gone;
		}

		public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);
		public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);
		public void SetOnPageChangeListener(IOnPageChangeListener listener) { listeners.Clear(); if (listener != null) listeners.Add(listener); }
		public void ClearOnPageChangeListeners() => listeners.Clear();

		public interface IOnPageChangeListener : Android.Runtime.IJavaObject
		{
			void OnPageScrollStateChanged(int state);
			void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
			void OnPageSelected(int position);
		}

		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs(int position) { Position = position; }
			public int Position { get; }
		}
	}
}

namespace Android.Support.V4.Widget
{
	public class SwipeRefreshLayout : ViewGroup
	{
		public SwipeRefreshLayout(Context context) : base(context) { }
		public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public bool Refreshing { get; set; }
		public event EventHandler Refresh;
		public void SetColorScheme(params int[] colorResIds) { }
		public void SetColorSchemeResources(params int[] colorResIds) { }
		/// <summary>A person pulls the list down: nothing while it is disabled or still refreshing.</summary>
		public void PullToRefresh()
		{
			if (!Enabled || Refreshing) return;
			Refreshing = true;
			Refresh?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace Android.Support.V4.Content { class Placeholder { } }
