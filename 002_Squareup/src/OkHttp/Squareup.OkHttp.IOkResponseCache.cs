/*
 * Binds the Java interface com/squareup/okhttp/OkResponseCache so managed code can use it as an
 * IJavaObject. Each member's Register attribute gives the Java method name and JNI signature, plus
 * a handler on IOkResponseCacheInvoker in the Picasso assembly. The Get, Put and Update methods
 * use java.net cache types directly, while the two Track methods take no data or a ResponseSource.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Squareup.OkHttp
{
	[global::Android.Runtime.Register ("com/squareup/okhttp/OkResponseCache", "", "Squareup.OkHttp.IOkResponseCacheInvoker")]
	public interface IOkResponseCache : IJavaObject
	{

		/// <summary>
		/// The JNI signature takes a java.util.Map here, which is exposed as a dictionary from
		/// header name to a list of string values.
		/// </summary>
		[global::Android.Runtime.Register ("get", "(Ljava/net/URI;Ljava/lang/String;Ljava/util/Map;)Ljava/net/CacheResponse;", "GetGet_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_Handler:Squareup.OkHttp.IOkResponseCacheInvoker, Picasso")]
		Java.Net.CacheResponse Get (Java.Net.URI p0, string p1, System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<string>> p2);

		[global::Android.Runtime.Register ("maybeRemove", "(Ljava/lang/String;Ljava/net/URI;)V", "GetMaybeRemove_Ljava_lang_String_Ljava_net_URI_Handler:Squareup.OkHttp.IOkResponseCacheInvoker, Picasso")]
		void MaybeRemove (string p0, Java.Net.URI p1);

		/// <summary>
		/// Returns a java.net.CacheRequest built from a URI and the URLConnection whose response is
		/// being stored.
		/// </summary>
		[global::Android.Runtime.Register ("put", "(Ljava/net/URI;Ljava/net/URLConnection;)Ljava/net/CacheRequest;", "GetPut_Ljava_net_URI_Ljava_net_URLConnection_Handler:Squareup.OkHttp.IOkResponseCacheInvoker, Picasso")]
		Java.Net.CacheRequest Put (Java.Net.URI p0, Java.Net.URLConnection p1);

		/// <summary>
		/// The "()V" signature means the Java method takes no arguments and returns nothing.
		/// </summary>
		[global::Android.Runtime.Register ("trackConditionalCacheHit", "()V", "GetTrackConditionalCacheHitHandler:Squareup.OkHttp.IOkResponseCacheInvoker, Picasso")]
		void TrackConditionalCacheHit ();

		[global::Android.Runtime.Register ("trackResponse", "(Lcom/squareup/okhttp/ResponseSource;)V", "GetTrackResponse_Lcom_squareup_okhttp_ResponseSource_Handler:Squareup.OkHttp.IOkResponseCacheInvoker, Picasso")]
		void TrackResponse (Squareup.OkHttp.ResponseSource p0);

		/// <summary>
		/// Takes a CacheResponse and the HttpURLConnection that produced the newer response; the
		/// "V" return means no result.
		/// </summary>
		[global::Android.Runtime.Register ("update", "(Ljava/net/CacheResponse;Ljava/net/HttpURLConnection;)V", "GetUpdate_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_Handler:Squareup.OkHttp.IOkResponseCacheInvoker, Picasso")]
		void Update (Java.Net.CacheResponse p0, Java.Net.HttpURLConnection p1);

	}
}
