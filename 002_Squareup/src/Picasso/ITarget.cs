/*
 * Binds a Java callback interface with three void methods: two receive a Drawable, and one
 * receives a Bitmap with a LoadedFrom value.
 */
using System;
using Android.Runtime;

using Android.Graphics.Drawables;
using Android.Content;
using Android.Graphics;
namespace Squareup.Picasso {
	/// <summary>
	/// The third Register argument names the invoker type used to wrap Java objects that implement
	/// this interface.
	/// </summary>
	[Register ("com/squareup/picasso/Target", "", "Squareup.Picasso.ITargetInvoker")]
	public interface ITarget : IJavaObject, IDisposable {

		/// <summary>
		/// Each handler string names a connector method on ITargetInvoker in the Picasso assembly.
		/// </summary>
		[Register ("onBitmapFailed", "(Landroid/graphics/drawable/Drawable;)V", "GetOnBitmapFailed_Landroid_graphics_drawable_Drawable_Handler:Squareup.Picasso.ITargetInvoker, Picasso")]
		void OnBitmapFailed (Android.Graphics.Drawables.Drawable p0);

		/// <summary>
		/// The signature's Picasso$LoadedFrom is bound as the nested Picasso.LoadedFrom type.
		/// </summary>
		[Register ("onBitmapLoaded", "(Landroid/graphics/Bitmap;Lcom/squareup/picasso/Picasso$LoadedFrom;)V", "GetOnBitmapLoaded_Landroid_graphics_Bitmap_Lcom_squareup_picasso_Picasso_LoadedFrom_Handler:Squareup.Picasso.ITargetInvoker, Picasso")]
		void OnBitmapLoaded (Android.Graphics.Bitmap p0, Picasso.LoadedFrom p1);

		/// <summary>
		/// Same Drawable parameter shape as OnBitmapFailed, also returning void (V).
		/// </summary>
		[Register ("onPrepareLoad", "(Landroid/graphics/drawable/Drawable;)V", "GetOnPrepareLoad_Landroid_graphics_drawable_Drawable_Handler:Squareup.Picasso.ITargetInvoker, Picasso")]
		void OnPrepareLoad (Android.Graphics.Drawables.Drawable p0);
	}
}
