/*
 * Binds the Java class com.squareup.okhttp.ConnectionPool into .NET, so managed code can construct
 * a pool, read the static default pool, query its connection counts, evict, get, share and recycle
 * connections. Each managed member finds its Java method ID once, caches it in a static field, and
 * calls through JNI on the object's Handle. Each n_ callback runs in the other direction: Java
 * calls it, and it forwards to the virtual managed member, so a managed subclass can override Java
 * behaviour. ThresholdType and ThresholdClass decide whether a call goes through Java virtual
 * dispatch or straight to this class's Java implementation.
 */
using System;

using Android.Runtime;
using Java.IO;
using Java.Lang;
using Java.Net;

namespace Squareup.OkHttp {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='ConnectionPool']"
	[global::Android.Runtime.Register ("com/squareup/okhttp/ConnectionPool", DoNotGenerateAcw=true)]
	public class ConnectionPool : global::Java.Lang.Object {

		/// <summary>
		/// Filled in by JNIEnv.FindClass through the ref argument in class_ref, so the class lookup
		/// happens once and later reads reuse the stored handle.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer says whether this wrapper
		/// takes over the given JNI reference.
		/// </summary>
		protected ConnectionPool (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached ID of the Java (int, long) constructor; it is used only when the exact type is
		/// ConnectionPool.
		/// </summary>
		static IntPtr id_ctor_IJ;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='ConnectionPool']/constructor[@name='ConnectionPool' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='long']]"
		[Register (".ctor", "(IJ)V", "")]
		public ConnectionPool (int p0, long p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java peer is already bound to this object, so creating a
			// second one would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass needs its own Java peer type, so the instance is created from
			// GetType() and not from this class's cached constructor ID.
			if (GetType () != typeof (ConnectionPool)) {
				// TransferLocalRef hands the new local reference to this wrapper, which then owns
				// it.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(IJ)V", new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same signature and arguments once the handle
				// is in place.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(IJ)V", new JValue (p0), new JValue (p1));
			} else {
				// Only the first direct construction looks the constructor up; later ones reuse
				// the ID.
				if (id_ctor_IJ == IntPtr.Zero)
					id_ctor_IJ = JNIEnv.GetMethodID (class_ref, "<init>", "(IJ)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_IJ, new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_IJ, new JValue (p0), new JValue (p1));
			}
		}
		

		internal static IntPtr class_ref {
			get {
				// Resolves the Java class on first use and returns the cached handle afterwards.
				return JNIEnv.FindClass ("com/squareup/okhttp/ConnectionPool", ref java_class_handle);
			}
		}

		/// <summary>
		/// Compared against in each instance member: calls on a subclass are sent nonvirtually to
		/// this Java class, so an override that calls base does not loop back into itself.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// An exact match with GetType() allows a normal virtual Java call.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (ConnectionPool); }
		}

		/// <summary>
		/// Kept in a static field so the delegate that Java calls into stays reachable and is built
		/// only once.
		/// </summary>
		static Delegate cb_getConnectionCount;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of ConnectionCount; the runtime calls it to get the
		/// callback it binds to the Java method.
		/// </summary>
		static Delegate GetGetConnectionCountHandler ()
		{
			if (cb_getConnectionCount == null)
				cb_getConnectionCount = JNINativeWrapper.CreateDelegate (n_GetConnectionCount);
			return cb_getConnectionCount;
		}

		/// <summary>
		/// Entry point for Java calling getConnectionCount on a managed peer; it goes through the
		/// virtual property so an override wins.
		/// </summary>
		static int n_GetConnectionCount (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the Java caller, not to this wrapper.
			ConnectionPool __this = global::Java.Lang.Object.GetObject<ConnectionPool> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ConnectionCount;
		}
