/*
 * Plays one video full-size with the system media controls. Its URL and title are read from
 * ZALDEFEN.Core.Util statics, so these must be set before the activity starts. The activity
 * handles orientation changes itself: in landscape it hides the header and goes fullscreen, and in
 * portrait it restores both. Back finishes it with the reverse transition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.PM;

namespace ZALDEFEN
{
	/// <summary>
	/// With these changes declared, rotation calls OnConfigurationChanged instead of re-creating
	/// the activity, so playback is not restarted.
	/// </summary>
	[Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class LoExpertVideoActivity : BaseActivity
	{
		VideoView playvideo;
		RelativeLayout LayoutMainHeader;
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.LoExpertVideoActivity);
			playvideo = FindViewById<VideoView>(Resource.Id.playvideo);
			var LayoutMainLeftBack = FindViewById<LinearLayout>(Resource.Id.LayoutMainLeftBack);
			var ImgMainLeftBack = FindViewById<ImageView>(Resource.Id.ImgMainLeftBack);
			var TxtCourseName = FindViewById<TextView>(Resource.Id.TxtVideoTitle);
			LayoutMainHeader = FindViewById<RelativeLayout>(Resource.Id.LayoutMainHeader);
			TxtCourseName.Text = ZALDEFEN.Core.Util.selectedLoExpertVideoTitle;
			// Applies the starting orientation, which OnConfigurationChanged does not report. It
			// needs LayoutMainHeader assigned on the line above.
			Checkorientation();
			if (!CommanAndroidClass.checkLanguage(this))
			{
				ImgMainLeftBack.RotationY = 180;
			}
			else
			{
				ImgMainLeftBack.RotationY = 0;
			}
			LayoutMainLeftBack.Click += delegate { OnBackPressed(); };
			LoExpertVideoPlay();
		}

		/// <summary>
		/// The controller attaches to playvideo, and the URI is parsed from the shared static.
		/// Start is called right after focus is requested, before any preparation callback.
		/// </summary>
		private void LoExpertVideoPlay()
		{
			Android.Net.Uri uri = Android.Net.Uri.Parse(ZALDEFEN.Core.Util.selectedLoExpertVideoURL);
			MediaController mc = new MediaController(this);
			playvideo.SetMediaController(mc);
			playvideo.SetVideoURI(uri);
			playvideo.RequestFocus();
			playvideo.Start();

		}

		public override void OnBackPressed()
		{
			base.OnBackPressed();
			Finish();
			CommanAndroidClass.OnReversePage(this);
		}
		/// <summary>
		/// Orientations other than portrait and landscape match no case and change nothing.
		/// </summary>
		void Checkorientation()
		{
			Android.Content.Res.Orientation orientation = Resources.Configuration.Orientation;
			switch (orientation)
			{
				case Android.Content.Res.Orientation.Portrait:
					LayoutMainHeader.Visibility = ViewStates.Visible;
					Window.ClearFlags(WindowManagerFlags.Fullscreen);
					break;
				case Android.Content.Res.Orientation.Landscape:
					LayoutMainHeader.Visibility = ViewStates.Gone;
					Window.AddFlags(WindowManagerFlags.Fullscreen);
					break;
			}
		}
		/// <summary>
		/// Anything other than landscape is treated as portrait here.
		/// </summary>
		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{

			if (newConfig.Orientation == Android.Content.Res.Orientation.Landscape)
			{
				LayoutMainHeader.Visibility = ViewStates.Gone;
				Window.AddFlags(WindowManagerFlags.Fullscreen);
			}
			else
			{
				LayoutMainHeader.Visibility = ViewStates.Visible;
				Window.ClearFlags(WindowManagerFlags.Fullscreen);
			}
			base.OnConfigurationChanged(newConfig);
		}
	}
}
