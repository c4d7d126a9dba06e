using System;
using Android.Runtime;

namespace Squareup.OkHttp {
	/// <summary>
	/// com.squareup.okhttp.OkAuthenticator$Credential: what IOkAuthenticator answers a challenge with. The binding names it only in signatures.
	/// </summary>
	[global::Android.Runtime.Register ("com/squareup/okhttp/OkAuthenticator$Credential", DoNotGenerateAcw=true)]
	public sealed class OkAuthenticatorCredential : global::Java.Lang.Object {
		public OkAuthenticatorCredential () {}
		internal OkAuthenticatorCredential (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
