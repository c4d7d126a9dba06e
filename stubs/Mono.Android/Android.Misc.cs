// Stand-in of the smaller Android namespaces (Mono.Android): Graphics, Drawables, Media, Net,
// Renderscripts, Text, Util, Views.Animations, Views.InputMethods, Webkit; and the namespaces the
// app only imports. Media and web views record what they play or load.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Host;
using Android.Util;
using Android.Views;

namespace Android
{
	public static class Resource
	{
		public static class Color { public const int Black = 17170444, HoloBlueBright = 17170459, HoloBlueDark = 17170451, HoloGreenDark = 17170453, HoloRedDark = 17170455; }
		public static class Id { public const int Text1 = 16908308; }
		public static class Layout { public const int SimpleListItem1 = 17367043, SimpleExpandableListItem1 = 17367046; }
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		readonly uint argb;
		public Color(int argb) { this.argb = unchecked((uint)argb); }
		public Color(byte r, byte g, byte b, byte a = 255) { argb = (uint)(a << 24 | r << 16 | g << 8 | b); }
		public byte A => (byte)(argb >> 24);
		public byte R => (byte)(argb >> 16);
		public byte G => (byte)(argb >> 8);
		public byte B => (byte)argb;
		public int ToArgb() => unchecked((int)argb);
		public static implicit operator int(Color c) => c.ToArgb();
		public override string ToString() => "#" + argb.ToString("X8");

		/// <summary>
		/// Only hex is read here, with or without the leading #. Android also takes names such as
		/// red and throws IllegalArgumentException on bad text, while a bad digit here throws
		/// FormatException.
		/// </summary>
		public static Color ParseColor(string s)
		{
			var hex = s.TrimStart('#');
			var value = Convert.ToUInt32(hex, 16);
			if (hex.Length == 6) value |= 0xFF000000;
			return new Color(unchecked((int)value));
		}

		public static Color Black => new Color(0, 0, 0);
		public static Color White => new Color(255, 255, 255);
		public static Color Gray => new Color(128, 128, 128);
		public static Color Red => new Color(255, 0, 0);
		public static Color LightGreen => new Color(144, 238, 144);
		public static Color LightPink => new Color(255, 182, 193);
		public static Color AntiqueWhite => new Color(250, 235, 215);
		public static Color Transparent => new Color(0);
	}

	public class Bitmap : Java.Lang.Object
	{
		public Bitmap(int width, int height, string source) { Width = width; Height = height; Source = source; }
		public int Width { get; }
		public int Height { get; }
		/// <summary>Where the picture came from (a file, an address, a resource).</summary>
		public string Source { get; }
		public bool IsRecycled { get; private set; }
		public void Recycle() => IsRecycled = true;
		/// <summary>
		/// Writes the stored source bytes as they are, whatever the format and quality; Android
		/// encodes the pixels anew.
		/// </summary>
		public bool Compress(CompressFormat format, int quality, Stream stream) { stream.Write(Bytes ?? new byte[0]); return true; }
		internal byte[] Bytes;

