// Stand-in of the Universal Image Loader component: ImageLoader, DisplayImageOptions, ImageLoaderConfiguration, ImageScaleType, FailReason, ImageLoadingListener.
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using UniversalImageLoader.Core.Assist;
using UniversalImageLoader.Core.Listener;

namespace UniversalImageLoader.Core.Assist
{
	public enum ImageScaleType { InSampleInt }

	public class FailReason : Java.Lang.Object
	{
		internal FailReason(Exception cause) { Cause = cause; }
		public Exception Cause { get; }
	}
}

namespace UniversalImageLoader.Core.Listener
{
	public class ImageLoadingListener : Java.Lang.Object
	{
		internal readonly Action<string, View, Bitmap> Complete;
		internal readonly Action<string, View> Started, Cancelled;
		internal readonly Action<string, View, FailReason> Failed;

		public ImageLoadingListener(Action<string, View, Bitmap> loadingComplete, Action<string, View> loadingStarted,
			Action<string, View, FailReason> loadingFailed, Action<string, View> loadingCancelled)
		{
			Complete = loadingComplete; Started = loadingStarted; Failed = loadingFailed; Cancelled = loadingCancelled;
		}
	}
}

namespace UniversalImageLoader.Core
{
	public class ImageLoaderConfiguration : Java.Lang.Object
	{
		ImageLoaderConfiguration() { }
		public static ImageLoaderConfiguration CreateDefault(Context context) => new ImageLoaderConfiguration();
	}

	public class DisplayImageOptions : Java.Lang.Object
	{
		internal int ImageOnLoading, ImageForEmptyUri;
		internal bool InMemory, OnDisk, ResetView;

		public class Builder : Java.Lang.Object
		{
			readonly DisplayImageOptions o = new DisplayImageOptions();
			public Builder ShowImageOnLoading(int imageRes) { o.ImageOnLoading = imageRes; return this; }
			public Builder ShowImageForEmptyUri(int imageRes) { o.ImageForEmptyUri = imageRes; return this; }
			public Builder CacheInMemory(bool cacheInMemory) { o.InMemory = cacheInMemory; return this; }
			public Builder CacheOnDisk(bool cacheOnDisk) { o.OnDisk = cacheOnDisk; return this; }
			public Builder ResetViewBeforeLoading() { o.ResetView = true; return this; }
			/// <summary>
			/// This stub ignores the bitmap config here and the scale type below, whereas the
			/// library applies both when it decodes the image.
			/// </summary>
			public Builder BitmapConfig(Bitmap.Config bitmapConfig) => this;
			public Builder ImageScaleType(Assist.ImageScaleType imageScaleType) => this;
			public DisplayImageOptions Build() => o;
		}
	}

	public class ImageLoader : Java.Lang.Object
	{
		ImageLoaderConfiguration configuration;
		ImageLoader() { }

		public static ImageLoader Instance { get; } = new ImageLoader();
		public bool IsInited => configuration != null;
		public void Init(ImageLoaderConfiguration configuration) => this.configuration ??= configuration;

		/// <summary>Shows the loading image (or clears the view), then the picture at uri once it has come; the listener hears each step.</summary>
		public void DisplayImage(string uri, ImageView imageView, DisplayImageOptions options, ImageLoadingListener listener)
		{
			// This stub throws InvalidOperationException here, whereas the library throws a Java
			// IllegalStateException.
			if (!IsInited) throw new InvalidOperationException("ImageLoader must be init with configuration before using");
			options ??= new DisplayImageOptions();
			if (string.IsNullOrEmpty(uri))
			{
				Libraries.ImageFetch.Forget(imageView);
				// For an empty uri this stub tells the listener nothing, whereas the library
				// reports loading started and then loading complete with a null bitmap.
				if (options.ImageForEmptyUri != 0) imageView.SetImageResource(options.ImageForEmptyUri); else imageView.SetImageDrawable(null);
				return;
			}
			listener?.Started?.Invoke(uri, imageView);
			if (options.ImageOnLoading != 0) imageView.SetImageResource(options.ImageOnLoading);
			else if (options.ResetView) imageView.SetImageDrawable(null);
			Libraries.ImageFetch.Load(imageView, uri, options.InMemory || options.OnDisk ? long.MaxValue : 0,
				(bitmap, fromCache) => listener?.Complete?.Invoke(uri, imageView, bitmap),
				error => listener?.Failed?.Invoke(uri, imageView, new FailReason(error)),
				() => listener?.Cancelled?.Invoke(uri, imageView));
		}
	}
}
