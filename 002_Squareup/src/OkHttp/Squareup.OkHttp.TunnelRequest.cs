using System;
using Android.Runtime;

namespace Squareup.OkHttp {
	/// <summary>
	/// com.squareup.okhttp.TunnelRequest: the proxy tunnel Connection.Connect opens. The binding names it only in signatures.
	/// </summary>
	[global::Android.Runtime.Register ("com/squareup/okhttp/TunnelRequest", DoNotGenerateAcw=true)]
	public sealed class TunnelRequest : global::Java.Lang.Object {
		public TunnelRequest () {}
		internal TunnelRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
