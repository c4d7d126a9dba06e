using System;

using Android.Runtime;
using Java.IO;
using Java.Lang;
using Java.Net;

namespace Squareup.OkHttp {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']"
	[global::Android.Runtime.Register ("com/squareup/okhttp/Connection", DoNotGenerateAcw=true)]
	public sealed class Connection : global::Java.Lang.Object, global::Java.IO.ICloseable {
		/// <summary>
		/// The cached Java class reference, filled by FindClass on the first read of class_ref.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Used when a Java object already exists and only needs a .NET wrapper; transfer says who
		/// owns the reference.
		/// </summary>
		internal Connection (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	static IntPtr id_ctor_Lcom_squareup_okhttp_Route_;
	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/constructor[@name='Connection' and count(parameter)=1 and parameter[1][@type='com.squareup.okhttp.Route']]"
	[Register (".ctor", "(Lcom/squareup/okhttp/Route;)V", "")]
	public Connection (Route p0)
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A non-zero handle means a Java instance already backs this object, so no second one is
		// created.
		if (Handle != IntPtr.Zero)
			return;

		// For a runtime type other than Connection, the instance is created from that type so the
		// matching Java subclass is made. The cached constructor ID is used only for Connection
		// itself.
		if (GetType () != typeof (Connection)) {
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/squareup/okhttp/Route;)V", new JValue (p0)),
					JniHandleOwnership.TransferLocalRef);
			// Creation is two-step: StartCreateInstance allocates and yields the handle, and
			// FinishCreateInstance runs the Java constructor with the same Route argument.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/squareup/okhttp/Route;)V", new JValue (p0));
		} else {
			// Cached without a lock. Two threads on the first call both look up the same ID for
			// the same class and store an equal value.
			if (id_ctor_Lcom_squareup_okhttp_Route_ == IntPtr.Zero)
				id_ctor_Lcom_squareup_okhttp_Route_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/squareup/okhttp/Route;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_squareup_okhttp_Route_, new JValue (p0)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_squareup_okhttp_Route_, new JValue (p0));
		}
	}


		/// <summary>
		/// Every method-ID lookup in this class goes through this reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/okhttp/Connection", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType, tells the binding runtime which Java class and .NET type
		/// this wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Connection); }
		}

		static IntPtr id_getHttpMinorVersion;
		static IntPtr id_setHttpMinorVersion_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/property[@name='HttpMinorVersion']"
		public int HttpMinorVersion {
			// The getter and setter cache separate method IDs and call getHttpMinorVersion and
			// setHttpMinorVersion on the Java object.
			[Register ("getHttpMinorVersion", "()I", "GetGetHttpMinorVersionHandler")]
			get {
				if (id_getHttpMinorVersion == IntPtr.Zero)
					id_getHttpMinorVersion = JNIEnv.GetMethodID (class_ref, "getHttpMinorVersion", "()I");
				return JNIEnv.CallIntMethod  (Handle, id_getHttpMinorVersion);
			}
			[Register ("setHttpMinorVersion", "(I)V", "GetSetHttpMinorVersion_IHandler")]
			set {
				if (id_setHttpMinorVersion_I == IntPtr.Zero)
					id_setHttpMinorVersion_I = JNIEnv.GetMethodID (class_ref, "setHttpMinorVersion", "(I)V");
				JNIEnv.CallVoidMethod  (Handle, id_setHttpMinorVersion_I, new JValue (value));
			}
		}

		static IntPtr id_getIdleStartTimeNs;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/property[@name='IdleStartTimeNs']"
		public long IdleStartTimeNs {
			[Register ("getIdleStartTimeNs", "()J", "GetGetIdleStartTimeNsHandler")]
			get {
				if (id_getIdleStartTimeNs == IntPtr.Zero)
					id_getIdleStartTimeNs = JNIEnv.GetMethodID (class_ref, "getIdleStartTimeNs", "()J");
				return JNIEnv.CallLongMethod  (Handle, id_getIdleStartTimeNs);
			}
		}

		static IntPtr id_isAlive;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/property[@name='IsAlive']"
		public bool IsAlive {
			[Register ("isAlive", "()Z", "GetIsAliveHandler")]
			get {
				if (id_isAlive == IntPtr.Zero)
					id_isAlive = JNIEnv.GetMethodID (class_ref, "isAlive", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isAlive);
			}
		}

		static IntPtr id_isConnected;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/property[@name='IsConnected']"
		public bool IsConnected {
			[Register ("isConnected", "()Z", "GetIsConnectedHandler")]
			get {
				if (id_isConnected == IntPtr.Zero)
					id_isConnected = JNIEnv.GetMethodID (class_ref, "isConnected", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isConnected);
			}
		}

		static IntPtr id_isIdle;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/property[@name='IsIdle']"
		public bool IsIdle {
			[Register ("isIdle", "()Z", "GetIsIdleHandler")]
			get {
				if (id_isIdle == IntPtr.Zero)
					id_isIdle = JNIEnv.GetMethodID (class_ref, "isIdle", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isIdle);
			}
		}

		static IntPtr id_isReadable;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/property[@name='IsReadable']"
		public bool IsReadable {
			[Register ("isReadable", "()Z", "GetIsReadableHandler")]
			get {
				if (id_isReadable == IntPtr.Zero)
					id_isReadable = JNIEnv.GetMethodID (class_ref, "isReadable", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isReadable);
			}
		}

		static IntPtr id_isSpdy;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/property[@name='IsSpdy']"
		public bool IsSpdy {
			[Register ("isSpdy", "()Z", "GetIsSpdyHandler")]
			get {
				if (id_isSpdy == IntPtr.Zero)
					id_isSpdy = JNIEnv.GetMethodID (class_ref, "isSpdy", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isSpdy);
			}
		}

		static IntPtr id_getRoute;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/property[@name='Route']"
		public Route Route {
			[Register ("getRoute", "()Lcom/squareup/okhttp/Route;", "GetGetRouteHandler")]
			get {
				if (id_getRoute == IntPtr.Zero)
					id_getRoute = JNIEnv.GetMethodID (class_ref, "getRoute", "()Lcom/squareup/okhttp/Route;");
				// TransferLocalRef hands the local reference returned by the call to the wrapper,
				// which then owns it.
				return global::Java.Lang.Object.GetObject<Route> (JNIEnv.CallObjectMethod  (Handle, id_getRoute), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getSocket;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/property[@name='Socket']"
		public global::Java.Net.Socket Socket {
			[Register ("getSocket", "()Ljava/net/Socket;", "GetGetSocketHandler")]
			get {
				if (id_getSocket == IntPtr.Zero)
					id_getSocket = JNIEnv.GetMethodID (class_ref, "getSocket", "()Ljava/net/Socket;");
				// The Java socket is wrapped the same way as Route.
				return global::Java.Lang.Object.GetObject<global::Java.Net.Socket> (JNIEnv.CallObjectMethod  (Handle, id_getSocket), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Close also satisfies Java.IO.ICloseable, so the wrapper can be used wherever that
		/// interface is expected.
		/// </summary>
		static IntPtr id_close;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/method[@name='close' and count(parameter)=0]"
		[Register ("close", "()V", "")]
		public void Close ()
		{
			if (id_close == IntPtr.Zero)
				id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
			JNIEnv.CallVoidMethod (Handle, id_close);
		}

		static IntPtr id_connect_IILcom_squareup_okhttp_TunnelRequest_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/method[@name='connect' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='com.squareup.okhttp.TunnelRequest']]"
		[Register ("connect", "(IILcom/squareup/okhttp/TunnelRequest;)V", "")]
		public void Connect (int p0, int p1, TunnelRequest p2)
		{
			if (id_connect_IILcom_squareup_okhttp_TunnelRequest_ == IntPtr.Zero)
				id_connect_IILcom_squareup_okhttp_TunnelRequest_ = JNIEnv.GetMethodID (class_ref, "connect", "(IILcom/squareup/okhttp/TunnelRequest;)V");
			JNIEnv.CallVoidMethod (Handle, id_connect_IILcom_squareup_okhttp_TunnelRequest_, new JValue (p0), new JValue (p1), new JValue (p2));
		}

		static IntPtr id_isExpired_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/method[@name='isExpired' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("isExpired", "(J)Z", "")]
		public bool IsExpired (long p0)
		{
			if (id_isExpired_J == IntPtr.Zero)
				id_isExpired_J = JNIEnv.GetMethodID (class_ref, "isExpired", "(J)Z");
			return JNIEnv.CallBooleanMethod (Handle, id_isExpired_J, new JValue (p0));
		}

		static IntPtr id_requiresTunnel;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/method[@name='requiresTunnel' and count(parameter)=0]"
		[Register ("requiresTunnel", "()Z", "")]
		public bool RequiresTunnel ()
		{
			if (id_requiresTunnel == IntPtr.Zero)
				id_requiresTunnel = JNIEnv.GetMethodID (class_ref, "requiresTunnel", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_requiresTunnel);
		}

		static IntPtr id_resetIdleStartTime;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/method[@name='resetIdleStartTime' and count(parameter)=0]"
		[Register ("resetIdleStartTime", "()V", "")]
		public void ResetIdleStartTime ()
		{
			if (id_resetIdleStartTime == IntPtr.Zero)
				id_resetIdleStartTime = JNIEnv.GetMethodID (class_ref, "resetIdleStartTime", "()V");
			JNIEnv.CallVoidMethod (Handle, id_resetIdleStartTime);
		}

		static IntPtr id_updateReadTimeout_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.okhttp']/class[@name='Connection']/method[@name='updateReadTimeout' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("updateReadTimeout", "(I)V", "")]
		public void UpdateReadTimeout (int p0)
		{
			if (id_updateReadTimeout_I == IntPtr.Zero)
				id_updateReadTimeout_I = JNIEnv.GetMethodID (class_ref, "updateReadTimeout", "(I)V");
			JNIEnv.CallVoidMethod (Handle, id_updateReadTimeout_I, new JValue (p0));
		}

	}
}
