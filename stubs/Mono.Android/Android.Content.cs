// Stand-in of Android.Content, Android.Content.PM and Android.Content.Res (Mono.Android).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Host;
using Android.OS;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";
		public const string LayoutInflaterService = "layout_inflater";
		public const string NotificationService = "notification";

		public virtual Android.Content.Res.Resources Resources => Device.Resources;
		public virtual Android.Content.Res.AssetManager Assets => Device.Assets;
		public virtual string PackageName => Device.PackageName;
		public virtual Context ApplicationContext => Device.Application;

		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Device.Preferences(name);

		public virtual Java.Lang.Object GetSystemService(string name) => Device.SystemService(this, name);

		public virtual void StartActivity(Intent intent) => Device.StartActivity(this as Activity, intent, -1);
		/// <summary>
		/// This stub drops the options bundle, whereas Android uses it for launch options such as
		/// animations.
		/// </summary>
		public virtual void StartActivity(Intent intent, Bundle options) => StartActivity(intent);
		public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));

		public virtual ComponentName StartService(Intent service) => Device.StartService(service);
	}

	public class ContextWrapper : Context { }

	public class ComponentName : Java.Lang.Object
	{
		public ComponentName(string className) { ClassName = className; }
		public string ClassName { get; }
	}

	public enum FileCreationMode { Private = 0 }

	[Flags]
	public enum ActivityFlags
	{
		NoAnimation = 0x10000,
		NewTask = 0x10000000,
		ClearTop = 0x4000000,
		ClearTask = 0x8000,
		NoHistory = 0x40000000,
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";

		public Intent() { }
		public Intent(Context context, Type type) { Component = type; }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

		public Type Component { get; set; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public ActivityFlags Flags { get; private set; }
		public Bundle Extras { get; } = new Bundle();

		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

		public Intent PutExtra(string name, string value) { Extras.Put(name, value); return this; }
		public Intent PutExtra(string name, int value) { Extras.Put(name, value); return this; }
		public Intent PutExtra(string name, bool value) { Extras.Put(name, value); return this; }
		public Intent PutExtra(string name, long value) { Extras.Put(name, value); return this; }
		public Intent PutExtra(string name, float value) { Extras.Put(name, value); return this; }
		public void RemoveExtra(string name) => Extras.Remove(name);

		public string GetStringExtra(string name) => Extras.Get(name) as string;
		public int GetIntExtra(string name, int defaultValue) => Extras.Get(name) is int i ? i : defaultValue;
		public bool GetBooleanExtra(string name, bool defaultValue) => Extras.Get(name) is bool b ? b : defaultValue;

		public override string ToString() => Component != null ? Component.Name : $"{Action} {Data}";
	}

	public class IntentFilter : Java.Lang.Object { }

	public class ClipData : Java.Lang.Object
	{
		public string Label { get; private set; }
		public string Text { get; private set; }
		public static ClipData NewPlainText(string label, string text) => new ClipData { Label = label, Text = text };
	}

	public interface ISharedPreferences : Android.Runtime.IJavaObject
	{
		IDictionary<string, object> All { get; }
		bool Contains(string key);
		ISharedPreferencesEditor Edit();
		string GetString(string key, string defValue);
		bool GetBoolean(string key, bool defValue);
		int GetInt(string key, int defValue);
	}

	public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
	{
		void Apply();
		bool Commit();
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor Remove(string key);
		ISharedPreferencesEditor Clear();
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Locale = 0x4, Orientation = 0x80, ScreenLayout = 0x100, ScreenSize = 0x400, LayoutDirection = 0x2000,
	}

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4 }
}

namespace Android.Content.Res
{
	public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

	public class Configuration : Java.Lang.Object
	{
		public Java.Util.Locale Locale { get; set; } = new Java.Util.Locale("en");
		public Orientation Orientation { get; set; } = Orientation.Portrait;
		public Android.Views.LayoutDirection LayoutDirection { get; private set; }
		public void SetLocale(Java.Util.Locale locale) => Locale = locale;
		/// <summary>
		/// This stub treats only Arabic as right-to-left, whereas Android takes the direction from
		/// the locale's script, so Hebrew and Persian are right-to-left too.
		/// </summary>
		public void SetLayoutDirection(Java.Util.Locale locale) =>
			LayoutDirection = locale?.Language == "ar" ? Android.Views.LayoutDirection.Rtl : Android.Views.LayoutDirection.Ltr;
	}

	public class AssetManager : Java.Lang.Object
	{
		public Stream Open(string fileName)
		{
			var stream = Device.AppAssembly.GetManifestResourceStream("Assets/" + fileName);
			return stream ?? throw new Java.IO.FileNotFoundException(fileName);
		}
	}

	/// <summary>The app's resources: names from its Resource class, values from Resources/values*/*.xml.</summary>
	public class Resources : Java.Lang.Object
	{
		public Configuration Configuration { get; } = new Configuration();
		public Android.Util.DisplayMetrics DisplayMetrics => Device.Metrics;

		public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics)
		{
			// This stub copies only the locale, and only from a different configuration object,
			// whereas Android applies every changed field and the given display metrics.
			if (config != Configuration) Configuration.SetLocale(config.Locale);
		}

		string Value(string kind, int id)
		{
			var name = ResourceTable.Name(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			return ResourceTable.Value(kind, name, Configuration.Locale?.Language) ?? throw new NotFoundException(kind + "/" + name);
		}

		public string GetString(int id) => Value("string", id);
		/// <summary>
		/// This stub formats with .NET placeholders such as {0}, whereas Android resources use Java
		/// specifiers such as %1$s, which stay unfilled here.
		/// </summary>
		public string GetString(int id, params object[] args) => string.Format(GetString(id), args);
		public string GetText(int id) => GetString(id);
		public string[] GetStringArray(int id) => ResourceTable.Array(ResourceTable.Name(id), Configuration.Locale?.Language);
		static readonly Dictionary<int, string> systemColors = new Dictionary<int, string>
		{
			[Android.Resource.Color.Black] = "#000000", [Android.Resource.Color.HoloBlueBright] = "#33B5E5", [Android.Resource.Color.HoloBlueDark] = "#0099CC",
			[Android.Resource.Color.HoloGreenDark] = "#669900", [Android.Resource.Color.HoloRedDark] = "#CC0000",
		};
		public Android.Graphics.Color GetColor(int id) => Android.Graphics.Color.ParseColor(systemColors.TryGetValue(id, out var c) ? c : Value("color", id));
		public float GetDimension(int id)
		{
			var text = Value("dimen", id);
			var number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
			var value = float.Parse(number, System.Globalization.CultureInfo.InvariantCulture);
			// This stub scales every unit except px by density, so sp ignores font scale and pt,
			// in and mm come out wrong, whereas Android converts each unit.
			return text.EndsWith("px") ? value : value * DisplayMetrics.Density;
		}
		/// <summary>
		/// This stub makes no check, so an unknown id gives a drawable instead of Android's
		/// NotFoundException.
		/// </summary>
		public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable { Source = "@drawable/" + ResourceTable.Name(id) };

		public class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message) { }
		}
	}
}

namespace Java.IO
{
	public class FileNotFoundException : System.IO.FileNotFoundException
	{
		public FileNotFoundException(string message) : base(message) { }
	}
}
