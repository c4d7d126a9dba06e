/*
 * Declares a .NET interface bound to the Java type com/squareup/okhttp/OkAuthenticator. The
 * Register attributes pair each member with its Java name and JNI signature. They also name
 * IOkAuthenticatorInvoker, which carries the handlers used when either side calls into the other.
 */
using System.Collections.Generic;
using Android.Runtime;

namespace Squareup.OkHttp
{
	[global::Android.Runtime.Register ("com/squareup/okhttp/OkAuthenticator", "", "Squareup.OkHttp.IOkAuthenticatorInvoker")]
	public interface IOkAuthenticator : IJavaObject
	{

		/// <summary>
		/// The connector string has the form "handler:type, assembly", naming a static handler on
		/// the invoker in the Picasso assembly. The JNI signature takes a Proxy, a URL and a
		/// java.util.List, surfaced here as IList, and returns an OkAuthenticator$Credential.
		/// </summary>
		[global::Android.Runtime.Register ("authenticate", "(Ljava/net/Proxy;Ljava/net/URL;Ljava/util/List;)Lcom/squareup/okhttp/OkAuthenticator$Credential;", "GetAuthenticate_Ljava_net_Proxy_Ljava_net_URL_Ljava_util_List_Handler:Squareup.OkHttp.IOkAuthenticatorInvoker, Picasso")]
		Squareup.OkHttp.OkAuthenticatorCredential Authenticate (Java.Net.Proxy p0, Java.Net.URL p1, System.Collections.Generic.IList<Squareup.OkHttp.OkAuthenticatorChallenge> p2);

		/// <summary>
		/// The JNI signature is the same as Authenticate's, so the two calls are told apart only by
		/// the Java name authenticateProxy.
		/// </summary>
		[global::Android.Runtime.Register ("authenticateProxy", "(Ljava/net/Proxy;Ljava/net/URL;Ljava/util/List;)Lcom/squareup/okhttp/OkAuthenticator$Credential;", "GetAuthenticateProxy_Ljava_net_Proxy_Ljava_net_URL_Ljava_util_List_Handler:Squareup.OkHttp.IOkAuthenticatorInvoker, Picasso")]
		Squareup.OkHttp.OkAuthenticatorCredential AuthenticateProxy (Java.Net.Proxy p0, Java.Net.URL p1, System.Collections.Generic.IList<Squareup.OkHttp.OkAuthenticatorChallenge> p2);

	}
}