		public static Bitmap CreateBitmap(Bitmap source) => new Bitmap(source.Width, source.Height, source.Source) { Bytes = source.Bytes };
		public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, "canvas");
		/// <summary>
		/// The new size is only recorded: the source bytes stay unscaled, so Compress still writes
		/// the original picture.
		/// </summary>
		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src.Source) { Bytes = src.Bytes };

		public sealed class Config : Java.Lang.Object
		{
			Config() { }
			public static Config Argb8888 { get; } = new Config();
			public static Config Rgb565 { get; } = new Config();
		}

		public sealed class CompressFormat : Java.Lang.Object
		{
			CompressFormat() { }
			public static CompressFormat Jpeg { get; } = new CompressFormat();
			public static CompressFormat Png { get; } = new CompressFormat();
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; } = 1;
			public bool InScaled { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		/// <summary>Reads a PNG, JPEG or GIF header for the picture's size; null when the bytes are no picture.</summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts = null) => Decode(data == null ? null : new ArraySegment<byte>(data, offset, length).ToArray(), "bytes", opts);

		public static Bitmap DecodeFile(string pathName, Options opts = null) => File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), pathName, opts) : null;

		/// <summary>
		/// Always 1 by 1 and named after the resource; Android decodes the drawable's real pixels
		/// and size.
		/// </summary>
		public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options opts = null) => new Bitmap(1, 1, "@drawable/" + ResourceTable.Name(id));

		static Bitmap Decode(byte[] b, string source, Options opts)
		{
			var size = Size(b);
			if (size == null) return null;
			// Any sample size divides exactly as given, so 3 turns a width of 300 into 100;
			// Android rounds it down to a power of two, so there 3 acts as 2.
			int sample = Math.Max(1, opts?.InSampleSize ?? 1);
			if (opts != null) { opts.OutWidth = size.Value.W; opts.OutHeight = size.Value.H; }
			if (opts?.InJustDecodeBounds == true) return null;
			return new Bitmap(size.Value.W / sample, size.Value.H / sample, source) { Bytes = b };
		}

		/// <summary>
		/// Only PNG, GIF and JPEG headers are read, so other formats Android decodes, such as WebP
		/// or BMP, give null here.
		/// </summary>
		static (int W, int H)? Size(byte[] b)
		{
			if (b == null || b.Length < 10) return null;
			if (b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' && b.Length >= 24)
				return (b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			if (b[0] == 'G' && b[1] == 'I' && b[2] == 'F') return (b[6] | b[7] << 8, b[8] | b[9] << 8);
			if (b[0] == 0xFF && b[1] == 0xD8)
			{
				for (int i = 2; i + 9 < b.Length;)
				{
					if (b[i] != 0xFF) return null;
					int marker = b[i + 1], len = b[i + 2] << 8 | b[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) return (b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]);
					i += 2 + len;
				}
			}
			return null;
		}
	}

	public class Canvas : Java.Lang.Object
	{
		/// <summary>
		/// The canvas keeps no pixels and every draw call does nothing, unlike Android, which
		/// paints into the bitmap.
		/// </summary>
		public Canvas(Bitmap bitmap) { }
		public void DrawARGB(int a, int r, int g, int b) { }
		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
		public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
		public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
	}

	public class Paint : Java.Lang.Object
	{
		public bool AntiAlias { get; set; }
		public Color Color { get; set; }
		public Xfermode SetXfermode(Xfermode mode) => mode;
	}

	public class Point : Java.Lang.Object
	{
		public int X, Y;
		public void Set(int x, int y) { X = x; Y = y; }
	}

	public class Rect : Java.Lang.Object
	{
		public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left, Top, Right, Bottom;
	}

	public class RectF : Java.Lang.Object
	{
		public RectF(Rect r) { }
		public RectF(float left, float top, float right, float bottom) { }
	}

	public class Xfermode : Java.Lang.Object { }
	public class PorterDuffXfermode : Xfermode { public PorterDuffXfermode(PorterDuff.Mode mode) { } }

	public class PorterDuff : Java.Lang.Object
	{
		public sealed class Mode : Java.Lang.Object
		{
			Mode() { }
			public static Mode Darken { get; } = new Mode();
			public static Mode Multiply { get; } = new Mode();
			public static Mode SrcIn { get; } = new Mode();
		}
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2 }

	public class Typeface : Java.Lang.Object
	{
		public static Typeface DefaultBold { get; } = new Typeface();
		public static Typeface Default { get; } = new Typeface();
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public string Source { get; set; }
		public int Alpha { get; set; } = 255;
		public void SetAlpha(int alpha) => Alpha = alpha;
		public void SetBounds(int left, int top, int right, int bottom) { }
		public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode) { }
		public virtual void Draw(Android.Graphics.Canvas canvas) { }
		public virtual int Opacity => -3;
		public virtual void SetColorFilter(Android.Graphics.ColorFilter cf) { }
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Android.Graphics.Bitmap bitmap) { Bitmap = bitmap; Source = bitmap?.Source; }
		public BitmapDrawable(Android.Content.Res.Resources res, Android.Graphics.Bitmap bitmap) : this(bitmap) { }
		public Android.Graphics.Bitmap Bitmap { get; }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Android.Graphics.Color color) { Color = color; Source = color.ToString(); }
		public Android.Graphics.Color Color { get; }
	}

	namespace Shapes { class Placeholder { } }
}

