/*
 * Binds the Java interface com/squareup/picasso/Cache, a store of Android Bitmaps keyed by string.
 * Each member maps to a Java method through its Register attribute, with handlers on ICacheInvoker
 * in the Picasso assembly.
 */
using System;
using Android.Runtime;

namespace Squareup.Picasso
{
	[global::Android.Runtime.Register ("com/squareup/picasso/Cache", "", "Squareup.Picasso.ICacheInvoker")]
	public interface ICache : IJavaObject
	{

		[global::Android.Runtime.Register ("clear", "()V", "GetClearHandler:Squareup.Picasso.ICacheInvoker, Picasso")]
		void Clear ();

		[global::Android.Runtime.Register ("get", "(Ljava/lang/String;)Landroid/graphics/Bitmap;", "GetGet_Ljava_lang_String_Handler:Squareup.Picasso.ICacheInvoker, Picasso")]
		Android.Graphics.Bitmap Get (string p0);

		/// <summary>
		/// The "()I" signature returns a Java int, which maps to a 32-bit C# int. The same holds
		/// for Size.
		/// </summary>
		[global::Android.Runtime.Register ("maxSize", "()I", "GetMaxSizeHandler:Squareup.Picasso.ICacheInvoker, Picasso")]
		int MaxSize ();

		/// <summary>
		/// The "V" in the signature means Set returns nothing, so its result is not reported back
		/// to the caller.
		/// </summary>
		[global::Android.Runtime.Register ("set", "(Ljava/lang/String;Landroid/graphics/Bitmap;)V", "GetSet_Ljava_lang_String_Landroid_graphics_Bitmap_Handler:Squareup.Picasso.ICacheInvoker, Picasso")]
		void Set (string p0, Android.Graphics.Bitmap p1);

		[global::Android.Runtime.Register ("size", "()I", "GetSizeHandler:Squareup.Picasso.ICacheInvoker, Picasso")]
		int Size ();

	}
}
