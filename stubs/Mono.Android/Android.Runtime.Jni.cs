// Stand-in of Android.Runtime's JNI layer (Mono.Android): JNIEnv, JValue, JNINativeWrapper, JavaList, JavaDictionary, over a plain Java VM that keeps each Java object as a bag of fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Android.Runtime
{
	/// <summary>One JNI argument: a primitive, or a handle (an IJavaObject passes its own).</summary>
	public struct JValue
	{
		internal readonly object Value;
		public JValue(int value) { Value = value; }
		public JValue(long value) { Value = value; }
		public JValue(bool value) { Value = value; }
		public JValue(IntPtr handle) { Value = handle; }
		public JValue(IJavaObject value) { Value = JavaVM.HandleOf(value); }
	}

	public static class JNINativeWrapper
	{
		public static Delegate CreateDelegate(Delegate dlg) => dlg;
	}

	/// <summary>A java.util.List held by the VM; a managed list crosses over as a copy.</summary>
	public sealed class JavaList<T> : List<T>
	{
		public JavaList(IEnumerable<T> items) : base(items) { }
		public static IntPtr ToLocalJniHandle(IList<T> items) => items == null ? IntPtr.Zero : JavaVM.NewRef(new JavaList<T>(items));
		public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
			=> JavaVM.Take(handle, transfer) switch { null => null, IList<T> l => l, IEnumerable e => e.Cast<T>().ToList(), var o => throw JavaVM.Mismatch(o, "java.util.List") };
	}

	/// <summary>A java.util.Map held by the VM; a managed dictionary crosses over as a copy.</summary>
	public sealed class JavaDictionary<K, V> : Dictionary<K, V>
	{
		public JavaDictionary(IDictionary<K, V> items) : base(items) { }
		public static IntPtr ToLocalJniHandle(IDictionary<K, V> items) => items == null ? IntPtr.Zero : JavaVM.NewRef(new JavaDictionary<K, V>(items));
		public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
			=> JavaVM.Take(handle, transfer) switch { null => null, IDictionary<K, V> d => d, var o => throw JavaVM.Mismatch(o, "java.util.Map") };
	}

	public static class JNIEnv
	{
		public static IntPtr FindClass(string name) => JavaVM.Class(name).Handle;
		public static IntPtr FindClass(string name, ref IntPtr cache) => cache != IntPtr.Zero ? cache : cache = FindClass(name);
		public static IntPtr GetMethodID(IntPtr jclass, string name, string sig) => JavaVM.Method(jclass, name, sig, false);
		public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string sig) => JavaVM.Method(jclass, name, sig, true);

		public static IntPtr StartCreateInstance(Type type, string sig, params JValue[] args) => JavaVM.NewRef(new JavaVM.JObject(JavaVM.ClassOf(type)));
		public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr ctor, params JValue[] args) => JavaVM.NewRef(new JavaVM.JObject((JavaVM.JClass)JavaVM.Target(jclass)));
		public static void FinishCreateInstance(IntPtr instance, string sig, params JValue[] args) => JavaVM.Construct(instance, args);
		public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr ctor, params JValue[] args) => JavaVM.Construct(instance, args);

		public static void CallVoidMethod(IntPtr self, IntPtr method, params JValue[] args) => JavaVM.Invoke(self, method, args);
		public static int CallIntMethod(IntPtr self, IntPtr method, params JValue[] args) => Convert.ToInt32(JavaVM.Invoke(self, method, args));
		public static long CallLongMethod(IntPtr self, IntPtr method, params JValue[] args) => Convert.ToInt64(JavaVM.Invoke(self, method, args));
		public static bool CallBooleanMethod(IntPtr self, IntPtr method, params JValue[] args) => Convert.ToBoolean(JavaVM.Invoke(self, method, args));
		public static IntPtr CallObjectMethod(IntPtr self, IntPtr method, params JValue[] args) => JavaVM.NewRef(JavaVM.Invoke(self, method, args));
		public static void CallNonvirtualVoidMethod(IntPtr self, IntPtr jclass, IntPtr method, params JValue[] args) => CallVoidMethod(self, method, args);
		public static int CallNonvirtualIntMethod(IntPtr self, IntPtr jclass, IntPtr method, params JValue[] args) => CallIntMethod(self, method, args);
		public static IntPtr CallNonvirtualObjectMethod(IntPtr self, IntPtr jclass, IntPtr method, params JValue[] args) => CallObjectMethod(self, method, args);
		public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr method, params JValue[] args) => JavaVM.NewRef(JavaVM.Invoke(jclass, method, args));

		public static IntPtr NewString(string value) => value == null ? IntPtr.Zero : JavaVM.NewRef(value);
		public static string GetString(IntPtr handle, JniHandleOwnership transfer) => (string)JavaVM.Take(handle, transfer);

		public static IntPtr NewGlobalRef(IntPtr handle) => JavaVM.NewRef(JavaVM.Target(handle));
		public static void DeleteLocalRef(IntPtr handle) => JavaVM.Delete(handle);
		public static void DeleteGlobalRef(IntPtr handle) => JavaVM.Delete(handle);

		public static IntPtr GetObjectClass(IntPtr handle) => JavaVM.NewRef(JavaVM.ClassOfTarget(JavaVM.Target(handle)));
		public static bool IsInstanceOf(IntPtr handle, IntPtr jclass) => JavaVM.ClassOfTarget(JavaVM.Target(handle)).Is((JavaVM.JClass)JavaVM.Target(jclass));
		public static string GetClassNameFromInstance(IntPtr handle) => JavaVM.ClassOfTarget(JavaVM.Target(handle)).Name.Replace('/', '.');
		public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : JavaVM.NewRef(JavaVM.Target(JavaVM.HandleOf(value)));
	}

	/// <summary>
	/// The plain Java VM: handles are keys into one table of references to classes, method IDs,
	/// strings, lists, maps and objects. An object is a bag of fields: getX()/isX() read field X,
	/// setX(v) stores it (an (amount, TimeUnit) pair as milliseconds) and returns the receiver when
	/// its signature returns the receiver's class; a constructor keeps each object argument under
	/// its class's simple name; other methods are recorded and give the default of their return
	/// type. A static getter gives the class's one shared instance of its return type.
	/// </summary>
	public static class JavaVM
	{
		internal sealed class JClass
		{
			public string Name; public IntPtr Handle; public JClass Super; public List<JClass> Interfaces = new List<JClass>();
			public readonly Dictionary<string, object> Statics = new Dictionary<string, object>();
			public bool Is(JClass other) => this == other || other.Name == "java/lang/Object" || (Super?.Is(other) ?? false) || Interfaces.Any(i => i.Is(other));
		}
		internal sealed class JMethod { public JClass Class; public string Name, Signature; public bool Static; }
		internal sealed class JObject
		{
			public JObject(JClass c) { Class = c; }
			public readonly JClass Class;
			public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
			public readonly List<string> Calls = new List<string>();
		}

		static readonly object gate = new object();
		static readonly Dictionary<IntPtr, object> refs = new Dictionary<IntPtr, object>();
		static readonly Dictionary<string, JClass> classes = new Dictionary<string, JClass>();
		static readonly Dictionary<string, IntPtr> methods = new Dictionary<string, IntPtr>();
		static readonly Dictionary<object, IJavaObject> peers = new Dictionary<object, IJavaObject>(ReferenceEqualityComparer.Instance);
		static long next = 0x1000;

		/// <summary>The calls recorded on a Java object (constructor and methods that are not getters or setters).</summary>
		public static IReadOnlyList<string> Calls(IJavaObject value)
		{
			lock (gate) return Target(HandleOf(value)) is JObject o ? o.Calls.ToList() : new List<string>();
		}

		internal static IntPtr NewRef(object target)
		{
			if (target == null) return IntPtr.Zero;
			lock (gate) { var h = (IntPtr)(++next); refs[h] = target; return h; }
		}

		internal static object Target(IntPtr handle)
		{
			if (handle == IntPtr.Zero) return null;
			lock (gate) return refs.TryGetValue(handle, out var t) ? t : throw new InvalidOperationException($"JNI: stale or unknown handle 0x{handle:x}");
		}

		/// <summary>Reads a handle's target, releasing the handle when its reference is transferred.</summary>
		internal static object Take(IntPtr handle, JniHandleOwnership transfer)
		{
			var t = Target(handle);
			if (transfer != JniHandleOwnership.DoNotTransfer) Delete(handle);
			return t;
		}

		internal static void Delete(IntPtr handle)
		{
			lock (gate) if (!(refs.TryGetValue(handle, out var t) && t is JClass c && c.Handle == handle)) refs.Remove(handle);
		}

		internal static Exception Mismatch(object target, string javaType)
			=> new InvalidCastException($"Unable to convert instance of type '{ClassOfTarget(target).Name.Replace('/', '.')}' to type '{javaType}'.");

		internal static JClass Class(string name)
		{
			lock (gate)
			{
				if (classes.TryGetValue(name, out var c)) return c;
				c = classes[name] = new JClass { Name = name };
				c.Handle = NewRef(c);
				return c;
			}
		}

		/// <summary>The Java class of a managed type: its [Register] name (or its own name), with its Java base class and interfaces.</summary>
		internal static JClass ClassOf(Type type)
		{
			var reg = (RegisterAttribute)Attribute.GetCustomAttribute(type, typeof(RegisterAttribute), false);
			var c = Class(reg?.Name ?? type.FullName.Replace('.', '/'));
			lock (gate)
			{
				if (c.Super == null && type.BaseType != null && typeof(IJavaObject).IsAssignableFrom(type.BaseType)) c.Super = ClassOf(type.BaseType);
				if (c.Interfaces.Count == 0)
					foreach (var i in type.GetInterfaces())
						if (Attribute.GetCustomAttribute(i, typeof(RegisterAttribute), false) is RegisterAttribute r) c.Interfaces.Add(Class(r.Name));
			}
			return c;
		}

		internal static JClass ClassOfTarget(object target) => target switch
		{
			JObject o => o.Class,
			JClass _ => Class("java/lang/Class"),
			string _ => Class("java/lang/String"),
			IDictionary _ => Class("java/util/HashMap"),
			IList _ => Class("java/util/ArrayList"),
			_ => Class("java/lang/Object"),
		};

		internal static IntPtr Method(IntPtr jclass, string name, string sig, bool isStatic)
		{
			var c = (JClass)Target(jclass);
			lock (gate)
			{
				var key = $"{c.Name}.{name}{sig}{(isStatic ? " static" : "")}";
				if (!methods.TryGetValue(key, out var h)) methods[key] = h = NewRef(new JMethod { Class = c, Name = name, Signature = sig, Static = isStatic });
				return h;
			}
		}

		/// <summary>The handle of a managed Java object, giving it a Java object of its own class first if it has none yet.</summary>
		internal static IntPtr HandleOf(IJavaObject value)
		{
			if (value == null) return IntPtr.Zero;
			if (value.Handle == IntPtr.Zero && value is Java.Lang.Object o) o.EnsureJavaPeer();
			return value.Handle;
		}

		internal static void SetPeer(IntPtr handle, IJavaObject peer)
		{
			var t = Target(handle);
			lock (gate) if (t != null) peers[t] = peer;
		}

		internal static IJavaObject PeerOf(object target)
		{
			lock (gate) return target != null && peers.TryGetValue(target, out var p) ? p : null;
		}

		internal static void Release(IntPtr handle, IJavaObject peer)
		{
			lock (gate)
			{
				if (refs.TryGetValue(handle, out var t) && peers.TryGetValue(t, out var p) && p == peer) peers.Remove(t);
				Delete(handle);
			}
		}

		internal static void Construct(IntPtr instance, JValue[] args)
		{
			var o = (JObject)Target(instance);
			var a = args.Select(Arg).ToArray();
			lock (gate)
			{
				foreach (var x in a.OfType<JObject>()) o.Fields[x.Class.Name.Substring(x.Class.Name.LastIndexOfAny(new[] { '/', '$' }) + 1)] = x;
				o.Calls.Add(Describe("<init>", a));
			}
		}

		static object Arg(JValue v) => v.Value is IntPtr h ? Target(h) : v.Value;

		static string Describe(string name, object[] args)
			=> $"{name}({string.Join(", ", args.Select(x => x switch { null => "null", string s => "\"" + s + "\"", bool b => b ? "true" : "false", int or long => x.ToString(), _ => ClassOfTarget(x).Name.Replace('/', '.') }))})";

		/// <summary>Runs a method on an object (or, for a static method, on its class) and gives its result as a value or a target.</summary>
		internal static object Invoke(IntPtr self, IntPtr method, JValue[] args)
		{
			var m = (JMethod)Target(method);
			var a = args.Select(Arg).ToArray();
			var receiver = Target(self);
			var fields = m.Static ? m.Class.Statics : (receiver as JObject ?? throw new InvalidOperationException($"JNI: {m.Name} called on a {ClassOfTarget(receiver).Name}")).Fields;
			var ret = m.Signature.Substring(m.Signature.IndexOf(')') + 1);
			var name = m.Name;
			lock (gate)
			{
				string field = a.Length == 0 && name.Length > 3 && name.StartsWith("get") ? name.Substring(3)
					: a.Length == 0 && name.Length > 2 && name.StartsWith("is") && char.IsUpper(name[2]) ? name.Substring(2) : null;
				if (field != null)
				{
					if (!fields.TryGetValue(field, out var v) && m.Static && ret.StartsWith("L"))
						fields[field] = v = new JObject(Class(ret.Substring(1, ret.Length - 2)));
					return Typed(v, ret);
				}
				if (a.Length >= 1 && name.Length > 3 && name.StartsWith("set") && char.IsUpper(name[3]))
				{
					fields[name.Substring(3)] = a.Length == 2 && PeerOf(a[1]) is Java.Util.Concurrent.TimeUnit unit ? unit.ToMillis(Convert.ToInt64(a[0])) : a[0];
					return receiver is JObject r && ret.StartsWith("L") && r.Class.Is(Class(ret.Substring(1, ret.Length - 2))) ? r : null;
				}
				if (receiver is JObject o) o.Calls.Add(Describe(name, a));
				return Typed(null, ret);
			}
		}

		static object Typed(object v, string ret) => ret switch
		{
			"I" => Convert.ToInt32(v ?? 0),
			"J" => Convert.ToInt64(v ?? 0L),
			"Z" => Convert.ToBoolean(v ?? false),
			"V" => null,
			_ => v,
		};
	}
}