namespace Android.Graphics
{
	public class ColorFilter : Java.Lang.Object { }
	public class Matrix : Java.Lang.Object
	{
		public void PreTranslate(float dx, float dy) { }
		public void PostTranslate(float dx, float dy) { }
	}
	public class Camera : Java.Lang.Object
	{
		public void Save() { }
		public void Restore() { }
		public void RotateY(float deg) { }
		public void GetMatrix(Matrix matrix) { }
	}
}

namespace Android.Media
{
	public class MediaPlayer : Java.Lang.Object
	{
		string source;
		public bool IsPlaying { get; private set; }
		public event EventHandler Completion;

		public void SetDataSource(string path) => source = path;
		public void SetDataSource(Context context, Android.Net.Uri uri) => source = uri?.ToString();
		public void Prepare() { }
		public void PrepareAsync() { }
		public void Start() { IsPlaying = true; Device.Print("audio: " + source); Device.Playing(this); }
		public void Pause() => IsPlaying = false;
		public void Stop() => IsPlaying = false;
		public void Reset() { IsPlaying = false; source = null; }
		public void Release() { IsPlaying = false; }
		public string DataSource => source;
		/// <summary>The sound reaches its end (the device ends it once idle).</summary>
		public void Complete() { IsPlaying = false; Completion?.Invoke(this, EventArgs.Empty); }
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri(string text) { this.text = text; }
		public static Uri Parse(string uriString) => new Uri(uriString);
		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
		public string Path => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.AbsolutePath : text;
		public override string ToString() => text;
	}

	public class NetworkInfo : Java.Lang.Object
	{
		/// <summary>
		/// Always connected here; on Android these follow the real network state.
		/// </summary>
		public bool IsConnected => true;
		public bool IsConnectedOrConnecting => true;
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		/// <summary>
		/// Never null here, while Android gives null when no network is active.
		/// </summary>
		public NetworkInfo ActiveNetworkInfo => new NetworkInfo();
	}

	namespace Wifi { class Placeholder { } }
}

namespace Android.Renderscripts
{
	public class RenderScript : Java.Lang.Object { public static RenderScript Create(Context context) => new RenderScript(); }
	public class Element : Java.Lang.Object { public static Element U8_4(RenderScript rs) => new Element(); }
	public class Type : Java.Lang.Object { }
	[Flags] public enum AllocationUsage { Script = 1 }
	public class Allocation : Java.Lang.Object
	{
		Android.Graphics.Bitmap bitmap;
		public Type Type { get; } = new Type();
		public static Allocation CreateFromBitmap(RenderScript rs, Android.Graphics.Bitmap b, MipmapControl mips, AllocationUsage usage) => new Allocation { bitmap = b };
		public static Allocation CreateTyped(RenderScript rs, Type type) => new Allocation();
		public void CopyTo(Android.Graphics.Bitmap b) { }
		public sealed class MipmapControl : Java.Lang.Object { public static MipmapControl MipmapFull { get; } = new MipmapControl(); }
	}
	public class ScriptIntrinsicBlur : Java.Lang.Object
	{
		public static ScriptIntrinsicBlur Create(RenderScript rs, Element e) => new ScriptIntrinsicBlur();
		public void SetRadius(float radius) { }
		public void SetInput(Allocation input) { }
		public void ForEach(Allocation output) { }
	}
}

namespace Android.Text
{
	public interface ISpanned : Java.Lang.ICharSequence { }

	sealed class Spanned : Java.Lang.Object, ISpanned
	{
		readonly string text;
		public Spanned(string text) { this.text = text; }
		public override string ToString() => text;
	}

	public static class Html
	{
		/// <summary>The text of an HTML fragment: tags dropped, line breaks kept, entities decoded.</summary>
		public static ISpanned FromHtml(string source)
		{
			// Only plain text survives; Android keeps bold, links and other markup as spans.
			var s = System.Text.RegularExpressions.Regex.Replace(source ?? "", @"<\s*(br|/p)\s*/?>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			s = System.Text.RegularExpressions.Regex.Replace(s, "<[^>]*>", "");
			return new Spanned(System.Net.WebUtility.HtmlDecode(s).Trim());
		}
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after) { Text = text?.ToString() ?? ""; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public static class TextUtils
	{
		public enum TruncateAt { Start = 0, Middle = 1, End = 2, Marquee = 3 }
		public static bool IsEmpty(string s) => string.IsNullOrEmpty(s);
	}

	namespace Method
	{
		public interface ITransformationMethod : Android.Runtime.IJavaObject { }
		public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
		{
			public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
		}
	}

	namespace Style { class Placeholder { } }
}

namespace Android.Util
{
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

