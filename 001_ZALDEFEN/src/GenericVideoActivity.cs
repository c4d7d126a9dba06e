/*
 * Plays the video whose URL arrives in the intent extra named by VideoURL, in a VideoView with a
 * MediaController. A loading dialog stays up until the video is prepared. The activity finishes
 * when playback completes, when the close button is tapped, or when setup throws, and any Utility
 * sound is stopped first. It handles locale, orientation and layout changes itself and reapplies
 * the app language on each change.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Android.Views;

using Uri = Android.Net.Uri;
using Android.Content.PM;
using ZALDEFEN;
using ZALDEFEN.Core;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
	[Activity (ConfigurationChanges=ConfigChanges.Locale | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]			
	public class GenericVideoActivity : Activity
	{
		/// <summary>
		/// Intent extra key callers use to pass the video address as a string.
		/// </summary>
		public const string VideoURL = "VideoURL";


		protected override void OnCreate (Bundle savedInstanceState)
		{

			base.OnCreate (savedInstanceState); 
			Utility.StopSound ();

			RequestWindowFeature (WindowFeatures.NoTitle);


			SetContentView (Resource.Layout.CourseAlertDialogVideo);

			FindViewById<ImageView> (Resource.Id.ButtonClose).Click += delegate {
				this.Finish ();
			};

			try{
				var pDialog = new ProgressDialog(this);
				pDialog.SetMessage(this.Resources.GetString(Resource.String.loading));
				pDialog.Show();

				var url = Intent.GetStringExtra(VideoURL);
				var videoView =FindViewById<VideoView>(Resource.Id.videoView) ;

				// Android.Net.Uri parses the extra as given; setup errors thrown here or below are
				// caught, and the activity closes.
				Uri uri = Uri.Parse(url);

				videoView.SetVideoURI(uri);
				// The dialog is dismissed only when the video reports Prepared, so it stays on
				// screen while the stream loads.
				videoView.Prepared += (sender, e) => { pDialog.Dismiss(); };

				MediaController mediaController = new MediaController(this);
				videoView.SetMediaController(mediaController);
				videoView.Start();
				videoView.Completion += (sender, e) => { 
					Finish();                
				};
			}
			catch(Exception ex){
				this.Finish();
			}
		}


		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
			// Every configuration change puts the selected language and its layout direction back
			// onto the current activity's resources before the base handler runs.
			Java.Util.Locale locale = CommanAndroidClass.checkLanguage() ? Java.Util.Locale.Us : new Java.Util.Locale("ar");
			newConfig.SetLocale(locale);
			newConfig.SetLayoutDirection(locale);
			Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.UpdateConfiguration(newConfig, Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics);
			base.OnConfigurationChanged(newConfig);
		}



	}
}
