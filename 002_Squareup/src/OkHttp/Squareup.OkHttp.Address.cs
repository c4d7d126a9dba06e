using System;
using Android.Runtime;

namespace Squareup.OkHttp {
	/// <summary>
	/// com.squareup.okhttp.Address: the address ConnectionPool.Get looks a connection up by. The binding names it only in signatures.
	/// </summary>
	[global::Android.Runtime.Register ("com/squareup/okhttp/Address", DoNotGenerateAcw=true)]
	public sealed class Address : global::Java.Lang.Object {
		public Address () {}
		internal Address (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
