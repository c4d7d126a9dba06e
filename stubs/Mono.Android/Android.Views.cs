// Stand-in of Android.Views (Mono.Android): the view tree, the layout inflater that reads the app's
// Resources/layout/*.axml, touch and drag events, the window.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Host;
using Android.Util;

namespace Android.Util
{
	public interface IAttributeSet { string GetAttributeValue(string ns, string name); }
}

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum LayoutDirection { Ltr = 0, Rtl = 1, Inherit = 2, Locale = 3 }
	public enum TextDirection { Inherit = 0, FirstStrong = 1, AnyRtl = 2, Ltr = 3, Rtl = 4, Locale = 5 }
	public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4, ViewStart = 5, ViewEnd = 6 }
	[Flags] public enum GravityFlags { NoGravity = 0, Top = 48, Bottom = 80, Left = 3, Right = 5, CenterVertical = 16, CenterHorizontal = 1, Center = 17, Start = 8388611, End = 8388613 }
	public enum WindowFeatures { NoTitle = 1 }
	[Flags] public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024 }
	[Flags] public enum SoftInput { StateUnspecified = 0, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, AdjustResize = 16, AdjustPan = 32 }
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }
	public enum DragAction { Started = 1, Location = 2, Drop = 3, Ended = 4, Entered = 5, Exited = 6 }
	public enum FocusSearchDirection { Up = 33, Down = 130, Left = 17, Right = 66 }


	sealed class XmlAttributes : IAttributeSet
	{
		readonly XElement e;
		public XmlAttributes(XElement e) { this.e = e; }
		/// <summary>
		/// The namespace argument is ignored and only the local name is matched. The real
		/// AttributeSet matches both.
		/// </summary>
		public string GetAttributeValue(string ns, string name) => (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == name);
	}

	public class View : Java.Lang.Object
	{
		public View(Context context) { Context = context; }
		/// <summary>
		/// The attribute set is ignored. LayoutInflater.Create applies id, visibility, background,
		/// text, hint, checked and src itself.
		/// </summary>
		public View(Context context, IAttributeSet attrs) : this(context) { }

		public Context Context { get; }
		public int Id { get; set; } = -1;
		public Java.Lang.Object Tag { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public ViewGroup Parent { get; internal set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public Android.Graphics.Drawables.Drawable Background { get; set; }
		public Android.Views.Animations.Animation Animation { get; set; }
		public LayoutDirection LayoutDirection { get; set; }
		public TextDirection TextDirection { get; set; }
		public TextAlignment TextAlignment { get; set; }
		public float Rotation { get; set; }
		public float RotationY { get; set; }
		public float Alpha { get; set; } = 1;
		public bool DrawingCacheEnabled { get; set; }
		/// <summary>
		/// Each read makes a new bitmap of at least 1×1 rather than a drawing of the view. The real
		/// getter can also return null.
		/// </summary>
		public Android.Graphics.Bitmap DrawingCache => Android.Graphics.Bitmap.CreateBitmap(Math.Max(1, Width), Math.Max(1, Height), Android.Graphics.Bitmap.Config.Argb8888);
		public int Width { get; set; }
		public int Height { get; set; }
		public IBinder WindowToken { get; } = new IBinder();
		public Android.Content.Res.Resources Resources => Context?.Resources ?? Device.Resources;
		/// <summary>
		/// Unlike Android, a visible view with no parent counts as shown, since there is no window
		/// to be attached to.
		/// </summary>
		public bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);

		public event EventHandler Click;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<DragEventArgs> Drag;

		/// <summary>A tap on the view, as a person makes it: nothing happens on a disabled view.</summary>
		public virtual bool PerformClick()
		{
			if (!Enabled) return false;
			OnClick();
			Click?.Invoke(this, EventArgs.Empty);
			return Click != null;
		}
		protected virtual void OnClick() { }
		internal bool HasClickListener => Click != null;
		public bool CallOnClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
		public bool DispatchTouch(MotionEvent e)
		{
			var args = new TouchEventArgs(e);
			Touch?.Invoke(this, args);
			return Touch != null && args.Handled;
		}
		public bool DispatchDrag(DragEvent e)
		{
			var args = new DragEventArgs(e);
			Drag?.Invoke(this, args);
			return args.Handled;
		}

		public virtual View FindViewById(int id) => Id == id ? this : null;
		public T FindViewById<T>(int id) where T : View => Cast<T>(FindViewById(id), id);

		internal static T Cast<T>(View view, int id) where T : View
		{
			if (view == null || view is T) return (T)view;
			throw new InvalidCastException($"view {ResourceTable.Name(id)} is a {view.GetType().Name}, not a {typeof(T).Name}");
		}

		public void SetBackgroundColor(Android.Graphics.Color color) => Background = new Android.Graphics.Drawables.ColorDrawable(color);
		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) => Background = d;
		public void SetBackgroundResource(int resid) => Background = Resources.GetDrawable(resid);
		/// <summary>
		/// Padding is dropped here.
		/// </summary>
		public void SetPadding(int left, int top, int right, int bottom) { }
		public void SetPaddingRelative(int start, int top, int end, int bottom) { }
		public void StartAnimation(Android.Views.Animations.Animation animation) { Animation = animation; animation?.Run(this); }
		public void ClearAnimation() => Animation = null;
		/// <summary>
		/// Always true here, while the real RequestFocus returns false for a view that cannot take
		/// focus.
		/// </summary>
		public bool RequestFocus() => true;
		public bool RequestFocus(FocusSearchDirection direction) => true;
		public void Invalidate() { }
		public void RequestLayout() { }
		/// <summary>
		/// The clip data, the shadow builder and the flags are ignored. Only the view and its local
		/// state are recorded in Device.Dragging.
		/// </summary>
		public bool StartDrag(ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags)
		{
			Device.Dragging = (this, myLocalState);
			return true;
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(MotionEvent e) { Event = e; }
			public MotionEvent Event { get; }
			public bool Handled { get; set; }
		}

		public class DragEventArgs : EventArgs
		{
			public DragEventArgs(DragEvent e) { Event = e; }
			public DragEvent Event { get; }
			public bool Handled { get; set; }
		}

		public class DragShadowBuilder : Java.Lang.Object
		{
			public DragShadowBuilder(View view) { View = view; }
			public View View { get; }
			public virtual void OnProvideShadowMetrics(Android.Graphics.Point shadowSize, Android.Graphics.Point shadowTouchPoint) { }
			public virtual void OnDrawShadow(Android.Graphics.Canvas canvas) { }
		}

		public interface IOnClickListener : Android.Runtime.IJavaObject { void OnClick(View v); }
	}

	public class IBinder : Java.Lang.Object { }

	public class ViewGroup : View
	{
		readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public int ChildCount => children.Count;
		public IReadOnlyList<View> Children => children;
		public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

		public virtual void AddView(View child) => AddView(child, -1);
		public virtual void AddView(View child, int index)
		{
			// Android throws IllegalStateException for a child that already has a parent. This
			// stub moves the child instead.
			child.Parent?.RemoveView(child);
			child.Parent = this;
			if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
		}
		public virtual void AddView(View child, LayoutParams p) { child.LayoutParameters = p; AddView(child); }
		public virtual void RemoveView(View child) { if (children.Remove(child)) child.Parent = null; }
		public virtual void RemoveAllViews() { foreach (var c in children) c.Parent = null; children.Clear(); }

		public override View FindViewById(int id)
		{
			if (Id == id) return this;
			foreach (var c in children)
			{
				var found = c.FindViewById(id);
				if (found != null) return found;
			}
			return null;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int FillParent = -1, MatchParent = -1, WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public int MarginStart { get; set; }
			public int MarginEnd { get; set; }
			public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;
		public LayoutInflater(Context context) { this.context = context; }
		public Context Context => context;

		public static LayoutInflater From(Context context) => new LayoutInflater(context);

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var name = ResourceTable.Name(resource) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
			using var stream = ResourceTable.Open("layout/" + name + ".axml") ?? throw new InflateException("no layout " + name);
			var view = Create(XDocument.Load(stream).Root);
			// Only children get layout params in Create. Unlike Android's inflater, the top-level
			// view gets none from root, whether or not it is attached.
			if (root != null && attachToRoot) { root.AddView(view); return root; }
			return view;
		}

		View Create(XElement e)
		{
			var attrs = new XmlAttributes(e);
			View view;
			if (e.Name.LocalName == "include")
			{
				var layout = attrs.GetAttributeValue(null, "layout");
				using var stream = ResourceTable.Open("layout/" + layout.Substring(layout.IndexOf('/') + 1) + ".axml");
				view = Create(XDocument.Load(stream).Root);
			}
			else
			{
				var type = ViewType(e.Name.LocalName) ?? throw new InflateException("no view class " + e.Name.LocalName);
				var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
				view = ctor != null ? (View)ctor.Invoke(new object[] { context, attrs }) : (View)Activator.CreateInstance(type, context);
			}
			var id = attrs.GetAttributeValue(null, "id");
			if (id != null) view.Id = ResourceTable.Id("Id", id.Substring(id.IndexOf('/') + 1));
			var visibility = attrs.GetAttributeValue(null, "visibility");
			if (visibility == "gone") view.Visibility = ViewStates.Gone;
			else if (visibility == "invisible") view.Visibility = ViewStates.Invisible;
			var background = attrs.GetAttributeValue(null, "background");
			if (background != null)
				view.Background = background.StartsWith("@drawable/") ? new Android.Graphics.Drawables.Drawable { Source = background }
					: new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.ParseColor(ResourceTable.Text(background, null)));
			if (view is Android.Widget.TextView text)
			{
				var lang = context?.Resources?.Configuration.Locale?.Language;
				var t = attrs.GetAttributeValue(null, "text");
				if (t != null) text.Text = ResourceTable.Text(t, lang);
				var h = attrs.GetAttributeValue(null, "hint");
				if (h != null) text.Hint = ResourceTable.Text(h, lang);
			}
			if (view is Android.Widget.CompoundButton check && attrs.GetAttributeValue(null, "checked") == "true") check.Checked = true;
			if (view is Android.Widget.ImageView image)
			{
				var src = attrs.GetAttributeValue(null, "src");
				if (src != null) image.Source = src;
			}
			if (view is ViewGroup group)
				foreach (var child in e.Elements())
				{
					// As Android's inflater, a view made inside a parent gets layout params from its layout_width/height.
					var made = Create(child);
					var childAttrs = new XmlAttributes(child);
					made.LayoutParameters ??= new ViewGroup.LayoutParams(Dimension(childAttrs.GetAttributeValue(null, "layout_width")), Dimension(childAttrs.GetAttributeValue(null, "layout_height")));
					group.AddView(made);
				}
			return view;
		}

		/// <summary>
		/// A dp or sp size is not scaled by density. For example, "16dp" keeps its leading digits
		/// and gives 16, and a value with no leading digits gives 0.
		/// </summary>
		static int Dimension(string value) => value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
			: value == "wrap_content" || value == null ? ViewGroup.LayoutParams.WrapContent
			: int.TryParse(new string(value.TakeWhile(char.IsDigit).ToArray()), out var n) ? n : 0;

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

		static Type ViewType(string name)
		{
			lock (types)
			{
				if (types.TryGetValue(name, out var t)) return t;
				var candidates = name.Contains('.') ? new[] { name } : new[] { "Android.Widget." + name, "Android.Views." + name, "Android.Webkit." + name };
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
					foreach (var c in candidates)
					{
						t = asm.GetType(c, false, true);
						if (t != null && typeof(View).IsAssignableFrom(t)) return types[name] = t;
					}
				return null;
			}
		}
	}

	public class InflateException : Exception { public InflateException(string message) : base(message) { } }

	public class MotionEvent : Java.Lang.Object
	{
		readonly float x, y;
		public MotionEvent(MotionEventActions action, float x, float y) { Action = action; this.x = x; this.y = y; }
		public MotionEventActions Action { get; }
		public float GetX() => x;
		public float GetY() => y;
		/// <summary>
		/// Raw coordinates equal the view-relative ones here. On Android they are screen
		/// coordinates.
		/// </summary>
		public float RawX => x;
		public float RawY => y;
	}

	public class KeyEvent : Java.Lang.Object { }

	public class DragEvent : Java.Lang.Object
	{
		public DragEvent(DragAction action, Java.Lang.Object localState) { Action = action; LocalState = localState; }
		public DragAction Action { get; }
		public Java.Lang.Object LocalState { get; }
	}

	public class GestureDetector : Java.Lang.Object
	{
		readonly IOnGestureListener listener;
		MotionEvent down;

		public GestureDetector(IOnGestureListener listener) { this.listener = listener; }
		public GestureDetector(Context context, IOnGestureListener listener) : this(listener) { }

		/// <summary>Feeds a touch: a down then an up far enough sideways makes a fling; a short one a tap.</summary>
		public bool OnTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down) { down = e; return listener.OnDown(e); }
			if (e.Action != MotionEventActions.Up || down == null) return false;
			var start = down; down = null;
			var dx = e.GetX() - start.GetX();
			if (Math.Abs(dx) < 20) return listener.OnSingleTapUp(e);
			return listener.OnFling(start, e, dx * 5, 0);
		}

		public interface IOnGestureListener : Android.Runtime.IJavaObject
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
		}
	}

	public class Window : Java.Lang.Object
	{
		public WindowManagerFlags Flags { get; private set; }
		public SoftInput SoftInputMode { get; private set; }
		public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
		public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
		public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
	}
}

