/*
 * Makes sure the selected course's screens and audio are stored on the device, shows download
 * progress, and then opens the table of contents. OnCreate loads the course from SQLClient and,
 * when both the network and the course are available, runs CashCourseData on a worker thread. Its
 * completion is checked on the UI thread, and navigation happens only if the stored course info
 * says the screens are downloaded. Progress arrives through the static Utility.UpdateProgress
 * event, whose handler writes the same courseinfo record that CashCourseData updates. Losing the
 * connection, or confirming either alert, finishes the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using ZALDEFEN.Core;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using System.Threading.Tasks;
using Android.Content;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    [Activity(Theme = "@android:style/Theme.NoTitleBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenLayout)]
    
    public class VideoActivity : BaseActivity
    {
        /// <summary>
        /// Makes the first progress callback reset the stored download flags; later callbacks leave
        /// them alone until progress reaches 100.
        /// </summary>
        private bool isfirstTime = true;
        private ProgressBar progressBarvideo;
        private Programms course;        
        private CourseInfo courseinfo;
        /// <summary>
        /// The version reported by the server, set in CashCourseData and written to the record when
        /// progress reaches 100.
        /// </summary>
        string CVersion;
        private TextView txtprgress_percent;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestedOrientation = ScreenOrientation.Portrait;
            SetContentView(Resource.Layout.loadvideo);

            try
            {
                Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            }
            catch (Exception)
            {
            }
            progressBarvideo = FindViewById<ProgressBar>(Resource.Id.progress_bar_video);
            TextView txtCourseName = FindViewById<TextView>(Resource.Id.selectedcoursename);
            txtCourseName.Text = Core.Util.selectedCourseName;
            LinearLayout BackLayout = FindViewById<LinearLayout>(Resource.Id.backLayout);
            txtprgress_percent = FindViewById<TextView>(Resource.Id.txtprgress_percent);

            progressBarvideo.RotationY = 180;
            progressBarvideo.LayoutDirection = LayoutDirection.Rtl;

            course = SQLClient.getInstance().GetCourse(Util.selectedCourseID);

            // Becomes null when no course is stored for the selected id.
            Util.imagePath = course?.ImagesPath;
            CrossConnectivity.Current.ConnectivityTypeChanged += Current_ConnectivityChanged;

            // Both failures show the same no-network message, and HandleClicked closes the screen
            // when the alert is confirmed.
            if (!CommanAndroidClass.IsNetworkAvailable)
            {
                AlertDialogClass.ShowAlert(this, Resources.GetString(Resource.String.no_network_text), "OK", null, HandleClicked);
                return;
            }

            if (course == null)
            {
                AlertDialogClass.ShowAlert(this, Resources.GetString(Resource.String.no_network_text), "OK", null, HandleClicked);
                return;
            }

            Task.Run(async () =>
            {
                // The continuation runs whether CashCourseData returned true, returned false or
                // faulted; only the stored IsScreensDownloaded flag decides whether to move on.
                await CashCourseData().ContinueWith((t) => RunOnUiThread(() =>
                {
                    // The contents screen opens only once the screens are marked downloaded;
                    // otherwise the user stays here. Checked on the UI thread, after the progress
                    // callbacks posted before it have stored their flags.
                    if (Util.GetCourseInfo(null) != null)
                    {
                        if (Util.GetCourseInfo(null).IsScreensDownloaded)
                        {
                            // Slides 1 and 2 are preset as visited before the table of contents
                            // opens.
                            Util.lstVisitSlideNumber.Clear();
                            Util.lstVisitSlideNumber.Add(1);
                            Util.lstVisitSlideNumber.Add(2);
                            RunOnUiThread(() =>
                            {
                                Finish();
                                StartActivity(typeof(TblofContentActivity));
                                CommanAndroidClass.OnPageBack(this);

                            });
                        }
                    }
                }));
            });

            BackLayout.Click += (s, e) =>
            {

                try
                {
                    // The progress handler is detached before finishing, so later callbacks stop
                    // writing to this activity's fields.
                    Utility.UpdateProgress -= Utility_UpdateProgress;
                    Finish();
                    CommanAndroidClass.OnBackPressed(this);
                }
                catch (Exception ex)
                {
                    Console.Error.Write(ex.Message);
                }
            };

        }
        void Current_ConnectivityChanged(object sender, ConnectivityTypeChangedEventArgs e)
        {
            try
            {
                if (!e.IsConnected)
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.network_connection_lost), ToastLength.Short).Show();
                    Finish();
                    CommanAndroidClass.OnReversePage(this);
                }
            }
            catch (Exception)
            {

            }

        }
        void Utility_UpdateProgress(int progress, string title)
        {
            RunOnUiThread(() =>
            {
                progressBarvideo.Progress = progress;
                txtprgress_percent.Text = progress + "%";
                // The first callback, whatever its value, stores both flags as false with an empty
                // version. An interrupted download therefore leaves a stored version that differs
                // from any non-empty server version. A later callback reporting 100 restores both
                // flags and stores CVersion.
                if (course != null && isfirstTime)
                {
                    isfirstTime = false;
                    courseinfo.IsScreensDownloaded = false;
                    courseinfo.Version = string.Empty;
                    courseinfo.IsMediaDownloaded = false;
                    SQLClient.getInstance().SaveCourseInfo(courseinfo);
                }
                else if (course != null && progress == 100)
                {
                    txtprgress_percent.Text = "100%";
                    courseinfo.IsScreensDownloaded = true;
                    courseinfo.Version = CVersion;
                    courseinfo.IsMediaDownloaded = true;
                    SQLClient.getInstance().SaveCourseInfo(courseinfo);
                }
            });
        }
        async Task<bool> CashCourseData()
        {
            CVersion = await APIClient.getInstance().GetCourseVerstion(int.Parse(Util.selectedCourseID));
            courseinfo = Util.GetCourseInfo(int.Parse(Util.selectedCourseID));
            // A stored version that differs from the server's, including the empty one left by an
            // interrupted download, calls Utility.DeleteAllCourseObjects for the course and saves
            // a fresh record with both flags false.
            if (courseinfo.Version != CVersion)
            {
                await Utility.DeleteAllCourseObjects(int.Parse(Util.selectedCourseID));
                courseinfo = Util.GetCourseInfo(null);
                courseinfo.CourseID = int.Parse(Util.selectedCourseID);
                courseinfo.DownloadDate = DateTime.Now;
                courseinfo.Version = CVersion;
                courseinfo.IsMediaDownloaded = false;
                courseinfo.IsScreensDownloaded = false;
                SQLClient.getInstance().SaveCourseInfo(courseinfo);
            }


            // Each part is downloaded only while its own flag is false, so a run that stored the
            // screens but not the audio fetches only the audio next time.
            if (!courseinfo.IsScreensDownloaded || !courseinfo.IsMediaDownloaded)
            {
                Utility.UpdateProgress += Utility_UpdateProgress;
                try
                {
                    if (!courseinfo.IsScreensDownloaded)
                    {
                        // GetScreens answers null when the download or parse failed.
                        if (await APIClient.getInstance().GetScreens(course.JsonPath) == null) { return false; }
                        courseinfo.IsScreensDownloaded = true;
                        courseinfo.DownloadDate = DateTime.Now;
                        SQLClient.getInstance().SaveCourseInfo(courseinfo);
                        courseinfo = Util.GetCourseInfo(null);
                    }
                    if (!courseinfo.IsMediaDownloaded)
                    {
                        await Utility.DownloadCourseAudios(course.AudiosPath, int.Parse(Util.selectedCourseID));
                        courseinfo.IsMediaDownloaded = true;
                        SQLClient.getInstance().SaveCourseInfo(courseinfo);
                    }
                }
                catch (Exception)
                {
                }
            }
            // Returns false only when GetScreens answers null. Exceptions from either download are
            // swallowed and still end here with true, leaving the unfinished part's flag false.
            return true;
        }
        public void HandleClicked(bool isClick)
        {
            if (isClick)
            {
                Finish();
                CommanAndroidClass.OnReversePage(this);

            }
        }
        /// <summary>
        /// Empty, so the system back button does nothing here and only the header back layout
        /// leaves the screen.
        /// </summary>
        public override void OnBackPressed()
        {
        }

        /// <summary>
        /// Detaches both static event handlers so they stop calling into this destroyed activity.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Utility.UpdateProgress -= Utility_UpdateProgress;
            CrossConnectivity.Current.ConnectivityTypeChanged -= Current_ConnectivityChanged;
        }

    }
}
