// Part of the stand-ins of UrlImageViewHelper and Universal Image Loader: fetches a picture (address or file) and shows it on an ImageView.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Widget;

namespace Libraries
{
	static class ImageFetch
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly Dictionary<string, (byte[] Bytes, DateTime At)> cache = new Dictionary<string, (byte[], DateTime)>();
		/// <summary>The latest request of each view: an older one that finishes later is cancelled (a recycled list row).</summary>
		static readonly ConditionalWeakTable<ImageView, object> latest = new ConditionalWeakTable<ImageView, object>();

		public static void Forget(ImageView view) => latest.Remove(view);

		/// <summary>Loads url for view, from the cache when younger than maxAgeMs. The picture is shown and done(bitmap,
		/// fromCache) called on the main thread; failed or cancelled instead when it can't be had or the view moved on.</summary>
		public static void Load(ImageView view, string url, long maxAgeMs, Action<Bitmap, bool> done, Action<Exception> failed, Action cancelled)
		{
			var token = new object();
			latest.AddOrUpdate(view, token);
			byte[] cached = null;
			lock (cache)
				if (cache.TryGetValue(url, out var c) && (DateTime.UtcNow - c.At).TotalMilliseconds < maxAgeMs) cached = c.Bytes;
			if (cached != null && Device.IsMainThread)
			{
				Finish(view, token, url, Decode(cached), null, true, done, failed, cancelled);
				return;
			}
			Task.Run(async () =>
			{
				Bitmap bitmap = null;
				Exception error = null;
				try
				{
					var bytes = cached ?? await Read(url);
					bitmap = Decode(bytes);
					if (cached == null) lock (cache) cache[url] = (bytes, DateTime.UtcNow);
				}
				catch (Exception e) { error = e; }
				Device.Post(() => Finish(view, token, url, bitmap, error, cached != null, done, failed, cancelled));
			});
		}

		static void Finish(ImageView view, object token, string url, Bitmap bitmap, Exception error, bool fromCache,
			Action<Bitmap, bool> done, Action<Exception> failed, Action cancelled)
		{
			if (!latest.TryGetValue(view, out var current) || current != token) { cancelled?.Invoke(); return; }
			latest.Remove(view);
			if (error != null)
			{
				Device.Print("image error: " + url + ": " + error.Message);
				failed?.Invoke(error);
				return;
			}
			view.SetImageDrawable(new BitmapDrawable(bitmap) { Source = url });
			done?.Invoke(bitmap, fromCache);
		}

		static Task<byte[]> Read(string url)
		{
			if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
				return http.GetByteArrayAsync(uri);
			if (uri != null && uri.IsFile) return File.ReadAllBytesAsync(uri.LocalPath);
			throw new ArgumentException("not an address");
		}

		static Bitmap Decode(byte[] bytes) => BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length) ?? throw new InvalidDataException("not a picture");
	}
}
