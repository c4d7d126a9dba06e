// Stand-in of Android.OS (Mono.Android) and of SharedPreferences kept in XML files as Android does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Host;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> map = new Dictionary<string, object>();

		internal void Put(string key, object value) => map[key] = value;
		internal object Get(string key) => map.TryGetValue(key, out var v) ? v : null;
		internal void Remove(string key) => map.Remove(key);

		public bool ContainsKey(string key) => map.ContainsKey(key);
		public void PutBoolean(string key, bool value) => Put(key, value);
		public void PutFloat(string key, float value) => Put(key, value);
		public void PutInt(string key, int value) => Put(key, value);
		public void PutString(string key, string value) => Put(key, value);
		public bool GetBoolean(string key) => Get(key) is bool b && b;
		public int GetInt(string key) => Get(key) is int i ? i : 0;
		public float GetFloat(string key) => Get(key) is float f ? f : 0;
		public string GetString(string key) => Get(key) as string;
	}

	public class Handler : Java.Lang.Object
	{
		public Handler() { }
		public bool Post(Action action) { Device.Post(action); return true; }
		public bool PostDelayed(Action action, long delayMillis) { Device.Post(action, delayMillis); return true; }
	}

	public static class SystemClock
	{
		// Milliseconds since the machine started, as on a phone (never near 0 when the app runs).
		public static long ElapsedRealtime() => System.Environment.TickCount64;
	}

	public static class Environment
	{
		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Device.DataDir);
	}

	public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24 }

	public static class Build
	{
		/// <summary>
		/// Always reports API level 24, not the level of the device.
		/// </summary>
		public static class VERSION { public static BuildVersionCodes SdkInt => BuildVersionCodes.N; }
	}
}

namespace Android.Host
{
	/// <summary>Shared preferences kept, as on Android, in DATA/shared_prefs/NAME.xml.</summary>
	sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
	{
		readonly string path;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public SharedPreferencesFile(string path)
		{
			this.path = path;
			if (!File.Exists(path)) return;
			foreach (var e in XDocument.Load(path).Root.Elements())
			{
				var name = (string)e.Attribute("name");
				var value = (string)e.Attribute("value");
				values[name] = e.Name.LocalName switch
				{
					"boolean" => bool.Parse(value),
					"int" => int.Parse(value, CultureInfo.InvariantCulture),
					"long" => long.Parse(value, CultureInfo.InvariantCulture),
					"float" => float.Parse(value, CultureInfo.InvariantCulture),
					_ => e.Value,
				};
			}
		}

		public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
		public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
		public ISharedPreferencesEditor Edit() => new Editor(this);
		/// <summary>
		/// A stored value of another type yields the default here; Android throws
		/// ClassCastException.
		/// </summary>
		T Get<T>(string key, T defValue) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : defValue; }
		public string GetString(string key, string defValue) => Get(key, defValue);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);

		void Save()
		{
			XElement Entry(KeyValuePair<string, object> kv) => kv.Value switch
			{
				bool b => new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false")),
				int i => new XElement("int", new XAttribute("name", kv.Key), new XAttribute("value", i)),
				long l => new XElement("long", new XAttribute("name", kv.Key), new XAttribute("value", l)),
				float f => new XElement("float", new XAttribute("name", kv.Key), new XAttribute("value", f.ToString(CultureInfo.InvariantCulture))),
				_ => new XElement("string", new XAttribute("name", kv.Key), kv.Value),
			};
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			lock (values) new XDocument(new XElement("map", values.Select(Entry))).Save(path);
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferencesFile owner;
			readonly Dictionary<string, object> changes = new Dictionary<string, object>();
			bool clear;
			public Editor(SharedPreferencesFile owner) { this.owner = owner; }

			ISharedPreferencesEditor Put(string key, object value) { lock (changes) changes[key] = value; return this; }
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
			public ISharedPreferencesEditor Remove(string key) => Put(key, null);
			public ISharedPreferencesEditor Clear() { clear = true; return this; }

			public bool Commit()
			{
				lock (owner.values) lock (changes)
				{
					if (clear) owner.values.Clear();
					foreach (var kv in changes)
						if (kv.Value == null) owner.values.Remove(kv.Key); else owner.values[kv.Key] = kv.Value;
					changes.Clear();
					clear = false;
				}
				owner.Save();
				// Gives true once saved; a failed write throws here, where Android returns false.
				return true;
			}

			/// <summary>
			/// Writes the file at once; Android's Apply updates memory at once and writes the file
			/// in the background.
			/// </summary>
			public void Apply() => Commit();
		}
	}
}
