// Stand-in of Square's Picasso (Xamarin component Square.Picasso): Picasso.With(ctx).Load(url).Resize().Placeholder().Into(view), Picasso.LoadedFrom, DownloaderResponse.
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Squareup.Picasso
{
	[Register("com/squareup/picasso/Picasso", DoNotGenerateAcw = true)]
	public class Picasso : Java.Lang.Object
	{
		static Picasso instance;
		Picasso(Context context) { Context = context; }

		public Context Context { get; }

		/// <summary>The one Picasso of the application.</summary>
		public static Picasso With(Context context) => instance ??= new Picasso(context?.ApplicationContext ?? context);

		public RequestCreator Load(string path) => new RequestCreator(this, path);

		public enum LoadedFrom { Memory, Disk, Network }
	}

	/// <summary>One image request, built up and then put into a view.</summary>
	[Register("com/squareup/picasso/RequestCreator", DoNotGenerateAcw = true)]
	public class RequestCreator : Java.Lang.Object
	{
		internal RequestCreator(Picasso picasso, string path) { Picasso = picasso; Path = path; }

		public Picasso Picasso { get; }
		public string Path { get; }
		public int TargetWidth { get; private set; }
		public int TargetHeight { get; private set; }
		public int PlaceholderResId { get; private set; }

		public RequestCreator Resize(int targetWidth, int targetHeight) { TargetWidth = targetWidth; TargetHeight = targetHeight; return this; }
		public RequestCreator Placeholder(int placeholderResId) { PlaceholderResId = placeholderResId; return this; }

		/// <summary>Shows the placeholder, then the picture fetched from Path; a failed fetch keeps the placeholder.</summary>
		public void Into(ImageView target)
		{
			if (PlaceholderResId != 0) target.SetImageResource(PlaceholderResId);
			Libraries.ImageFetch.Load(target, Path, 24 * 3600 * 1000L, null, null, null);
		}
	}

	/// <summary>Downloader.Response: what an IDownloader gives back for an address.</summary>
	[Register("com/squareup/picasso/Downloader$Response", DoNotGenerateAcw = true)]
	public class DownloaderResponse : Java.Lang.Object
	{
	}
}