#pragma warning restore 0169

		static IntPtr id_getConnectionCount;
		public virtual int ConnectionCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='ConnectionPool']/method[@name='getConnectionCount' and count(parameter)=0]"
			[Register ("getConnectionCount", "()I", "GetGetConnectionCountHandler")]
			get {
				// Looks up the ID lazily on first access; each later call reuses it.
				if (id_getConnectionCount == IntPtr.Zero)
					id_getConnectionCount = JNIEnv.GetMethodID (class_ref, "getConnectionCount", "()I");
				// The nonvirtual branch looks its method ID up on every call and does not use the
				// cached one.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getConnectionCount);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getConnectionCount", "()I"));
			}
		}

		static IntPtr id_getDefault;
		/// <summary>
		/// Static, so it needs no virtual or nonvirtual choice and has no callback for Java.
		/// </summary>
		public static ConnectionPool Default {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='ConnectionPool']/method[@name='getDefault' and count(parameter)=0]"
			[Register ("getDefault", "()Lcom/squareup/okhttp/ConnectionPool;", "GetGetDefaultHandler")]
			get {
				if (id_getDefault == IntPtr.Zero)
					id_getDefault = JNIEnv.GetStaticMethodID (class_ref, "getDefault", "()Lcom/squareup/okhttp/ConnectionPool;");
				// The wrapper takes ownership of the returned local reference, and GetObject may
				// reuse an existing managed peer for that Java object.
				return global::Java.Lang.Object.GetObject<ConnectionPool> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getDefault), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getHttpConnectionCount;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy pattern as GetGetConnectionCountHandler, for getHttpConnectionCount.
		/// </summary>
		static Delegate GetGetHttpConnectionCountHandler ()
		{
			if (cb_getHttpConnectionCount == null)
				cb_getHttpConnectionCount = JNINativeWrapper.CreateDelegate (n_GetHttpConnectionCount);
			return cb_getHttpConnectionCount;
		}

		/// <summary>
		/// Java-side entry that forwards to the overridable HttpConnectionCount.
		/// </summary>
		static int n_GetHttpConnectionCount (IntPtr jnienv, IntPtr native__this)
		{
			ConnectionPool __this = global::Java.Lang.Object.GetObject<ConnectionPool> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HttpConnectionCount;
		}
#pragma warning restore 0169

		static IntPtr id_getHttpConnectionCount;
		/// <summary>
		/// Same dispatch scheme as ConnectionCount: a cached ID for the exact type, a nonvirtual
		/// lookup for subclasses.
		/// </summary>
		public virtual int HttpConnectionCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='ConnectionPool']/method[@name='getHttpConnectionCount' and count(parameter)=0]"
			[Register ("getHttpConnectionCount", "()I", "GetGetHttpConnectionCountHandler")]
			get {
				if (id_getHttpConnectionCount == IntPtr.Zero)
					id_getHttpConnectionCount = JNIEnv.GetMethodID (class_ref, "getHttpConnectionCount", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getHttpConnectionCount);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHttpConnectionCount", "()I"));
			}
		}

		/// <summary>
		/// Static holder for the getSpdyConnectionCount callback delegate, created once by
		/// GetGetSpdyConnectionCountHandler.
		/// </summary>
		static Delegate cb_getSpdyConnectionCount;
#pragma warning disable 0169
		static Delegate GetGetSpdyConnectionCountHandler ()
		{
			if (cb_getSpdyConnectionCount == null)
				cb_getSpdyConnectionCount = JNINativeWrapper.CreateDelegate (n_GetSpdyConnectionCount);
			return cb_getSpdyConnectionCount;
		}

		static int n_GetSpdyConnectionCount (IntPtr jnienv, IntPtr native__this)
		{
			ConnectionPool __this = global::Java.Lang.Object.GetObject<ConnectionPool> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SpdyConnectionCount;
		}
#pragma warning restore 0169

		static IntPtr id_getSpdyConnectionCount;
		/// <summary>
		/// Reads getSpdyConnectionCount from the Java object, with the same choice between virtual
		/// and nonvirtual calls.
		/// </summary>
		public virtual int SpdyConnectionCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='ConnectionPool']/method[@name='getSpdyConnectionCount' and count(parameter)=0]"
			[Register ("getSpdyConnectionCount", "()I", "GetGetSpdyConnectionCountHandler")]
			get {
				if (id_getSpdyConnectionCount == IntPtr.Zero)
					id_getSpdyConnectionCount = JNIEnv.GetMethodID (class_ref, "getSpdyConnectionCount", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getSpdyConnectionCount);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSpdyConnectionCount", "()I"));
			}
		}

		/// <summary>
		/// Delegate that Java reaches when it calls evictAll on a managed subclass.
		/// </summary>
		static Delegate cb_evictAll;
