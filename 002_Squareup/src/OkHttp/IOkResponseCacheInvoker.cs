/*
 * Lets managed code call a Java object that implements com.squareup.okhttp.OkResponseCache through
 * JNI, and also holds the static callbacks Java uses to reach a managed IOkResponseCache. The
 * constructor checks the handle against the interface class and then keeps a global reference to
 * the object's own runtime class, which is used for every method ID lookup and is released in
 * Dispose. Each Java method has two paths. A public instance method looks up its method ID once
 * and caches it, turns string and map arguments into local JNI references, makes the call, and
 * frees those references. A static n_ method turns incoming handles into managed objects and
 * forwards the call, and it is reached through a delegate that is built once and cached.
 */
using System;
using Android.Runtime;

namespace Squareup.OkHttp {
	/// <summary>
	/// Maps this type to the Java interface name; DoNotGenerateAcw means no Java wrapper class is
	/// emitted for this type.
	/// </summary>
	[global::Android.Runtime.Register ("com/squareup/okhttp/OkResponseCache", DoNotGenerateAcw=true)]
	internal class IOkResponseCacheInvoker : global::Java.Lang.Object, IOkResponseCache {

		/// <summary>
		/// Looked up once when the type is initialized and shared by all instances; only Validate
		/// uses it, and nothing here releases it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/squareup/okhttp/OkResponseCache");
		/// <summary>
		/// Global reference to the wrapped object's concrete runtime class, not the interface;
		/// every GetMethodID call below resolves against it, and it is zero after Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer already bound to the handle, or wraps it; transfer says whether
		/// the caller's reference is handed over.
		/// </summary>
		public static new IOkResponseCache GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IOkResponseCache> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor call, so a handle that does not implement the interface
		/// throws InvalidCastException naming its Java class before any wrapper exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.squareup.okhttp.OkResponseCache"));
			return handle;
		}

		/// <summary>
		/// Zeroing class_ref after deleting it means a second Dispose call skips the delete instead
		/// of freeing the reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOkResponseCacheInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is only valid in the current JNI
			// frame, so it is promoted to a global one and the local one is freed right away.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// The base class uses these two members to learn which Java class and managed type this
		/// wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IOkResponseCacheInvoker); }
		}

		/// <summary>
		/// Built on first request and then reused for every later registration.
		/// </summary>
		static Delegate cb_get_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_;
#pragma warning disable 0169
		/// <summary>
		/// Warning 0169 is suppressed here because nothing in this file calls the handler getters
		/// or n_ methods directly.
		/// </summary>
		static Delegate GetGet_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_Handler ()
		{
			if (cb_get_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_ == null)
				cb_get_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>(n_Get_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_));
			return cb_get_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_;
		}

		/// <summary>
		/// Java still owns the incoming references, so every conversion uses DoNotTransfer; the
		/// result goes back as a new local reference for Java to own.
		/// </summary>
		static IntPtr n_Get_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			IOkResponseCache __this = global::Java.Lang.Object.GetObject<IOkResponseCache> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Net.URI p0 = global::Java.Lang.Object.GetObject<global::Java.Net.URI> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java Map as a dictionary of string keys to string lists.
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string>> p2 = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string>>.FromJniHandle (native_p2, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Get (p0, p1, p2));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached per instance on first use; the signature reads as taking URI, String and Map and
		/// returning CacheResponse.
		/// </summary>
		IntPtr id_get_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_;
		public unsafe global::Java.Net.CacheResponse Get (global::Java.Net.URI p0, string p1, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string>> p2)
		{
			if (id_get_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_get_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "get", "(Ljava/net/URI;Ljava/lang/String;Ljava/util/Map;)Ljava/net/CacheResponse;");
			// The string and the dictionary need their own local references, while the URI is
			// already a Java object and goes straight into JValue.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string>>.ToLocalJniHandle (p2);
			// TransferLocalRef hands the returned local reference to the managed wrapper, so
			// nothing here frees it.
			global::Java.Net.CacheResponse __ret = global::Java.Lang.Object.GetObject<global::Java.Net.CacheResponse> (JNIEnv.CallObjectMethod  (Handle, id_get_Ljava_net_URI_Ljava_lang_String_Ljava_util_Map_, new JValue (p0), new JValue (native_p1), new JValue (native_p2)), JniHandleOwnership.TransferLocalRef);
			// The temporaries are freed only after the call returns; freeing them earlier would
			// pass dead references to Java.
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p2);
			return __ret;
		}

		static Delegate cb_maybeRemove_Ljava_lang_String_Ljava_net_URI_;
