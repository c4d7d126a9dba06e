using System;
using Android.Runtime;

namespace Squareup.OkHttp {
	/// <summary>
	/// com.squareup.okhttp.Route: the route a Connection is made for. The binding names it only in signatures.
	/// </summary>
	[global::Android.Runtime.Register ("com/squareup/okhttp/Route", DoNotGenerateAcw=true)]
	public sealed class Route : global::Java.Lang.Object {
		public Route () {}
		internal Route (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