#pragma warning disable 0169
		static Delegate GetEvictAllHandler ()
		{
			if (cb_evictAll == null)
				cb_evictAll = JNINativeWrapper.CreateDelegate (n_EvictAll);
			return cb_evictAll;
		}

		/// <summary>
		/// Wraps the Java this without owning it and calls the virtual EvictAll, so a managed
		/// override runs.
		/// </summary>
		static void n_EvictAll (IntPtr jnienv, IntPtr native__this)
		{
			ConnectionPool __this = global::Java.Lang.Object.GetObject<ConnectionPool> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EvictAll ();
		}
#pragma warning restore 0169

		static IntPtr id_evictAll;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='ConnectionPool']/method[@name='evictAll' and count(parameter)=0]"
		[Register ("evictAll", "()V", "GetEvictAllHandler")]
		public virtual void EvictAll ()
		{
			// Caches the evictAll ID on the first call.
			if (id_evictAll == IntPtr.Zero)
				id_evictAll = JNIEnv.GetMethodID (class_ref, "evictAll", "()V");
			// A subclass calling base.EvictAll() takes the nonvirtual branch, which runs the Java
			// implementation directly.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_evictAll);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "evictAll", "()V"));
		}

		/// <summary>
		/// Holds the callback for get(Address); the field name follows the Java signature so it
		/// stays apart from other get overloads.
		/// </summary>
		static Delegate cb_get_Lcom_squareup_okhttp_Address_;
