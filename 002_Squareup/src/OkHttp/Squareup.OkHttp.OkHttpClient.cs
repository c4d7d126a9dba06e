#pragma warning disable 1591

using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Squareup.OkHttp {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']"
	[global::Android.Runtime.RegisterAttribute ("com/squareup/okhttp/OkHttpClient", DoNotGenerateAcw=true)]
	public sealed class OkHttpClient : global::Java.Lang.Object, global::Java.Net.IURLStreamHandlerFactory {
		/// <summary>
		/// Holds the cached JNI class reference for com/squareup/okhttp/OkHttpClient. It stays zero
		/// until class_ref runs for the first time.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass takes java_class_handle by ref. If the handle is already set, it returns it;
		/// if not, it looks up the class and stores the result there. Every GetMethodID call in
		/// this class resolves against this value, so each method lookup works from the same class
		/// reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/okhttp/OkHttpClient", ref java_class_handle);
			}
		}

		/// <summary>
		/// Wraps a Java reference that already exists instead of creating a new Java object. The
		/// transfer argument tells the base class whether this wrapper takes ownership of that
		/// reference. The runtime's GetObject calls use this (IntPtr, JniHandleOwnership) shape to
		/// build wrappers for returned objects, such as the OkHttpClient values the setters below
		/// return.
		/// </summary>
		internal OkHttpClient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Reports the Java class this binding stands for to the Java.Lang.Object base. It uses the
		/// same cached class_ref that the method lookups use.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed type that ThresholdClass corresponds to. It is paired with
		/// ThresholdClass, so the two always name the same class on each side of the bridge.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (OkHttpClient); }
		}

		/// <summary>
		/// Caches the method ID for the Java no-argument constructor "&lt;init&gt;" with signature
		/// "()V". It stays zero until the first construction of this exact type.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/constructor[@name='OkHttpClient' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public OkHttpClient ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle here means a Java peer is already attached to this instance. The
			// constructor then returns without creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			if (GetType () != typeof (OkHttpClient)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}
			// Looks up the constructor ID only once. Later constructions reuse the cached value
			// stored in the static field.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// StartCreateInstance allocates the Java object and returns a local reference to it.
			// TransferLocalRef makes this wrapper take that reference over. Handle has to be set
			// at this point, because the next call reads Handle to run the Java constructor on the
			// allocated object.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor on the object just allocated. Until this call completes,
			// the Java object has not been initialised.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Every static IntPtr field declared beside a member follows the same pattern. It caches
		/// one Java method ID, stays zero until that member is first used, and afterwards spares
		/// the name-and-signature lookup.
		/// </summary>
		static IntPtr id_getAuthenticator;
		/// <summary>
		/// Reads the Java client's authenticator. This and the other properties have only getters;
		/// to change a setting you call the matching Set method.
		/// </summary>
		public global::Squareup.OkHttp.IOkAuthenticator Authenticator {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getAuthenticator' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAuthenticator", "()Lcom/squareup/okhttp/OkAuthenticator;", "GetGetAuthenticatorHandler")]
			get {
				if (id_getAuthenticator == IntPtr.Zero)
					id_getAuthenticator = JNIEnv.GetMethodID (class_ref, "getAuthenticator", "()Lcom/squareup/okhttp/OkAuthenticator;");
				// CallObjectMethod returns a local reference to the result. GetObject wraps that
				// reference as IOkAuthenticator, and TransferLocalRef hands ownership of the
				// reference to the wrapper. If Java returns null, the property yields null.
				return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.IOkAuthenticator> (JNIEnv.CallObjectMethod  (Handle, id_getAuthenticator), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getConnectTimeout;
		/// <summary>
		/// Returns the Java getter's int value unchanged. Nothing here converts units, whereas
		/// SetConnectTimeout takes a long together with a TimeUnit.
		/// </summary>
		public int ConnectTimeout {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getConnectTimeout' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getConnectTimeout", "()I", "GetGetConnectTimeoutHandler")]
			get {
				if (id_getConnectTimeout == IntPtr.Zero)
					id_getConnectTimeout = JNIEnv.GetMethodID (class_ref, "getConnectTimeout", "()I");
				// CallIntMethod maps the Java int result ("()I") directly to a C# int, so no
				// wrapper object is involved.
				return JNIEnv.CallIntMethod (Handle, id_getConnectTimeout);
			}
		}

		static IntPtr id_getConnectionPool;
		/// <summary>
		/// Returns a managed wrapper over the Java connection pool object that the client currently
		/// holds.
		/// </summary>
		public global::Squareup.OkHttp.ConnectionPool ConnectionPool {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getConnectionPool' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getConnectionPool", "()Lcom/squareup/okhttp/ConnectionPool;", "GetGetConnectionPoolHandler")]
			get {
				if (id_getConnectionPool == IntPtr.Zero)
					id_getConnectionPool = JNIEnv.GetMethodID (class_ref, "getConnectionPool", "()Lcom/squareup/okhttp/ConnectionPool;");
				return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.ConnectionPool> (JNIEnv.CallObjectMethod  (Handle, id_getConnectionPool), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getCookieHandler;
		/// <summary>
		/// Returns the client's java.net.CookieHandler wrapped as a managed object, or null if Java
		/// returns null.
		/// </summary>
		public global::Java.Net.CookieHandler CookieHandler {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getCookieHandler' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getCookieHandler", "()Ljava/net/CookieHandler;", "GetGetCookieHandlerHandler")]
			get {
				if (id_getCookieHandler == IntPtr.Zero)
					id_getCookieHandler = JNIEnv.GetMethodID (class_ref, "getCookieHandler", "()Ljava/net/CookieHandler;");
				return global::Java.Lang.Object.GetObject<global::Java.Net.CookieHandler> (JNIEnv.CallObjectMethod  (Handle, id_getCookieHandler), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getFollowProtocolRedirects;
		/// <summary>
		/// Reads the Java boolean (signature "()Z") with CallBooleanMethod and returns it as a C#
		/// bool.
		/// </summary>
		public bool FollowProtocolRedirects {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getFollowProtocolRedirects' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getFollowProtocolRedirects", "()Z", "GetGetFollowProtocolRedirectsHandler")]
			get {
				if (id_getFollowProtocolRedirects == IntPtr.Zero)
					id_getFollowProtocolRedirects = JNIEnv.GetMethodID (class_ref, "getFollowProtocolRedirects", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_getFollowProtocolRedirects);
			}
		}

		static IntPtr id_getHostnameVerifier;
		/// <summary>
		/// Returns the verifier as the IHostnameVerifier interface wrapper, because the Java type
		/// is an interface rather than a class.
		/// </summary>
		public global::Javax.Net.Ssl.IHostnameVerifier HostnameVerifier {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getHostnameVerifier' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getHostnameVerifier", "()Ljavax/net/ssl/HostnameVerifier;", "GetGetHostnameVerifierHandler")]
			get {
				if (id_getHostnameVerifier == IntPtr.Zero)
					id_getHostnameVerifier = JNIEnv.GetMethodID (class_ref, "getHostnameVerifier", "()Ljavax/net/ssl/HostnameVerifier;");
				return global::Java.Lang.Object.GetObject<global::Javax.Net.Ssl.IHostnameVerifier> (JNIEnv.CallObjectMethod  (Handle, id_getHostnameVerifier), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getOkResponseCache;
		/// <summary>
		/// Reads OkHttp's own cache type. This is a separate Java getter from ResponseCache below,
		/// and the two return different types.
		/// </summary>
		public global::Squareup.OkHttp.IOkResponseCache OkResponseCache {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getOkResponseCache' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getOkResponseCache", "()Lcom/squareup/okhttp/OkResponseCache;", "GetGetOkResponseCacheHandler")]
			get {
				if (id_getOkResponseCache == IntPtr.Zero)
					id_getOkResponseCache = JNIEnv.GetMethodID (class_ref, "getOkResponseCache", "()Lcom/squareup/okhttp/OkResponseCache;");
				return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.IOkResponseCache> (JNIEnv.CallObjectMethod  (Handle, id_getOkResponseCache), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getProxy;
		/// <summary>
		/// Returns the java.net.Proxy the Java client reports, wrapped as a managed object.
		/// </summary>
		public global::Java.Net.Proxy Proxy {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getProxy' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getProxy", "()Ljava/net/Proxy;", "GetGetProxyHandler")]
			get {
				if (id_getProxy == IntPtr.Zero)
					id_getProxy = JNIEnv.GetMethodID (class_ref, "getProxy", "()Ljava/net/Proxy;");
				return global::Java.Lang.Object.GetObject<global::Java.Net.Proxy> (JNIEnv.CallObjectMethod  (Handle, id_getProxy), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getProxySelector;
		/// <summary>
		/// Returns the java.net.ProxySelector the Java client reports. The Proxy and ProxySelector
		/// settings are read through separate calls.
		/// </summary>
		public global::Java.Net.ProxySelector ProxySelector {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getProxySelector' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getProxySelector", "()Ljava/net/ProxySelector;", "GetGetProxySelectorHandler")]
			get {
				if (id_getProxySelector == IntPtr.Zero)
					id_getProxySelector = JNIEnv.GetMethodID (class_ref, "getProxySelector", "()Ljava/net/ProxySelector;");
				return global::Java.Lang.Object.GetObject<global::Java.Net.ProxySelector> (JNIEnv.CallObjectMethod  (Handle, id_getProxySelector), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getReadTimeout;
		/// <summary>
		/// Reads the read timeout the same way ConnectTimeout does. The Java int comes back as is,
		/// with no unit conversion in this code.
		/// </summary>
		public int ReadTimeout {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getReadTimeout' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getReadTimeout", "()I", "GetGetReadTimeoutHandler")]
			get {
				if (id_getReadTimeout == IntPtr.Zero)
					id_getReadTimeout = JNIEnv.GetMethodID (class_ref, "getReadTimeout", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getReadTimeout);
			}
		}

		static IntPtr id_getResponseCache;
		/// <summary>
		/// Reads the java.net.ResponseCache. Of the two cache types, only this one has a Set method
		/// in this class.
		/// </summary>
		public global::Java.Net.ResponseCache ResponseCache {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getResponseCache' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getResponseCache", "()Ljava/net/ResponseCache;", "GetGetResponseCacheHandler")]
			get {
				if (id_getResponseCache == IntPtr.Zero)
					id_getResponseCache = JNIEnv.GetMethodID (class_ref, "getResponseCache", "()Ljava/net/ResponseCache;");
				return global::Java.Lang.Object.GetObject<global::Java.Net.ResponseCache> (JNIEnv.CallObjectMethod  (Handle, id_getResponseCache), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getRoutesDatabase;
		/// <summary>
		/// The property name matches the Java getter getRoutesDatabase, while the type it returns
		/// is RouteDatabase.
		/// </summary>
		public global::Squareup.OkHttp.RouteDatabase RoutesDatabase {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getRoutesDatabase' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getRoutesDatabase", "()Lcom/squareup/okhttp/RouteDatabase;", "GetGetRoutesDatabaseHandler")]
			get {
				if (id_getRoutesDatabase == IntPtr.Zero)
					id_getRoutesDatabase = JNIEnv.GetMethodID (class_ref, "getRoutesDatabase", "()Lcom/squareup/okhttp/RouteDatabase;");
				return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.RouteDatabase> (JNIEnv.CallObjectMethod  (Handle, id_getRoutesDatabase), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getSslSocketFactory;
		/// <summary>
		/// Returns the Java SSLSocketFactory the client uses, wrapped as a managed object.
		/// </summary>
		public global::Javax.Net.Ssl.SSLSocketFactory SslSocketFactory {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getSslSocketFactory' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSslSocketFactory", "()Ljavax/net/ssl/SSLSocketFactory;", "GetGetSslSocketFactoryHandler")]
			get {
				if (id_getSslSocketFactory == IntPtr.Zero)
					id_getSslSocketFactory = JNIEnv.GetMethodID (class_ref, "getSslSocketFactory", "()Ljavax/net/ssl/SSLSocketFactory;");
				return global::Java.Lang.Object.GetObject<global::Javax.Net.Ssl.SSLSocketFactory> (JNIEnv.CallObjectMethod  (Handle, id_getSslSocketFactory), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getTransports;
		/// <summary>
		/// Returns the client's list of transport names as strings.
		/// </summary>
		public global::System.Collections.Generic.IList<string> Transports {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='getTransports' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getTransports", "()Ljava/util/List;", "GetGetTransportsHandler")]
			get {
				if (id_getTransports == IntPtr.Zero)
					id_getTransports = JNIEnv.GetMethodID (class_ref, "getTransports", "()Ljava/util/List;");
				// FromJniHandle builds a JavaList<string> over the returned Java list and takes
				// ownership of its local reference. Reads and writes through the resulting IList
				// go over JNI to that Java list object, not to a managed copy.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getTransports), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Implements the IURLStreamHandlerFactory interface by forwarding to the Java
		/// createURLStreamHandler method. Its single argument is a protocol name string.
		/// </summary>
		static IntPtr id_createURLStreamHandler_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='createURLStreamHandler' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("createURLStreamHandler", "(Ljava/lang/String;)Ljava/net/URLStreamHandler;", "")]
		public global::Java.Net.URLStreamHandler CreateURLStreamHandler (string p0)
		{
			if (id_createURLStreamHandler_Ljava_lang_String_ == IntPtr.Zero)
				id_createURLStreamHandler_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "createURLStreamHandler", "(Ljava/lang/String;)Ljava/net/URLStreamHandler;");
			// A Java string has to be created for the argument. NewString returns a local
			// reference that this method owns until it deletes it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The result is wrapped and takes ownership of its own local reference before the
			// argument reference is released.
			global::Java.Net.URLStreamHandler __ret = global::Java.Lang.Object.GetObject<global::Java.Net.URLStreamHandler> (JNIEnv.CallObjectMethod (Handle, id_createURLStreamHandler_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// Frees the argument string's local reference once the Java call has returned. Because
			// this happens after the result is wrapped, the returned handler is not affected.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		static IntPtr id_open_Ljava_net_URL_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='open' and count(parameter)=1 and parameter[1][@type='java.net.URL']]"
		[global::Android.Runtime.Register ("open", "(Ljava/net/URL;)Ljava/net/HttpURLConnection;", "")]
		public global::Java.Net.HttpURLConnection Open (global::Java.Net.URL p0)
		{
			// Unlike a string argument, the URL is already a Java object wrapper. JValue passes
			// its existing handle directly, so there is no temporary reference to delete
			// afterwards.
			if (id_open_Ljava_net_URL_ == IntPtr.Zero)
				id_open_Ljava_net_URL_ = JNIEnv.GetMethodID (class_ref, "open", "(Ljava/net/URL;)Ljava/net/HttpURLConnection;");
			return global::Java.Lang.Object.GetObject<global::Java.Net.HttpURLConnection> (JNIEnv.CallObjectMethod (Handle, id_open_Ljava_net_URL_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setAuthenticator_Lcom_squareup_okhttp_OkAuthenticator_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setAuthenticator' and count(parameter)=1 and parameter[1][@type='com.squareup.okhttp.OkAuthenticator']]"
		[global::Android.Runtime.Register ("setAuthenticator", "(Lcom/squareup/okhttp/OkAuthenticator;)Lcom/squareup/okhttp/OkHttpClient;", "")]
		public global::Squareup.OkHttp.OkHttpClient SetAuthenticator (global::Squareup.OkHttp.IOkAuthenticator p0)
		{
			// Returns whatever OkHttpClient object the Java setter returns, wrapped for .NET.
			// Chaining calls such as client.SetAuthenticator(a).SetProxy(p) depends on that
			// returned object.
			if (id_setAuthenticator_Lcom_squareup_okhttp_OkAuthenticator_ == IntPtr.Zero)
				id_setAuthenticator_Lcom_squareup_okhttp_OkAuthenticator_ = JNIEnv.GetMethodID (class_ref, "setAuthenticator", "(Lcom/squareup/okhttp/OkAuthenticator;)Lcom/squareup/okhttp/OkHttpClient;");
			return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.OkHttpClient> (JNIEnv.CallObjectMethod (Handle, id_setAuthenticator_Lcom_squareup_okhttp_OkAuthenticator_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setConnectTimeout_JLjava_util_concurrent_TimeUnit_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setConnectTimeout' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.util.concurrent.TimeUnit']]"
		[global::Android.Runtime.Register ("setConnectTimeout", "(JLjava/util/concurrent/TimeUnit;)V", "")]
		public void SetConnectTimeout (long p0, global::Java.Util.Concurrent.TimeUnit p1)
		{
			// Passes two arguments, a Java long and a TimeUnit handle. For example, (15,
			// TimeUnit.Seconds) sends 15 as "J" and the TimeUnit object as the second parameter.
			// The method calls CallVoidMethod and returns nothing, so unlike most setters here it
			// cannot be chained.
			if (id_setConnectTimeout_JLjava_util_concurrent_TimeUnit_ == IntPtr.Zero)
				id_setConnectTimeout_JLjava_util_concurrent_TimeUnit_ = JNIEnv.GetMethodID (class_ref, "setConnectTimeout", "(JLjava/util/concurrent/TimeUnit;)V");
			JNIEnv.CallVoidMethod (Handle, id_setConnectTimeout_JLjava_util_concurrent_TimeUnit_, new JValue (p0), new JValue (p1));
		}

		static IntPtr id_setConnectionPool_Lcom_squareup_okhttp_ConnectionPool_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setConnectionPool' and count(parameter)=1 and parameter[1][@type='com.squareup.okhttp.ConnectionPool']]"
		[global::Android.Runtime.Register ("setConnectionPool", "(Lcom/squareup/okhttp/ConnectionPool;)Lcom/squareup/okhttp/OkHttpClient;", "")]
		public global::Squareup.OkHttp.OkHttpClient SetConnectionPool (global::Squareup.OkHttp.ConnectionPool p0)
		{
			// Hands the pool wrapper's handle to Java and wraps the client object that Java
			// returns.
			if (id_setConnectionPool_Lcom_squareup_okhttp_ConnectionPool_ == IntPtr.Zero)
				id_setConnectionPool_Lcom_squareup_okhttp_ConnectionPool_ = JNIEnv.GetMethodID (class_ref, "setConnectionPool", "(Lcom/squareup/okhttp/ConnectionPool;)Lcom/squareup/okhttp/OkHttpClient;");
			return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.OkHttpClient> (JNIEnv.CallObjectMethod (Handle, id_setConnectionPool_Lcom_squareup_okhttp_ConnectionPool_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setCookieHandler_Ljava_net_CookieHandler_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setCookieHandler' and count(parameter)=1 and parameter[1][@type='java.net.CookieHandler']]"
		[global::Android.Runtime.Register ("setCookieHandler", "(Ljava/net/CookieHandler;)Lcom/squareup/okhttp/OkHttpClient;", "")]
		public global::Squareup.OkHttp.OkHttpClient SetCookieHandler (global::Java.Net.CookieHandler p0)
		{
			// Same call and return shape as the other chaining setters, with a
			// java.net.CookieHandler as the argument.
			if (id_setCookieHandler_Ljava_net_CookieHandler_ == IntPtr.Zero)
				id_setCookieHandler_Ljava_net_CookieHandler_ = JNIEnv.GetMethodID (class_ref, "setCookieHandler", "(Ljava/net/CookieHandler;)Lcom/squareup/okhttp/OkHttpClient;");
			return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.OkHttpClient> (JNIEnv.CallObjectMethod (Handle, id_setCookieHandler_Ljava_net_CookieHandler_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setFollowProtocolRedirects_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setFollowProtocolRedirects' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setFollowProtocolRedirects", "(Z)Lcom/squareup/okhttp/OkHttpClient;", "")]
		public global::Squareup.OkHttp.OkHttpClient SetFollowProtocolRedirects (bool p0)
		{
			// The C# bool becomes a Java boolean ("Z") inside JValue. The client object Java
			// returns is wrapped for chaining.
			if (id_setFollowProtocolRedirects_Z == IntPtr.Zero)
				id_setFollowProtocolRedirects_Z = JNIEnv.GetMethodID (class_ref, "setFollowProtocolRedirects", "(Z)Lcom/squareup/okhttp/OkHttpClient;");
			return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.OkHttpClient> (JNIEnv.CallObjectMethod (Handle, id_setFollowProtocolRedirects_Z, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setHostnameVerifier_Ljavax_net_ssl_HostnameVerifier_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setHostnameVerifier' and count(parameter)=1 and parameter[1][@type='javax.net.ssl.HostnameVerifier']]"
		[global::Android.Runtime.Register ("setHostnameVerifier", "(Ljavax/net/ssl/HostnameVerifier;)Lcom/squareup/okhttp/OkHttpClient;", "")]
		public global::Squareup.OkHttp.OkHttpClient SetHostnameVerifier (global::Javax.Net.Ssl.IHostnameVerifier p0)
		{
			// The interface wrapper is passed through its Java handle. The returned client is
			// wrapped so the call can be chained.
			if (id_setHostnameVerifier_Ljavax_net_ssl_HostnameVerifier_ == IntPtr.Zero)
				id_setHostnameVerifier_Ljavax_net_ssl_HostnameVerifier_ = JNIEnv.GetMethodID (class_ref, "setHostnameVerifier", "(Ljavax/net/ssl/HostnameVerifier;)Lcom/squareup/okhttp/OkHttpClient;");
			return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.OkHttpClient> (JNIEnv.CallObjectMethod (Handle, id_setHostnameVerifier_Ljavax_net_ssl_HostnameVerifier_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setProxy_Ljava_net_Proxy_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setProxy' and count(parameter)=1 and parameter[1][@type='java.net.Proxy']]"
		[global::Android.Runtime.Register ("setProxy", "(Ljava/net/Proxy;)Lcom/squareup/okhttp/OkHttpClient;", "")]
		public global::Squareup.OkHttp.OkHttpClient SetProxy (global::Java.Net.Proxy p0)
		{
			// Passes the java.net.Proxy handle to Java and wraps the returned client.
			if (id_setProxy_Ljava_net_Proxy_ == IntPtr.Zero)
				id_setProxy_Ljava_net_Proxy_ = JNIEnv.GetMethodID (class_ref, "setProxy", "(Ljava/net/Proxy;)Lcom/squareup/okhttp/OkHttpClient;");
			return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.OkHttpClient> (JNIEnv.CallObjectMethod (Handle, id_setProxy_Ljava_net_Proxy_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setProxySelector_Ljava_net_ProxySelector_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setProxySelector' and count(parameter)=1 and parameter[1][@type='java.net.ProxySelector']]"
		[global::Android.Runtime.Register ("setProxySelector", "(Ljava/net/ProxySelector;)Lcom/squareup/okhttp/OkHttpClient;", "")]
		public global::Squareup.OkHttp.OkHttpClient SetProxySelector (global::Java.Net.ProxySelector p0)
		{
			// Sets the ProxySelector through its own Java method. The Proxy setting is left to
			// SetProxy.
			if (id_setProxySelector_Ljava_net_ProxySelector_ == IntPtr.Zero)
				id_setProxySelector_Ljava_net_ProxySelector_ = JNIEnv.GetMethodID (class_ref, "setProxySelector", "(Ljava/net/ProxySelector;)Lcom/squareup/okhttp/OkHttpClient;");
			return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.OkHttpClient> (JNIEnv.CallObjectMethod (Handle, id_setProxySelector_Ljava_net_ProxySelector_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setReadTimeout_JLjava_util_concurrent_TimeUnit_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setReadTimeout' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.util.concurrent.TimeUnit']]"
		[global::Android.Runtime.Register ("setReadTimeout", "(JLjava/util/concurrent/TimeUnit;)V", "")]
		public void SetReadTimeout (long p0, global::Java.Util.Concurrent.TimeUnit p1)
		{
			// Matches SetConnectTimeout: it takes a long and a TimeUnit, makes a void call, and
			// has no return value to chain.
			if (id_setReadTimeout_JLjava_util_concurrent_TimeUnit_ == IntPtr.Zero)
				id_setReadTimeout_JLjava_util_concurrent_TimeUnit_ = JNIEnv.GetMethodID (class_ref, "setReadTimeout", "(JLjava/util/concurrent/TimeUnit;)V");
			JNIEnv.CallVoidMethod (Handle, id_setReadTimeout_JLjava_util_concurrent_TimeUnit_, new JValue (p0), new JValue (p1));
		}

		static IntPtr id_setResponseCache_Ljava_net_ResponseCache_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setResponseCache' and count(parameter)=1 and parameter[1][@type='java.net.ResponseCache']]"
		[global::Android.Runtime.Register ("setResponseCache", "(Ljava/net/ResponseCache;)Lcom/squareup/okhttp/OkHttpClient;", "")]
		public global::Squareup.OkHttp.OkHttpClient SetResponseCache (global::Java.Net.ResponseCache p0)
		{
			// Takes a java.net.ResponseCache; the OkResponseCache property has no counterpart
			// setter in this class. The client object Java returns is wrapped.
			if (id_setResponseCache_Ljava_net_ResponseCache_ == IntPtr.Zero)
				id_setResponseCache_Ljava_net_ResponseCache_ = JNIEnv.GetMethodID (class_ref, "setResponseCache", "(Ljava/net/ResponseCache;)Lcom/squareup/okhttp/OkHttpClient;");
			return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.OkHttpClient> (JNIEnv.CallObjectMethod (Handle, id_setResponseCache_Ljava_net_ResponseCache_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setSslSocketFactory_Ljavax_net_ssl_SSLSocketFactory_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setSslSocketFactory' and count(parameter)=1 and parameter[1][@type='javax.net.ssl.SSLSocketFactory']]"
		[global::Android.Runtime.Register ("setSslSocketFactory", "(Ljavax/net/ssl/SSLSocketFactory;)Lcom/squareup/okhttp/OkHttpClient;", "")]
		public global::Squareup.OkHttp.OkHttpClient SetSslSocketFactory (global::Javax.Net.Ssl.SSLSocketFactory p0)
		{
			// Passes the SSLSocketFactory handle and wraps the client object that Java returns.
			if (id_setSslSocketFactory_Ljavax_net_ssl_SSLSocketFactory_ == IntPtr.Zero)
				id_setSslSocketFactory_Ljavax_net_ssl_SSLSocketFactory_ = JNIEnv.GetMethodID (class_ref, "setSslSocketFactory", "(Ljavax/net/ssl/SSLSocketFactory;)Lcom/squareup/okhttp/OkHttpClient;");
			return global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.OkHttpClient> (JNIEnv.CallObjectMethod (Handle, id_setSslSocketFactory_Ljavax_net_ssl_SSLSocketFactory_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setTransports_Ljava_util_List_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='OkHttpClient']/method[@name='setTransports' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[global::Android.Runtime.Register ("setTransports", "(Ljava/util/List;)Lcom/squareup/okhttp/OkHttpClient;", "")]
		public global::Squareup.OkHttp.OkHttpClient SetTransports (global::System.Collections.Generic.IList<string> p0)
		{
			// Unlike the other setters, this one has to convert its managed argument into a new
			// Java object before making the call.
			if (id_setTransports_Ljava_util_List_ == IntPtr.Zero)
				id_setTransports_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setTransports", "(Ljava/util/List;)Lcom/squareup/okhttp/OkHttpClient;");
			IntPtr native_p0 = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (p0);
			// The returned client is wrapped before the argument reference is deleted, so the
			// value returned here is not affected by that cleanup.
			global::Squareup.OkHttp.OkHttpClient __ret = global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.OkHttpClient> (JNIEnv.CallObjectMethod (Handle, id_setTransports_Ljava_util_List_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// Releases only this method's local reference to the list. If the Java client keeps
			// the list, it does so through its own reference, so deleting the local one does not
			// free it.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

	}
}
#pragma warning restore 1591
