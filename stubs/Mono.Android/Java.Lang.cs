// Stand-in of Java.Lang (Mono.Android): the base Java object and the few java.lang types the code calls.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public partial class Object : IJavaObject, IDisposable
	{
		public Object() { }

		/// <summary>
		/// Name below is the .NET full type name, where Mono.Android gives the Java class name,
		/// such as java.lang.String.
		/// </summary>
		public Class Class => new Class(GetType());

		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

		public static implicit operator Object(string value) => value == null ? null : new String(value);
		public static implicit operator Object(int value) => new Integer(value);
		public static implicit operator Object(Object[] value) => value == null ? null : new JavaArray(value);
		public static explicit operator int(Object value) => ((Integer)value).Value;
		public static explicit operator string(Object value) => value?.ToString();
	}

	/// <summary>A Java array held as a .NET one (Filter.FilterResults.Values).</summary>
	public class JavaArray : Object
	{
		public JavaArray(Object[] items) { Items = items; }
		public Object[] Items { get; }
	}

	public interface ICharSequence : IJavaObject
	{
		string ToString();
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string value;
		public String(string value) { this.value = value ?? ""; }
		public override string ToString() => value;
		public override bool Equals(object obj) => obj is String s && s.value == value;
		public override int GetHashCode() => value.GetHashCode();
	}

	public sealed class Integer : Object
	{
		public Integer(int value) { Value = value; }
		public int Value { get; }
		public override string ToString() => Value.ToString();
		public override bool Equals(object obj) => obj is Integer i && i.Value == Value;
		public override int GetHashCode() => Value;
	}

	public sealed class Class : Object
	{
		readonly Type type;
		public Class(Type type) { this.type = type; }
		public string Name => type.FullName;
		public string SimpleName => type.Name;
	}

	public static class Math
	{
		public static int Min(int a, int b) => System.Math.Min(a, b);
	}
}

namespace Java.IO
{
	public interface ICloseable : IJavaObject
	{
		void Close();
	}

	public class File : Java.Lang.Object
	{
		readonly string path;
		public File(string path) { this.path = path; }
		public bool CreateNewFile()
		{
			if (System.IO.File.Exists(path)) return false;
			System.IO.File.Create(path).Dispose();
			return true;
		}
		/// <summary>
		/// Returned as given, where Java resolves a relative path against the working directory.
		/// </summary>
		public string AbsolutePath => path;
	}
}

namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		public Locale(string language) { Language = language; }
		public string Language { get; }
		/// <summary>
		/// ToString gives "en" here, where Java's Locale.US gives "en_US".
		/// </summary>
		public static Locale Us => new Locale("en");
		public override string ToString() => Language;
	}
}
