/*
 * Plays one video from the URL stored in Util.selectedVideoUrl, with standard playback controls
 * and a back button. The activity declares that it handles orientation, layout and size changes
 * itself, so Android does not recreate it on rotation. OnCreate sets the first header and
 * fullscreen state through Checkorientation, and OnConfigurationChanged makes the same switch on
 * later rotations. In landscape the header is hidden and the window goes fullscreen; in portrait
 * it is the reverse.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Core;

namespace ZALDEFEN
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize)]
    public class CourseDetailVideoActivity : BaseActivity
    {

        /// <summary>
        /// Kept as a field because both Checkorientation and OnConfigurationChanged toggle this
        /// header after OnCreate has finished.
        /// </summary>
        RelativeLayout _rltCourseVideoHeader;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Window features must be requested before SetContentView, because Android rejects a
            // feature request once content has been added.
            this.RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(ZALDEFEN.Resource.Layout.activity_course_detail_video);

            VideoView videoMainCourse = FindViewById<VideoView>(Resource.Id.videovwMainCourse);
            ImageView ImgBack = FindViewById<ImageView>(Resource.Id.imageCourseVideoBack);
            LinearLayout LayoutBack = FindViewById<LinearLayout>(Resource.Id.linearLayoutCourseVideoBack);
            _rltCourseVideoHeader = FindViewById<RelativeLayout>(Resource.Id.rltCourseVideoHeader);

            // Runs only after the header has been looked up, since it dereferences
            // _rltCourseVideoHeader.
            Checkorientation();
            
            // When checkLanguage returns false, the back arrow is mirrored about its vertical axis
            // so that it points the other way.
            if (!CommanAndroidClass.checkLanguage(null))
            {
                ImgBack.RotationY = 180;
            }
            else
            {
                ImgBack.RotationY = 0;
            }

            // The URL is read from shared static state, so the caller must set
            // Util.selectedVideoUrl before starting this activity. A null or empty value shows a
            // short toast and leaves the video view idle.
            if (!string.IsNullOrEmpty(Util.selectedVideoUrl))
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse(Util.selectedVideoUrl);

                // Attaching a MediaController gives the user play, pause and seek controls over
                // the VideoView.
                MediaController mController = new MediaController(this);
                videoMainCourse.SetMediaController(mController);

                videoMainCourse.SetVideoURI(uri);
                videoMainCourse.RequestFocus();
                videoMainCourse.Start();
            }
            else
            {
                Toast.MakeText(this, this.Resources.GetString(Resource.String.Toast_VideoNotFound), ToastLength.Short).Show();
            }

            LayoutBack.Click += (object sender, System.EventArgs e) =>
            {
                this.OnBackPressed();
            };
        }

        /// <summary>
        /// Handles only Portrait and Landscape. Any other orientation value leaves the header
        /// visibility and the fullscreen flag as they were.
        /// </summary>
        private void Checkorientation()
        {
            var currentOrientation = this.Resources.Configuration.Orientation;

            switch (currentOrientation)
            {
                case Android.Content.Res.Orientation.Portrait:
                    {
                        _rltCourseVideoHeader.Visibility = ViewStates.Visible;
                        this.Window.ClearFlags(Android.Views.WindowManagerFlags.Fullscreen);
                    }
                    break;
                case Android.Content.Res.Orientation.Landscape:
                    {
                        _rltCourseVideoHeader.Visibility = ViewStates.Gone;
                        this.Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);
                    }
                    break;
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        /// <summary>
        /// Android calls this instead of restarting the activity because of the
        /// ConfigurationChanges on the class. Any orientation other than landscape, including
        /// undefined, is treated as portrait here.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            if (newConfig.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                _rltCourseVideoHeader.Visibility = ViewStates.Gone;
                this.Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);
            }
            else
            {
                _rltCourseVideoHeader.Visibility = ViewStates.Visible;
                this.Window.ClearFlags(Android.Views.WindowManagerFlags.Fullscreen);
            }

            base.OnConfigurationChanged(newConfig);
        }
    }
}
