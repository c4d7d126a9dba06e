using System;
using Android.Runtime;

namespace Squareup.OkHttp {
	/// <summary>
	/// com.squareup.okhttp.ResponseSource: where IOkResponseCache.TrackResponse says a response came from. The binding names it only in signatures.
	/// </summary>
	[global::Android.Runtime.Register ("com/squareup/okhttp/ResponseSource", DoNotGenerateAcw=true)]
	public sealed class ResponseSource : global::Java.Lang.Object {
		public ResponseSource () {}
		internal ResponseSource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
