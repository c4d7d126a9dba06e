/*
 * Binds a Java interface that turns an Android Uri into a DownloaderResponse, with Java-side
 * objects wrapped by IDownloaderInvoker.
 */
using System;
using Android.Runtime;

using Android.Content;
using Android.Net;
namespace Squareup.Picasso {
	[Register ("com/squareup/picasso/Downloader", "", "Squareup.Picasso.IDownloaderInvoker")]
	public interface IDownloader : IJavaObject, IDisposable {

		/// <summary>
		/// The JNI signature takes a Uri and a Java boolean (Z) and returns Downloader$Response,
		/// which is why p1 is a bool here.
		/// </summary>
		[Register ("load", "(Landroid/net/Uri;Z)Lcom/squareup/picasso/Downloader$Response;", "GetLoad_Landroid_net_Uri_ZHandler:Squareup.Picasso.IDownloaderInvoker, Picasso")]
		DownloaderResponse Load (Android.Net.Uri p0, bool p1);
	}
}
