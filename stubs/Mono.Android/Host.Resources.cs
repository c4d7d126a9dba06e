// Stand-in of Android's resource table (aapt's R and the compiled values): names come from the
// app's Resource class (found through its ResourceDesigner attribute), values from the XML files
// under Resources/ that the app embeds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Host
{
	public static class ResourceTable
	{
		static Dictionary<int, string> names;
		static Dictionary<string, int> ids;
		static readonly Dictionary<string, Dictionary<string, object>> values = new Dictionary<string, Dictionary<string, object>>();
		static Assembly loaded;

		static void Load()
		{
			if (loaded == Device.AppAssembly && names != null) return;
			loaded = Device.AppAssembly;
			names = new Dictionary<int, string>();
			ids = new Dictionary<string, int>();
			values.Clear();
			var attr = loaded.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
			var resource = attr == null ? null : loaded.GetType(attr.FullName);
			foreach (var kind in resource?.GetNestedTypes() ?? Type.EmptyTypes)
				foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
				{
					int id = (int)field.GetValue(null);
					names[id] = field.Name;
					ids[kind.Name + "/" + field.Name] = id;
				}
		}

		/// <summary>The name behind a resource id, or null.</summary>
		public static string Name(int id) { Load(); return names.TryGetValue(id, out var n) ? n : null; }

		/// <summary>The id of Resource.KIND.NAME (KIND as the designer writes it: Id, Layout, String...), or 0.</summary>
		public static int Id(string kind, string name) { Load(); return ids.TryGetValue(kind + "/" + name, out var id) ? id : 0; }

		public static Stream Open(string path) => Device.AppAssembly.GetManifestResourceStream("Resources/" + path);

		static Dictionary<string, object> Values(string language)
		{
			Load();
			var folder = string.IsNullOrEmpty(language) ? "values" : "values-" + language;
			if (values.TryGetValue(folder, out var table)) return table;
			table = new Dictionary<string, object>();
			foreach (var res in Device.AppAssembly.GetManifestResourceNames().Where(r => r.StartsWith("Resources/" + folder + "/")))
			{
				using var stream = Device.AppAssembly.GetManifestResourceStream(res);
				foreach (var e in XDocument.Load(stream).Root.Elements())
				{
					var name = (string)e.Attribute("name");
					if (name == null) continue;
					if (e.Name.LocalName.EndsWith("array"))
						table[e.Name.LocalName + "/" + name] = e.Elements("item").Select(i => Unescape(i.Value)).ToArray();
					else
						table[Kind(e) + "/" + name] = Unescape(e.Value);
				}
			}
			return values[folder] = table;
		}

		static string Kind(XElement e) => e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;

		static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");

		/// <summary>A value (string, color, dimen, integer, bool) for the language, falling back to values/.</summary>
		public static string Value(string kind, string name, string language)
		{
			if (name == null) return null;
			foreach (var lang in new[] { language, null })
				if (Values(lang).TryGetValue(kind + "/" + name, out var v))
				{
					var s = (string)v;
					return s.StartsWith("@") && s.Contains("/") ? Value(s.Substring(1, s.IndexOf('/') - 1), s.Substring(s.IndexOf('/') + 1), language) : s;
				}
			return null;
		}

		public static string[] Array(string name, string language)
		{
			foreach (var lang in new[] { language, null })
				foreach (var kind in new[] { "string-array", "array" })
					if (name != null && Values(lang).TryGetValue(kind + "/" + name, out var v)) return (string[])v;
			throw new Android.Content.Res.Resources.NotFoundException("array/" + name);
		}

		/// <summary>Resolves "@string/x" (or a literal) the way a layout attribute is read.</summary>
		public static string Text(string attribute, string language)
		{
			if (attribute == null || !attribute.StartsWith("@")) return attribute;
			var slash = attribute.IndexOf('/');
			var kind = attribute.Substring(1, slash - 1).TrimStart('+');
			return Value(kind, attribute.Substring(slash + 1), language) ?? attribute;
		}
	}
}
