/*
 * Binds a Java interface that maps one Bitmap to another and returns a string key, both routed
 * through ITransformationInvoker.
 */
using System;
using Android.Runtime;

using Android.Graphics;
namespace Squareup.Picasso {
	[Register ("com/squareup/picasso/Transformation", "", "Squareup.Picasso.ITransformationInvoker")]
	public interface ITransformation : IJavaObject, IDisposable {

		/// <summary>
		/// Returns java.lang.String, marshalled to a managed string.
		/// </summary>
		[Register ("key", "()Ljava/lang/String;", "GetKeyHandler:Squareup.Picasso.ITransformationInvoker, Picasso")]
		string Key ();

		/// <summary>
		/// Takes and returns android.graphics.Bitmap, per the JNI signature.
		/// </summary>
		[Register ("transform", "(Landroid/graphics/Bitmap;)Landroid/graphics/Bitmap;", "GetTransform_Landroid_graphics_Bitmap_Handler:Squareup.Picasso.ITransformationInvoker, Picasso")]
		Android.Graphics.Bitmap Transform (Android.Graphics.Bitmap p0);
	}
}