#pragma warning disable 0169
		static Delegate GetGet_Lcom_squareup_okhttp_Address_Handler ()
		{
			if (cb_get_Lcom_squareup_okhttp_Address_ == null)
				cb_get_Lcom_squareup_okhttp_Address_ = JNINativeWrapper.CreateDelegate (n_Get_Lcom_squareup_okhttp_Address_);
			return cb_get_Lcom_squareup_okhttp_Address_;
		}

		/// <summary>
		/// Both the pool and the Address arrive as borrowed Java references, so neither wrapper
		/// takes ownership.
		/// </summary>
		static IntPtr n_Get_Lcom_squareup_okhttp_Address_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ConnectionPool __this = global::Java.Lang.Object.GetObject<ConnectionPool> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Address p0 = global::Java.Lang.Object.GetObject<Address> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Turns the managed result into a local JNI reference, because Java expects a handle
			// and not a managed object.
			return JNIEnv.ToLocalJniHandle (__this.Get (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get(Address), which returns a Connection.
		/// </summary>
		static IntPtr id_get_Lcom_squareup_okhttp_Address_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='ConnectionPool']/method[@name='get' and count(parameter)=1 and parameter[1][@type='com.squareup.okhttp.Address']]"
		[Register ("get", "(Lcom/squareup/okhttp/Address;)Lcom/squareup/okhttp/Connection;", "GetGet_Lcom_squareup_okhttp_Address_Handler")]
		public virtual Connection Get (Address p0)
		{
			// The signature string must match the Java method exactly, or the lookup fails.
			if (id_get_Lcom_squareup_okhttp_Address_ == IntPtr.Zero)
				id_get_Lcom_squareup_okhttp_Address_ = JNIEnv.GetMethodID (class_ref, "get", "(Lcom/squareup/okhttp/Address;)Lcom/squareup/okhttp/Connection;");
			// new JValue(p0) passes the Java handle behind the managed Address; the returned
			// Connection's local reference is owned by the new wrapper.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<Connection> (JNIEnv.CallObjectMethod  (Handle, id_get_Lcom_squareup_okhttp_Address_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<Connection> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get", "(Lcom/squareup/okhttp/Address;)Lcom/squareup/okhttp/Connection;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Callback holder for maybeShare(Connection), used when Java calls into a managed
		/// override.
		/// </summary>
		static Delegate cb_maybeShare_Lcom_squareup_okhttp_Connection_;
#pragma warning disable 0169
		static Delegate GetMaybeShare_Lcom_squareup_okhttp_Connection_Handler ()
		{
			if (cb_maybeShare_Lcom_squareup_okhttp_Connection_ == null)
				cb_maybeShare_Lcom_squareup_okhttp_Connection_ = JNINativeWrapper.CreateDelegate (n_MaybeShare_Lcom_squareup_okhttp_Connection_);
			return cb_maybeShare_Lcom_squareup_okhttp_Connection_;
		}

		/// <summary>
		/// Converts the borrowed Connection reference to its managed wrapper before calling the
		/// overridable MaybeShare.
		/// </summary>
		static void n_MaybeShare_Lcom_squareup_okhttp_Connection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ConnectionPool __this = global::Java.Lang.Object.GetObject<ConnectionPool> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Connection p0 = global::Java.Lang.Object.GetObject<Connection> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.MaybeShare (p0);
		}
#pragma warning restore 0169

		static IntPtr id_maybeShare_Lcom_squareup_okhttp_Connection_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='ConnectionPool']/method[@name='maybeShare' and count(parameter)=1 and parameter[1][@type='com.squareup.okhttp.Connection']]"
		[Register ("maybeShare", "(Lcom/squareup/okhttp/Connection;)V", "GetMaybeShare_Lcom_squareup_okhttp_Connection_Handler")]
		public virtual void MaybeShare (Connection p0)
		{
			// Resolves maybeShare once; the subclass branch looks it up again on each call.
			if (id_maybeShare_Lcom_squareup_okhttp_Connection_ == IntPtr.Zero)
				id_maybeShare_Lcom_squareup_okhttp_Connection_ = JNIEnv.GetMethodID (class_ref, "maybeShare", "(Lcom/squareup/okhttp/Connection;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_maybeShare_Lcom_squareup_okhttp_Connection_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "maybeShare", "(Lcom/squareup/okhttp/Connection;)V"), new JValue (p0));
		}

		/// <summary>
		/// Callback holder for recycle(Connection);
		/// GetRecycle_Lcom_squareup_okhttp_Connection_Handler fills it lazily.
		/// </summary>
		static Delegate cb_recycle_Lcom_squareup_okhttp_Connection_;
#pragma warning disable 0169
		static Delegate GetRecycle_Lcom_squareup_okhttp_Connection_Handler ()
		{
			if (cb_recycle_Lcom_squareup_okhttp_Connection_ == null)
				cb_recycle_Lcom_squareup_okhttp_Connection_ = JNINativeWrapper.CreateDelegate (n_Recycle_Lcom_squareup_okhttp_Connection_);
			return cb_recycle_Lcom_squareup_okhttp_Connection_;
		}

		/// <summary>
		/// Java-side entry for recycle: it wraps both references without taking ownership and
		/// forwards to the virtual Recycle.
		/// </summary>
		static void n_Recycle_Lcom_squareup_okhttp_Connection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ConnectionPool __this = global::Java.Lang.Object.GetObject<ConnectionPool> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Connection p0 = global::Java.Lang.Object.GetObject<Connection> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Recycle (p0);
		}
#pragma warning restore 0169

		static IntPtr id_recycle_Lcom_squareup_okhttp_Connection_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='ConnectionPool']/method[@name='recycle' and count(parameter)=1 and parameter[1][@type='com.squareup.okhttp.Connection']]"
		[Register ("recycle", "(Lcom/squareup/okhttp/Connection;)V", "GetRecycle_Lcom_squareup_okhttp_Connection_Handler")]
		public virtual void Recycle (Connection p0)
		{
			// Caches the recycle method ID on the first call.
			if (id_recycle_Lcom_squareup_okhttp_Connection_ == IntPtr.Zero)
				id_recycle_Lcom_squareup_okhttp_Connection_ = JNIEnv.GetMethodID (class_ref, "recycle", "(Lcom/squareup/okhttp/Connection;)V");
			// The exact type uses virtual dispatch; a subclass calls the Java
			// ConnectionPool.recycle nonvirtually and passes p0's handle.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_recycle_Lcom_squareup_okhttp_Connection_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "recycle", "(Lcom/squareup/okhttp/Connection;)V"), new JValue (p0));
		}

	}
}
