// Stand-in of the UrlImageViewHelper component: ImageView.SetUrlDrawable(url, placeholder[, cache time, callback]) and IUrlImageViewCallback.
using Android.Graphics.Drawables;
using Android.Widget;

namespace UrlImageViewHelper
{
	public interface IUrlImageViewCallback
	{
		void OnLoaded(ImageView imageView, Drawable loadedDrawable, string url, bool loadedFromCache);
	}

	public static class ExtensionMethods
	{
		const long DefaultCacheDurationInMillis = 24L * 60 * 60 * 1000;

		/// <summary>Shows the placeholder, then the picture at url once it has come; a failed load keeps the placeholder.</summary>
		public static void SetUrlDrawable(this ImageView imageView, string url, int defaultResource,
			long cacheDurationInMillis = DefaultCacheDurationInMillis, IUrlImageViewCallback callback = null)
		{
			if (defaultResource != 0) imageView.SetImageResource(defaultResource);
			if (string.IsNullOrWhiteSpace(url)) { Libraries.ImageFetch.Forget(imageView); return; }
			Libraries.ImageFetch.Load(imageView, url, cacheDurationInMillis,
				(bitmap, fromCache) => callback?.OnLoaded(imageView, imageView.Drawable, url, fromCache), null, null);
		}
	}
}
