// Stand-in of Xamarin.Mobile's Xamarin.Media: MediaPicker's camera and gallery intents, StoreCameraMediaOptions, MediaFile, Intent.GetMediaFileExtraAsync.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;
using Android.OS;

namespace Xamarin.Media
{
	public class MediaPicker
	{
		readonly Context context;
		public MediaPicker(Context context) { this.context = context; }

		public bool IsCameraAvailable => true;
		public bool PhotosSupported => true;

		public Intent GetTakePhotoUI(StoreCameraMediaOptions options) => new Intent(context, typeof(MediaPickerActivity))
			.PutExtra("camera", true).PutExtra("directory", options?.Directory ?? "").PutExtra("name", options?.Name ?? "photo.jpg");
		public Intent GetPickPhotoUI() => new Intent(context, typeof(MediaPickerActivity));

		/// <summary>The device's `pick FILE`: the camera or gallery on top answers with the file (the camera stores a
		/// copy under Pictures/Directory/Name in the data folder). False when no picker waits or there is no such file.</summary>
		public static bool Answer(string file)
		{
			if (!(Device.Top is MediaPickerActivity picker) || picker.IsFinishing || !File.Exists(file)) return false;
			var path = Path.GetFullPath(file);
			if (picker.Intent.GetBooleanExtra("camera", false))
			{
				var dir = Path.Combine(Device.DataDir, "Pictures", picker.Intent.GetStringExtra("directory"));
				Directory.CreateDirectory(dir);
				File.Copy(path, path = Path.Combine(dir, picker.Intent.GetStringExtra("name")), true);
			}
			picker.SetResult(Result.Ok, new Intent().PutExtra("path", path));
			picker.Finish();
			return true;
		}
	}

	/// <summary>The phone's camera or gallery: another app's screen, so the app's lifecycle callbacks don't see it.
	/// It waits for MediaPicker.Answer; back cancels.</summary>
	public class MediaPickerActivity : Activity
	{
		protected override void OnCreate(Bundle savedInstanceState) =>
			Device.Print((Intent.GetBooleanExtra("camera", false) ? "camera" : "gallery") + ": waiting for a picture (pick FILE)");
		protected override void OnStart() { }
		protected override void OnResume() { }
		protected override void OnPause() { }
		protected override void OnStop() { }
		protected override void OnDestroy() { }
	}

	public class StoreCameraMediaOptions
	{
		public string Name { get; set; }
		public string Directory { get; set; }
	}

	public sealed class MediaFile
	{
		internal MediaFile(string path) { Path = path; }
		public string Path { get; }
	}

	public static class MediaFileExtensions
	{
		/// <summary>The file a picker answered with (see MediaPicker.Answer).</summary>
		public static Task<MediaFile> GetMediaFileExtraAsync(this Intent intent, Context context)
		{
			var path = intent?.GetStringExtra("path");
			return path == null ? Task.FromException<MediaFile>(new ArgumentException("no media file in the intent"))
				: Task.FromResult(new MediaFile(path));
		}
	}
}
