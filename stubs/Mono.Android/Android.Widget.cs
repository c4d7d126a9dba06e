// Stand-in of Android.Widget (Mono.Android): the widgets, adapters and toasts the app uses. Text,
// checked state, images and list rows are kept so that the device can show and press them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }
	public enum ToastLength { Short = 0, Long = 1 }
	public enum LayoutRules { CenterInParent = 13, AlignParentTop = 10, AlignParentBottom = 12 }

	public class TextView : View
	{
		string text = "";
		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public string Text
		{
			get => text;
			set
			{
				var before = text;
				text = value ?? "";
				// Every change is reported as the whole old text replaced by the whole new text,
				// from position 0. Android instead reports only the range that changed, and it
				// raises the event even when the new text equals the old.
				if (before != text) TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(new Java.Lang.String(text), 0, before.Length, text.Length));
			}
		}
		public Java.Lang.ICharSequence TextFormatted { get => new Java.Lang.String(text); set => Text = value?.ToString(); }
		public string Hint { get; set; }
		public Android.Graphics.Color TextColor { get; private set; }
		public float TextSize { get; set; }
		public GravityFlags Gravity { get; set; }
		public Android.Text.TextUtils.TruncateAt Ellipsize { get; set; }
		public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
		public Android.Graphics.Typeface Typeface { get; private set; }

		public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

		public void SetText(string value, BufferType type) => Text = value;
		public void SetText(Java.Lang.ICharSequence value, BufferType type) => Text = value?.ToString();
		public void SetText(int resid) => Text = Resources.GetString(resid);
		public void SetTextColor(Android.Graphics.Color color) => TextColor = color;
		/// <summary>
		/// The unit is ignored, and the size is stored as given. Android converts the size by the
		/// unit, so TextSize reads back in pixels there.
		/// </summary>
		public void SetTextSize(Android.Util.ComplexUnitType unit, float size) => TextSize = size;
		public void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style) => Typeface = tf;
		/// <summary>
		/// SetMaxLines, SetLines and SetSingleLine do nothing in this stub, while Android changes
		/// how many lines the view shows.
		/// </summary>
		public void SetMaxLines(int lines) { }
		public void SetLines(int lines) { }
		public void SetSingleLine(bool singleLine) { }

		IOnEditorActionListener editorActionListener;
		public void SetOnEditorActionListener(IOnEditorActionListener listener) => editorActionListener = listener;
		/// <summary>The keyboard's action key (Done) pressed in this field.</summary>
		public bool PerformEditorAction(Android.Views.InputMethods.ImeAction action) => editorActionListener?.OnEditorAction(this, action, null) ?? false;

		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

		public interface IOnEditorActionListener : Android.Runtime.IJavaObject
		{
			bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e);
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int SelectionStart { get; private set; }
		public void SetSelection(int index) => SelectionStart = index;
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class CompoundButton : Button
	{
		public CompoundButton(Context context) : base(context) { }
		public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public bool Checked { get; set; }
		public void Toggle() => Checked = !Checked;
		public void SetButtonDrawable(int resid) { }
		public void SetButtonDrawable(Android.Graphics.Drawables.Drawable d) { }
		protected override void OnClick() => Toggle();
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected override void OnClick()
		{
			if (Parent is RadioGroup group) group.Check(this); else Checked = true;
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		/// <summary>Where the shown image came from: a resource, a file, an address or a bitmap.</summary>
		public string Source { get; set; }
		public Android.Graphics.Drawables.Drawable Drawable { get; private set; }

		public void SetImageResource(int resId) { Source = "@drawable/" + ResourceTable.Name(resId); Drawable = null; }
		public void SetImageBitmap(Android.Graphics.Bitmap bm) { Source = bm?.Source ?? "bitmap"; Drawable = new Android.Graphics.Drawables.BitmapDrawable(bm); }
		public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) { Drawable = drawable; Source = drawable?.Source; }
		public void SetImageURI(Android.Net.Uri uri) => Source = uri?.ToString();
		/// <summary>
		/// Scale type, view bounds and colour filters are dropped here. Android applies them to how
		/// the image is drawn.
		/// </summary>
		public void SetScaleType(ScaleType scaleType) { }
		public void SetAdjustViewBounds(bool adjustViewBounds) { }
		public void SetColorFilter(Android.Graphics.Color color) { }
		public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode) { }

		public enum ScaleType { Center = 5, CenterCrop = 6, CenterInside = 7, FitCenter = 3, FitXy = 1 }
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int Progress { get; set; }
		public int Max { get; set; } = 100;
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Orientation Orientation { get; set; }
		/// <summary>
		/// Gravity set here is ignored, while Android uses it to place the layout's children.
		/// </summary>
		public void SetGravity(GravityFlags gravity) { }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public GravityFlags Gravity { get; set; }
			public float Weight { get; set; }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			/// <summary>
			/// Rules are dropped here, while Android uses them to position the child.
			/// </summary>
			public void AddRule(LayoutRules verb) { }
			public void AddRule(LayoutRules verb, int anchor) { }
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		/// <summary>
		/// The view never scrolls: FullScroll always returns true and ScrollTo does nothing.
		/// Android moves the scroll position.
		/// </summary>
		public bool FullScroll(FocusSearchDirection direction) => true;
		public void ScrollTo(int x, int y) { }
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup(Context context) : base(context) { }
		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int CheckedRadioButtonId => Children.OfType<RadioButton>().FirstOrDefault(r => r.Checked)?.Id ?? -1;
		public void Check(RadioButton button) { foreach (var r in Children.OfType<RadioButton>()) r.Checked = r == button; }
		public void Check(int id) => Check(Children.OfType<RadioButton>().FirstOrDefault(r => r.Id == id));
	}

	public class MediaController : FrameLayout
	{
		public MediaController(Context context) : base(context) { }
	}

	// ---- lists and adapters ----

	public interface IAdapter : Android.Runtime.IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter { }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		public BaseAdapter() { }
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual int ViewTypeCount => 1;
		public virtual int GetItemViewType(int position) => 0;
		public event EventHandler Changed;
		public void NotifyDataSetChanged() => Changed?.Invoke(this, EventArgs.Empty);
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) => null;
	}

	public class ArrayAdapter : BaseAdapter, IFilterable
	{
		protected readonly Context context;
		readonly List<object> items;
		readonly int resource;

		public ArrayAdapter(Context context, int resource) : this(context, resource, new object[0]) { }
		/// <summary>
		/// The row layout and text view id are ignored.
		/// </summary>
		public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, new object[0]) { }
		public ArrayAdapter(Context context, int resource, System.Collections.IList objects) { this.context = context; this.resource = resource; items = objects.Cast<object>().ToList(); }
		public Context Context => context;

		public override int Count => items.Count;
		public override Java.Lang.Object GetItem(int position) => items[position] as Java.Lang.Object ?? items[position]?.ToString();
		public override long GetItemId(int position) => position;
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// A plain TextView is always made here, whatever the resource id. Android inflates the
			// given layout resource and fills its text view.
			var view = convertView as TextView ?? new TextView(context);
			view.Text = items[position]?.ToString();
			return view;
		}
		/// <summary>
		/// No filter is given in this stub. Android's ArrayAdapter returns a working filter over
		/// its items.
		/// </summary>
		public virtual Filter Filter => null;
		internal void AddItem(object item) { items.Add(item); }
		public void Add(Java.Lang.Object item) { items.Add(item); NotifyDataSetChanged(); }
		public void Clear() { items.Clear(); NotifyDataSetChanged(); }
	}

	public class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter(Context context, int resource) : base(context, resource) { }
		public ArrayAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId) { }
		public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, objects.ToList()) { }
		public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource, objects.ToList()) { }
		public void Add(T item) { AddItem(item); NotifyDataSetChanged(); }
		public new T GetItem(int position) => (T)ItemAt(position);
		object ItemAt(int position) => ((System.Collections.IList)typeof(ArrayAdapter).GetField("items", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(this))[position];
	}

	public interface IFilterable : Android.Runtime.IJavaObject
	{
		Filter Filter { get; }
	}

	public abstract class Filter : Java.Lang.Object
	{
		protected Filter() { }
		protected abstract FilterResults PerformFiltering(Java.Lang.ICharSequence constraint);
		protected abstract void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results);

		public void InvokeFilter(string constraint)
		{
			var text = new Java.Lang.String(constraint ?? "");
			var results = PerformFiltering(text);
			PublishResults(text, results);
		}

		public class FilterResults : Java.Lang.Object
		{
			public FilterResults() { }
			public int Count { get; set; }
			public Java.Lang.Object Values { get; set; }
		}
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<ItemClickEventArgs> ItemClick;

		/// <summary>A tap on row n: the row's view is made by the adapter, as the list shows it.</summary>
		public bool PerformItemClick(int position)
		{
			var adapter = RawAdapter;
			var view = GetChildAt(position);
			ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, adapter?.GetItemId(position) ?? position));
			return ItemClick != null;
		}

		public abstract IAdapter RawAdapter { get; }

		/// <summary>Lays the adapter's rows out as the list's children on the next turn of the main loop, as a
		/// list does after its adapter is set or reports a change.</summary>
		protected void SetAdapter(IAdapter adapter)
		{
			if (adapter is BaseAdapter b) b.Changed += (s, e) => Device.Post(() => Populate(b));
			Device.Post(() => Populate(adapter));
		}

		void Populate(IAdapter adapter)
		{
			if (adapter != RawAdapter) return;
			RemoveAllViews();
			for (int i = 0; adapter != null && i < adapter.Count; i++) AddView(adapter.GetView(i, null, this));
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	public abstract class AbsListView : AdapterView
	{
		protected AbsListView(Context context) : base(context) { }
		protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ListView : AbsListView
	{
		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		IListAdapter adapter;
		public IListAdapter Adapter { get => adapter; set { adapter = value; SetAdapter(value); } }
		public override IAdapter RawAdapter => Adapter;
		public int DividerHeight { get; set; }
		/// <summary>
		/// Selecting a row does nothing here. Android scrolls the list to that row.
		/// </summary>
		public void SetSelection(int position) { }
	}

	public class GridView : AbsListView
	{
		public GridView(Context context) : base(context) { }
		public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		IListAdapter adapter;
		public IListAdapter Adapter { get => adapter; set { adapter = value; SetAdapter(value); } }
		public override IAdapter RawAdapter => Adapter;
		public int NumColumns { get; set; }
	}

	public class VideoView : Android.Views.SurfaceView
	{
		public VideoView(Context context) : base(context) { }
		public VideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public Android.Net.Uri VideoUri { get; private set; }
		public bool IsPlaying { get; private set; }
		public event EventHandler Prepared;
		public event EventHandler Completion;

		public void SetMediaController(MediaController controller) { }
		public void SetVideoURI(Android.Net.Uri uri)
		{
			VideoUri = uri;
			// Prepared is raised on the next main loop turn without reading any media. Android
			// prepares the video first and reports an error if that fails.
			Device.Post(() => Prepared?.Invoke(this, EventArgs.Empty));
		}
		public void SetVideoPath(string path) => SetVideoURI(Android.Net.Uri.Parse(path));
		public void Start() { IsPlaying = true; Device.Print("video: " + VideoUri); }
		public void Pause() => IsPlaying = false;
		public void StopPlayback() => IsPlaying = false;
		/// <summary>
		/// Seeking is ignored, while Android moves the playback position.
		/// </summary>
		public void SeekTo(int msec) { }
		/// <summary>The video reaches its end.</summary>
		public void Complete() { IsPlaying = false; Completion?.Invoke(this, EventArgs.Empty); }
	}

	public class Toast : Java.Lang.Object
	{
		public const ToastLength LengthShort = ToastLength.Short;
		public const ToastLength LengthLong = ToastLength.Long;
		string text;

		/// <summary>
		/// The context and duration are ignored.
		/// </summary>
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
		public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast { text = (context?.Resources ?? Device.Resources).GetString(resId) };
		/// <summary>
		/// Show only prints the text. Android displays it on screen for the chosen length.
		/// </summary>
		public void Show() => Device.Print("toast: " + text);
		/// <summary>
		/// Cancel does nothing here. Android hides a shown toast.
		/// </summary>
		public void Cancel() { }
	}
}

namespace Android.Views
{
	public class SurfaceView : View
	{
		public SurfaceView(Context context) : base(context) { }
		public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