	public class DisplayMetrics : Java.Lang.Object
	{
		public DisplayMetrics(int width, int height) { WidthPixels = width; HeightPixels = height; }
		public int WidthPixels { get; }
		public int HeightPixels { get; }
		public float Density => DensityDpi / 160f;
		/// <summary>
		/// A fixed rule on screen size, not the screen's real density: 1080 by 1920 gives 480 dpi
		/// and Density 3, while 1600 by 2560 gives 320 dpi and Density 2.
		/// </summary>
		public int DensityDpi => Math.Min(WidthPixels, HeightPixels) >= 1450 ? 320 : 480;
	}

	public static class Log
	{
		/// <summary>
		/// Returns 0 instead of the number of bytes written, as Android does.
		/// </summary>
		public static int Debug(string tag, string msg) { Console.Error.WriteLine(tag + ": " + msg); return 0; }
		public static int Info(string tag, string msg) => Debug(tag, msg);
		public static int Error(string tag, string msg) => Debug(tag, msg);
	}
}

namespace Android.Views.Animations
{
	public class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }
		public bool FillAfter { get; set; }
		public string Name { get; set; }
		public virtual void Reset() { }
		public void Cancel() { }
		public virtual void Initialize(int width, int height, int parentWidth, int parentHeight) { }
		protected virtual void ApplyTransformation(float interpolatedTime, Transformation t) { }

		/// <summary>Runs the animation through to its end at once, as the device has no frames to show.</summary>
		internal void Run(View view)
		{
			var parent = view.Parent;
			Initialize(view.Width, view.Height, parent?.Width ?? 0, parent?.Height ?? 0);
			// Three fixed steps, not one per frame as on Android.
			foreach (var time in new[] { 0f, 0.5f, 1f }) ApplyTransformation(time, new Transformation());
		}
	}

	public class Transformation : Java.Lang.Object
	{
		public Android.Graphics.Matrix Matrix { get; } = new Android.Graphics.Matrix();
	}

	public class TranslateAnimation : Animation
	{
		/// <summary>
		/// The deltas are ignored, so the view is never moved, unlike on Android.
		/// </summary>
		public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { Name = "translate"; }
	}

	public static class AnimationUtils
	{
		/// <summary>
		/// Gives a bare Animation holding the resource name; Android inflates the described
		/// animation with its kind and timing.
		/// </summary>
		public static Animation LoadAnimation(Context context, int id) => new Animation { Name = ResourceTable.Name(id) };
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction { None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }
	[Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
	[Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }

	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
		public bool ShowSoftInput(View view, ShowFlags flags) => true;
		public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
	}
}

namespace Android.Webkit
{
	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool AllowFileAccessFromFileURLs { get; set; }
		public bool AllowUniversalAccessFromFileURLs { get; set; }
		public bool BuiltInZoomControls { get; set; }
	}

	public class WebView : Android.Views.ViewGroup
	{
		public WebView(Context context) : base(context) { }
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public WebSettings Settings { get; } = new WebSettings();
		/// <summary>The address or the data last loaded.</summary>
		public string Url { get; private set; }
		public void LoadUrl(string url) { Url = url; Device.Print("web: " + url); }
		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Url = baseUrl;
			Device.Print("web: " + (data?.Length > 120 ? data.Substring(0, 120) + "..." : data));
		}
	}
}

namespace Android.Animation { class Placeholder { } }
namespace Android.Database { class Placeholder { } }
namespace Android.Database.Sqlite { class Placeholder { } }
namespace Android.Hardware { class Placeholder { } }
namespace Android.Hardware.Camera2 { class Placeholder { } }
namespace Android.Icu.Text { class Placeholder { } }
namespace Android.InputMethodServices { class Placeholder { } }
namespace Android.Locations { class Placeholder { } }
namespace Android.Preferences { class Placeholder { } }
namespace Android.Provider { class Placeholder { } }
namespace Android.Speech.Tts { class Placeholder { } }
namespace Android.Telephony { class Placeholder { } }
namespace Java.Security { class Placeholder { } }
namespace Java.Text { class Placeholder { } }
namespace Java.Interop { class Placeholder { } }
