// Stand-in of Java.Net, Javax.Net.Ssl and Java.Util.Concurrent (Mono.Android): the types the Squareup binding names.
using System;
using Android.Runtime;

namespace Java.Net
{
	/// <summary>
	/// These classes declare no members, unlike their Mono.Android counterparts.
	/// </summary>
	[Register("java/net/Proxy", DoNotGenerateAcw = true)] public class Proxy : Java.Lang.Object { }
	[Register("java/net/ProxySelector", DoNotGenerateAcw = true)] public abstract class ProxySelector : Java.Lang.Object { }
	[Register("java/net/URI", DoNotGenerateAcw = true)] public sealed class URI : Java.Lang.Object { }
	[Register("java/net/URL", DoNotGenerateAcw = true)] public sealed class URL : Java.Lang.Object { }
	[Register("java/net/URLConnection", DoNotGenerateAcw = true)] public abstract class URLConnection : Java.Lang.Object { }
	[Register("java/net/HttpURLConnection", DoNotGenerateAcw = true)] public abstract class HttpURLConnection : URLConnection { }
	[Register("java/net/CacheRequest", DoNotGenerateAcw = true)] public abstract class CacheRequest : Java.Lang.Object { }
	[Register("java/net/CacheResponse", DoNotGenerateAcw = true)] public abstract class CacheResponse : Java.Lang.Object { }
	[Register("java/net/CookieHandler", DoNotGenerateAcw = true)] public abstract class CookieHandler : Java.Lang.Object { }
	[Register("java/net/ResponseCache", DoNotGenerateAcw = true)] public abstract class ResponseCache : Java.Lang.Object { }
	[Register("java/net/Socket", DoNotGenerateAcw = true)] public class Socket : Java.Lang.Object { }
	[Register("java/net/URLStreamHandler", DoNotGenerateAcw = true)] public abstract class URLStreamHandler : Java.Lang.Object { }

	/// <summary>
	/// Its invoker name is empty, so GetObject cannot wrap a Java object as this interface and
	/// throws NotSupportedException.
	/// </summary>
	[Register("java/net/URLStreamHandlerFactory", "", "")]
	public interface IURLStreamHandlerFactory : IJavaObject
	{
		URLStreamHandler CreateURLStreamHandler(string protocol);
	}
}

namespace Javax.Net.Ssl
{
	[Register("javax/net/ssl/HostnameVerifier", "", "")] public interface IHostnameVerifier : IJavaObject { }
	[Register("javax/net/ssl/SSLSocketFactory", DoNotGenerateAcw = true)] public abstract class SSLSocketFactory : Java.Lang.Object { }
}

namespace Java.Util.Concurrent
{
	/// <summary>java.util.concurrent.TimeUnit: the Java VM stand-in stores an (amount, unit) pair as milliseconds.</summary>
	[Register("java/util/concurrent/TimeUnit", DoNotGenerateAcw = true)]
	public sealed class TimeUnit : Java.Lang.Object
	{
		readonly long nanos;
		readonly string name;
		TimeUnit(string name, long nanos) { this.name = name; this.nanos = nanos; }

		public static TimeUnit Nanoseconds { get; } = new TimeUnit("NANOSECONDS", 1);
		public static TimeUnit Microseconds { get; } = new TimeUnit("MICROSECONDS", 1_000);
		public static TimeUnit Milliseconds { get; } = new TimeUnit("MILLISECONDS", 1_000_000);
		public static TimeUnit Seconds { get; } = new TimeUnit("SECONDS", 1_000_000_000);
		public static TimeUnit Minutes { get; } = new TimeUnit("MINUTES", 60_000_000_000);
		public static TimeUnit Hours { get; } = new TimeUnit("HOURS", 3_600_000_000_000);
		public static TimeUnit Days { get; } = new TimeUnit("DAYS", 86_400_000_000_000);

		/// <summary>
		/// Overflow wraps here, where Java's toMillis clamps to Long.MAX_VALUE or Long.MIN_VALUE.
		/// </summary>
		public long ToMillis(long duration) => nanos >= 1_000_000 ? duration * (nanos / 1_000_000) : duration / (1_000_000 / nanos);
		public override string ToString() => name;
	}
}
