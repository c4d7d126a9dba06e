/*
 * Plays one course slide's video and moves the learner back or forward through the course's main
 * content. OnCreate loads the video record for the selected course and slide, starts playback and
 * sets the page counter. OnResume attaches the back and next handlers and OnPause detaches them,
 * so taps only act while the screen is in front. The next handler reports the visit in the
 * background, then opens the following slide by its type, or the course detail page after the last
 * slide. Util.selectedMainScreenCount is shared navigation state: moving forward sets it to the
 * next slide and going back lowers it by one.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using Android.Content.Res;
using Android.Locations;
using Android.Support.V4.View;
using System.Timers;
using SlidingMenuSharp;
using Android;
using ZALDEFEN;
using UrlImageViewHelper;
using Android.Net;
using ImageLoaderLibrary;

namespace ZALDEFEN
{
    /// <summary>
    /// Listing orientation and screen-size changes here keeps Android from recreating the activity
    /// on rotation. OnConfigurationChanged adjusts the layout instead, and the video keeps playing.
    /// </summary>
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation
        | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class EnergyVideoActivity : BaseActivity
    {
        /// <summary>
        /// Top bar with the title and navigation; it is hidden in landscape so the video fills the
        /// screen.
        /// </summary>
        RelativeLayout LayoutTopEnergyVideo;
        LinearLayout LayoutEnergyVideoBack;
        LinearLayout LayoutEnergyVideoNextArrow;
        /// <summary>
        /// Video record for the current slide. It is null when the lookup found nothing, which the
        /// next handler checks.
        /// </summary>
        Models.Videos videosData;
        /// <summary>
        /// Time of the last accepted next tap, from SystemClock.ElapsedRealtime in milliseconds. It
        /// is used to ignore taps closer together than Util.IntervelTime.
        /// </summary>
        long _LastClickTime;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.EnergyVideoScreen);
                Utility.StopSound();
                // When the AutoPlaySilds cached flag is on, the screen is kept awake while this
                // page is shown.
                if (Util.GetCachedItemValue<bool>("AutoPlaySilds"))
                {
                    Window.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);
                }
                LayoutEnergyVideoBack = FindViewById<LinearLayout>(Resource.Id.LayoutEnergyVideoBack);
                LayoutEnergyVideoNextArrow = FindViewById<LinearLayout>(Resource.Id.LayoutEnergyVideoNextArrow);
                ImageView EnergyImageBackArrow = FindViewById<ImageView>(Resource.Id.EnergyImageBackArrow);
                ImageView EnergyImageNextArrow = FindViewById<ImageView>(Resource.Id.EnergyImageNextArrow);
                TextView CurrentPagenoEnergyVideo = FindViewById<TextView>(Resource.Id.CurrentPagenoEnergyVideo);
                TextView TxtMainTitleEnergyvideo = FindViewById<TextView>(Resource.Id.TxtMainTitleEnergyvideo);
                VideoView videoView = FindViewById<VideoView>(Resource.Id.energyVideoview);
                LayoutTopEnergyVideo = FindViewById<RelativeLayout>(Resource.Id.LayoutTopEnergyVideo);
                // Sets the top bar and fullscreen for the orientation the screen starts in; later
                // changes arrive in OnConfigurationChanged.
                Checkorientation();
                // When checkLanguage returns false, both arrows are turned 180 degrees so they
                // point the other way for that language direction.
                if (!CommanAndroidClass.checkLanguage(this))
                {
                    EnergyImageBackArrow.Rotation = 180;
                    EnergyImageNextArrow.Rotation = 180;
                }
                else
                {
                    EnergyImageBackArrow.Rotation = 0;
                    EnergyImageNextArrow.Rotation = 0;
                }
                TxtMainTitleEnergyvideo.Text = Util.selectedCourseName;
                // Looks up the video by course id and current slide number. The course id is kept
                // as a string in Util and converted here, so a non-numeric id throws.
                videosData = SQLClient.getInstance().GetVideosDetail(Convert.ToInt32(Util.selectedCourseID), Util.selectedMainScreenCount);
                if (videosData != null)
                {
                    // Shows, for example, "3 / 12" for slide 3 of 12 main content items.
                    CurrentPagenoEnergyVideo.Text = videosData.currentSlideNumber + " / " + Util.MainContentList.Count;
                    var video = videosData.VideoLink;
                    // Spaces are replaced with %20 before parsing. For example, folder "videos"
                    // and link "Intro clip.mp4" become "videos/Intro%20clip.mp4".
                    var videopath = Android.Net.Uri.Parse((videosData.VideoPath + "/" + video).Replace(" ", "%20"));
                    var mediaController = new Android.Widget.MediaController(this);
                    videoView.SetMediaController(mediaController);
                    videoView.SetVideoURI(videopath);
                    videoView.RequestFocus();
                    videoView.Start();
                }
                else
                {
                    // Without a record, a short message is shown and the page is left through
                    // OnBackPressed, which also lowers the shared slide number.
                    Toast.MakeText(this, (Resource.String.unable_to_process_request), ToastLength.Short).Show();
                    OnBackPressed();
                }
                // Removing a handler that is not attached has no effect; the handlers are attached
                // in OnResume, which runs after OnCreate.
                LayoutEnergyVideoNextArrow.Click -= LayoutEnergyVideoNextArrow_Click;
                LayoutEnergyVideoBack.Click -= LayoutEnergyVideoBack_Click;
            }
            catch (Exception ex)
            {
            }
        }
        void LayoutEnergyVideoBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }
        void LayoutEnergyVideoNextArrow_Click(object sender, EventArgs e)
        {
            // A tap that comes sooner than Util.IntervelTime after the last accepted tap is
            // ignored.
            if ((SystemClock.ElapsedRealtime() - _LastClickTime) < Util.IntervelTime)
                return;
            _LastClickTime = SystemClock.ElapsedRealtime();
            if (videosData != null)
            {
                try
                {
                    // Records the slide as visited and reports progress with a score of 0 on a
                    // separate thread, so the network call does not hold up the tap. The catch
                    // only covers starting the thread, not errors raised inside it.
                    new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        Util.lstVisitSlideNumber.Add(videosData.currentIndex);
                        APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID), Convert.ToInt32(Util.selectedCourseID), 0, videosData.currentIndex);
                    })).Start();
                }
                catch { }
                // For example, on slide 3 of 12, slide 4 is opened by its content type. On slide
                // 12 of 12, 13 exceeds the count and the course detail page opens instead.
                if (videosData.currentSlideNumber + 1 <= Util.MainContentList.Count)
                {
                    Util.selectedMainScreenCount = videosData.currentSlideNumber + 1;
                    MainContent mainContentData = SQLClient.getInstance().nextMainContent(videosData.currentSlideNumber + 1, Convert.ToInt32(Util.selectedCourseID));
                    CommanAndroidClass.contentTablePush(this, mainContentData.Type);
                }
                else
                {
                    CommanAndroidClass.PageCourseDetail(this);
                }
            }
            else
            {
                Toast.MakeText(this, (Resource.String.unable_to_process_request), ToastLength.Short).Show();
            }
        }
        void Checkorientation()
        {
            // Only portrait and landscape are handled; any other value leaves the bar and window
            // flags as they are.
            var currentOrientation = Resources.Configuration.Orientation;
            switch (currentOrientation)
            {
                case Android.Content.Res.Orientation.Portrait:
                    LayoutTopEnergyVideo.Visibility = ViewStates.Visible;
                    Window.ClearFlags(WindowManagerFlags.Fullscreen);
                    break;
                case Android.Content.Res.Orientation.Landscape:
                    LayoutTopEnergyVideo.Visibility = ViewStates.Gone;
                    Window.AddFlags(WindowManagerFlags.Fullscreen);
                    break;
            }
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Lowers the shared slide number by one, e.g. 4 becomes 3, so it names the slide of
            // the page returned to.
            Util.selectedMainScreenCount -= 1;
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }
        protected override void OnResume()
        {
            base.OnResume();
            Utility.StopSound();
            // Handlers are attached on every resume and removed on every pause, so each one is
            // attached once while the screen is in front.
            LayoutEnergyVideoNextArrow.Click += new EventHandler(LayoutEnergyVideoNextArrow_Click);
            LayoutEnergyVideoBack.Click += new EventHandler(LayoutEnergyVideoBack_Click);
        }
        protected override void OnPause()
        {
            base.OnPause();
            LayoutEnergyVideoNextArrow.Click -= LayoutEnergyVideoNextArrow_Click;
            LayoutEnergyVideoBack.Click -= LayoutEnergyVideoBack_Click;
        }
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            // Uses the same rule as Checkorientation: landscape hides the top bar and goes
            // fullscreen, and any other orientation shows the bar and leaves fullscreen.
            if (newConfig.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                LayoutTopEnergyVideo.Visibility = ViewStates.Gone;
                Window.AddFlags(WindowManagerFlags.Fullscreen);
            }
            else
            {
                LayoutTopEnergyVideo.Visibility = ViewStates.Visible;
                Window.ClearFlags(WindowManagerFlags.Fullscreen);
            }
            base.OnConfigurationChanged(newConfig);
        }
    }
}