#pragma warning disable 0169
		static Delegate GetMaybeRemove_Ljava_lang_String_Ljava_net_URI_Handler ()
		{
			if (cb_maybeRemove_Ljava_lang_String_Ljava_net_URI_ == null)
				cb_maybeRemove_Ljava_lang_String_Ljava_net_URI_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr, IntPtr>(n_MaybeRemove_Ljava_lang_String_Ljava_net_URI_));
			return cb_maybeRemove_Ljava_lang_String_Ljava_net_URI_;
		}

		/// <summary>
		/// Converts the string and URI handles without taking ownership of them, then forwards to
		/// the managed implementation; nothing is returned to Java.
		/// </summary>
		static void n_MaybeRemove_Ljava_lang_String_Ljava_net_URI_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			IOkResponseCache __this = global::Java.Lang.Object.GetObject<IOkResponseCache> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Net.URI p1 = global::Java.Lang.Object.GetObject<global::Java.Net.URI> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.MaybeRemove (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_maybeRemove_Ljava_lang_String_Ljava_net_URI_;
		public unsafe void MaybeRemove (string p0, global::Java.Net.URI p1)
		{
			if (id_maybeRemove_Ljava_lang_String_Ljava_net_URI_ == IntPtr.Zero)
				id_maybeRemove_Ljava_lang_String_Ljava_net_URI_ = JNIEnv.GetMethodID (class_ref, "maybeRemove", "(Ljava/lang/String;Ljava/net/URI;)V");
			// Only the string needs a temporary local reference, and it is freed once
			// CallVoidMethod returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JNIEnv.CallVoidMethod  (Handle, id_maybeRemove_Ljava_lang_String_Ljava_net_URI_, new JValue (native_p0), new JValue (p1));
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_put_Ljava_net_URI_Ljava_net_URLConnection_;
#pragma warning disable 0169
		static Delegate GetPut_Ljava_net_URI_Ljava_net_URLConnection_Handler ()
		{
			if (cb_put_Ljava_net_URI_Ljava_net_URLConnection_ == null)
				cb_put_Ljava_net_URI_Ljava_net_URLConnection_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>(n_Put_Ljava_net_URI_Ljava_net_URLConnection_));
			return cb_put_Ljava_net_URI_Ljava_net_URLConnection_;
		}

		/// <summary>
		/// Wraps the URI and connection without taking ownership, then hands back the CacheRequest
		/// from Put as a local reference.
		/// </summary>
		static IntPtr n_Put_Ljava_net_URI_Ljava_net_URLConnection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			IOkResponseCache __this = global::Java.Lang.Object.GetObject<IOkResponseCache> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Net.URI p0 = global::Java.Lang.Object.GetObject<global::Java.Net.URI> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Net.URLConnection p1 = global::Java.Lang.Object.GetObject<global::Java.Net.URLConnection> (native_p1, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Put (p0, p1));
		}
