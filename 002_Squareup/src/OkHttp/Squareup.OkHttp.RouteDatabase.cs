using System;
using Android.Runtime;

namespace Squareup.OkHttp {
	/// <summary>
	/// com.squareup.okhttp.RouteDatabase: the routes OkHttpClient has seen fail. The binding names it only in signatures.
	/// </summary>
	[global::Android.Runtime.Register ("com/squareup/okhttp/RouteDatabase", DoNotGenerateAcw=true)]
	public sealed class RouteDatabase : global::Java.Lang.Object {
		public RouteDatabase () {}
		internal RouteDatabase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
