/*
 * Launcher screen that prepares app-wide state and routes to the first real screen. It maps the
 * temporary language preference to the stored one, copies the bundled SQLite database on first
 * run, and loads the sound setting. It picks portrait or landscape from the smaller screen
 * dimension and applies the "ar" locale. If the network is available and the server reports a
 * forced update, it shows an update dialog and stops there. Otherwise, after a one-second pause,
 * it opens home or login in its phone or tablet variant, chosen by the cached login flag and the
 * same size test.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Content;
using System.IO;
using ZALDEFEN.Core;
using Android.Net;
using Plugin.CurrentActivity;
using Android.Views;
using NineOldAndroids.Animations;
using System.Threading;
using Android.Graphics;
using Android.Util;

namespace ZALDEFEN
{
	[Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true,ScreenOrientation =Android.Content.PM.ScreenOrientation.Portrait ,ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]
	public class SplashActivity : BaseActivity
	{
		/// <summary>
		/// async void: control returns to the framework at the await below, and the rest of the
		/// method continues afterwards.
		/// </summary>
		protected override async void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			DisplayMetrics displayMetrics = Resources.DisplayMetrics;
			// These are raw pixels, so the 1450 threshold below is in pixels, not dp.
			var screenWidthPx = displayMetrics.WidthPixels;
			var screenHeightPx = displayMetrics.HeightPixels;

			// "1" selects English and stores "1". Any other value, including null, selects Arabic
			// and stores "2".
			if (SharedPreferences.Instance.LanguageTempPreference == "1")
			{

				CommanAndroidClass.selectedlanguage = CommanAndroidClass.CurrentLanguage.English.ToString();
				SharedPreferences.Instance.LanguagePreference = "1";
			}
			else{

				CommanAndroidClass.selectedlanguage = CommanAndroidClass.CurrentLanguage.Arabic.ToString();
				SharedPreferences.Instance.LanguagePreference = "2";
			}
			// On first install this also caches Sound as "Play", so the check below sets
			// action_playSound to true.
			copyAssetDataBase ();


			if (ZALDEFEN.Core.Util.GetCachedItemValue<string>("Sound") =="Play") {
				
				ZALDEFEN.Core.Util.action_playSound = true;
			} else {
				ZALDEFEN.Core.Util.action_playSound = false;

			}

			// Taking the smaller side makes the test independent of the current orientation. A
			// 1080x1920 screen gives 1080 < 1450 (portrait, phone screens); 1600x2560 gives 1600
			// (landscape, tablet screens).
			var minwidth = Java.Lang.Math.Min(screenWidthPx, screenHeightPx);
			if (minwidth < 1450)
			{
				RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
				CommanAndroidClass.CheckOrientation = "Portrait";
			}
			else
			{
				CommanAndroidClass.CheckOrientation = "Landscape";
				RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;


			}
			// The "ar" locale and the cached Arabic language are applied whichever branch the
			// preference check above took.
			var con = CrossCurrentActivity.Current.Activity.Resources.Configuration;

			con.SetLocale(new Java.Util.Locale("ar"));
			ZALDEFEN.Core.Util.PutCachedItemValue("language", CommanAndroidClass.CurrentLanguage.Arabic.ToString());
			CrossCurrentActivity.Current.Activity.Resources.UpdateConfiguration(con, CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics);

			// Waits for the server's answer off the UI thread. Returning here leaves the user on
			// the update dialog and never opens login or home.
			if (CommanAndroidClass.IsNetworkAvailable && await System.Threading.Tasks.Task.Run(() => ZALDEFEN.Core.APIClient.getInstance().ForceApplicationUpdate()))
			{
				string message = "ليتسنى لك استخدام التطبيق يرجى تحديث التطبيق لديك";
				string title = "تحديث التطبيق";
				string buttonText = "تنزيل";
				DialogHelper.ShowDialog(this, message, title, buttonText, () => {
					StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=com.elmetra.zaldefen")));
				});
				return;
			}

			// Blocks the UI thread for one second before navigating.
			Thread.Sleep(1000);
			if (ZALDEFEN.Core.Util.GetCachedItemValue<bool>("Login"))
			{
				if (minwidth < 1450)
				{
					//mobile
					StartActivity(typeof(HomePageActivity));
				}
				else
				{
					//tab
					StartActivity(typeof(HomeTabActivity));
				}
			}
			else
			{
				if (minwidth < 1450)
				{
					//mobile
					StartActivity(typeof(LogInActivity));
				}
				else
				{
					//tab
					StartActivity(typeof(TabLogInActivity));
				}
			}
		}

		void copyAssetDataBase()
		{
			// DBVersion is part of the file name, so a new version gives a new path and triggers a
			// fresh copy. Older files are left in place.
			var path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), String.Format("ZALDEFEN_{0}.sqlite", Core.Util.DBVersion));

			if (!File.Exists(path))
			{
				Java.IO.File file = new Java.IO.File(path);
				file.CreateNewFile();

				var buffer = new byte[2048];
				var bytesRead = 0;
				var inputStream = Assets.Open("ZALDEFEN.sqlite");

				using (var reader = new BinaryReader(inputStream))
				{
					using (var writer = new BinaryWriter(new FileStream(path, FileMode.Create)))
					{
						// Copies in 2048-byte chunks until Read returns 0 at the end of the asset.
						while ((bytesRead = reader.Read(buffer, 0, buffer.Length)) > 0)
						{
							writer.Write(buffer, 0, bytesRead);
						}
					}
				}

				// Default settings are seeded only when the database is copied.
				SendSoundPref("Play");

			}

		}

		// Sound Status Settings

		void SendSoundPref(string status)
		{
			// Stores the sound status and resets the three tutorial flags to false.
			Core.Util.PutCachedItemValue("Sound", status);
			Core.Util.PutCachedItemValue("TutorialIntro", false);
			Core.Util.PutCachedItemValue("TutorialTab", false);
			Core.Util.PutCachedItemValue("Tutorial", false);
		}
	}
}
