using System;
using Android.Runtime;

namespace Squareup.OkHttp {
	/// <summary>
	/// com.squareup.okhttp.OkAuthenticator$Challenge: a challenge IOkAuthenticator is asked to answer. The binding names it only in signatures.
	/// </summary>
	[global::Android.Runtime.Register ("com/squareup/okhttp/OkAuthenticator$Challenge", DoNotGenerateAcw=true)]
	public sealed class OkAuthenticatorChallenge : global::Java.Lang.Object {
		public OkAuthenticatorChallenge () {}
		internal OkAuthenticatorChallenge (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
