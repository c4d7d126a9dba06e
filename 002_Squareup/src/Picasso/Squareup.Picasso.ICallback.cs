/*
 * Binds the Java interface com/squareup/picasso/Callback, whose two members take no arguments,
 * return nothing and are dispatched through ICallbackInvoker.
 */
using Android.Runtime;

namespace Squareup.Picasso
{
	[global::Android.Runtime.Register ("com/squareup/picasso/Callback", "", "Squareup.Picasso.ICallbackInvoker")]
	public interface ICallback : IJavaObject
	{

		[global::Android.Runtime.Register ("onError", "()V", "GetOnErrorHandler:Squareup.Picasso.ICallbackInvoker, Picasso")]
		void OnError ();

		[global::Android.Runtime.Register ("onSuccess", "()V", "GetOnSuccessHandler:Squareup.Picasso.ICallbackInvoker, Picasso")]
		void OnSuccess ();

	}
}