#pragma warning restore 0169

		IntPtr id_put_Ljava_net_URI_Ljava_net_URLConnection_;
		public unsafe global::Java.Net.CacheRequest Put (global::Java.Net.URI p0, global::Java.Net.URLConnection p1)
		{
			// Looked up against class_ref on first call and reused after that.
			if (id_put_Ljava_net_URI_Ljava_net_URLConnection_ == IntPtr.Zero)
				id_put_Ljava_net_URI_Ljava_net_URLConnection_ = JNIEnv.GetMethodID (class_ref, "put", "(Ljava/net/URI;Ljava/net/URLConnection;)Ljava/net/CacheRequest;");
			// Both arguments are already Java objects, so there are no temporaries to free; the
			// returned reference is owned by the wrapper.
			return global::Java.Lang.Object.GetObject<global::Java.Net.CacheRequest> (JNIEnv.CallObjectMethod  (Handle, id_put_Ljava_net_URI_Ljava_net_URLConnection_, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_trackConditionalCacheHit;
#pragma warning disable 0169
		static Delegate GetTrackConditionalCacheHitHandler ()
		{
			if (cb_trackConditionalCacheHit == null)
				cb_trackConditionalCacheHit = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr>(n_TrackConditionalCacheHit));
			return cb_trackConditionalCacheHit;
		}

		/// <summary>
		/// Takes no arguments beyond the receiver, so it only needs to resolve the managed peer
		/// before forwarding.
		/// </summary>
		static void n_TrackConditionalCacheHit (IntPtr jnienv, IntPtr native__this)
		{
			IOkResponseCache __this = global::Java.Lang.Object.GetObject<IOkResponseCache> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TrackConditionalCacheHit ();
		}
#pragma warning restore 0169

		IntPtr id_trackConditionalCacheHit;
		public unsafe void TrackConditionalCacheHit ()
		{
			// The "()V" signature means no parameters and a void return.
			if (id_trackConditionalCacheHit == IntPtr.Zero)
				id_trackConditionalCacheHit = JNIEnv.GetMethodID (class_ref, "trackConditionalCacheHit", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_trackConditionalCacheHit);
		}

		static Delegate cb_trackResponse_Lcom_squareup_okhttp_ResponseSource_;
#pragma warning disable 0169
		static Delegate GetTrackResponse_Lcom_squareup_okhttp_ResponseSource_Handler ()
		{
			if (cb_trackResponse_Lcom_squareup_okhttp_ResponseSource_ == null)
				cb_trackResponse_Lcom_squareup_okhttp_ResponseSource_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr>(n_TrackResponse_Lcom_squareup_okhttp_ResponseSource_));
			return cb_trackResponse_Lcom_squareup_okhttp_ResponseSource_;
		}

		static void n_TrackResponse_Lcom_squareup_okhttp_ResponseSource_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IOkResponseCache __this = global::Java.Lang.Object.GetObject<IOkResponseCache> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The ResponseSource handle is wrapped as the managed ResponseSource type without
			// taking ownership.
			global::Squareup.OkHttp.ResponseSource p0 = global::Java.Lang.Object.GetObject<global::Squareup.OkHttp.ResponseSource> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.TrackResponse (p0);
		}
#pragma warning restore 0169

		IntPtr id_trackResponse_Lcom_squareup_okhttp_ResponseSource_;
		public unsafe void TrackResponse (global::Squareup.OkHttp.ResponseSource p0)
		{
			if (id_trackResponse_Lcom_squareup_okhttp_ResponseSource_ == IntPtr.Zero)
				id_trackResponse_Lcom_squareup_okhttp_ResponseSource_ = JNIEnv.GetMethodID (class_ref, "trackResponse", "(Lcom/squareup/okhttp/ResponseSource;)V");
			// The ResponseSource is passed through JValue as is, with no local reference to free.
			JNIEnv.CallVoidMethod  (Handle, id_trackResponse_Lcom_squareup_okhttp_ResponseSource_, new JValue (p0));
		}

		static Delegate cb_update_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_;
#pragma warning disable 0169
		static Delegate GetUpdate_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_Handler ()
		{
			if (cb_update_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_ == null)
				cb_update_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr, IntPtr>(n_Update_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_));
			return cb_update_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_;
		}

		/// <summary>
		/// Both the cached response and the HTTP connection are wrapped without taking ownership
		/// before Update is forwarded.
		/// </summary>
		static void n_Update_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			IOkResponseCache __this = global::Java.Lang.Object.GetObject<IOkResponseCache> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Net.CacheResponse p0 = global::Java.Lang.Object.GetObject<global::Java.Net.CacheResponse> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Net.HttpURLConnection p1 = global::Java.Lang.Object.GetObject<global::Java.Net.HttpURLConnection> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Update (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_update_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_;
		public unsafe void Update (global::Java.Net.CacheResponse p0, global::Java.Net.HttpURLConnection p1)
		{
			if (id_update_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_ == IntPtr.Zero)
				id_update_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_ = JNIEnv.GetMethodID (class_ref, "update", "(Ljava/net/CacheResponse;Ljava/net/HttpURLConnection;)V");
			// Both arguments go directly through JValue, so this call creates no temporaries to
			// free afterwards.
			JNIEnv.CallVoidMethod  (Handle, id_update_Ljava_net_CacheResponse_Ljava_net_HttpURLConnection_, new JValue (p0), new JValue (p1));
		}
	}

}
