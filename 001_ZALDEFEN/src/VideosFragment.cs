/*
 * Shows the selected course's videos as a grid of square thumbnails, three per row. loadData asks
 * the API for the course videos in the background and builds the grid on the UI thread. Tapping a
 * thumbnail joins a fixed base with the file name of its StreamPath, stores that in
 * Util.selectedVideoUrl and opens CourseDetailVideoActivity. A "failure" result or an exception
 * while building shows the no-video text instead of the grid.
 */
using System;
using Android.OS;
using Android.Views;
using ZALDEFEN.Core;
using Android.Widget;
using Android.Content.Res;
using Android.Text;
using Java.IO;
using Android.Text.Method;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Plugin.CurrentActivity;
using Java.Net;

namespace ZALDEFEN
{
    public class VideosFragment : BaseFragment
    {
        LinearLayout LayoutBasicNotesVideo;
        TextView txtNoVideo;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var parent = LayoutInflater.From(CrossCurrentActivity.Current.Activity).Inflate(Resource.Layout.frag_crsvd, null);
            LayoutBasicNotesVideo = parent.FindViewById<LinearLayout>(Resource.Id.layoutbasicnotesvideo);
            txtNoVideo = parent.FindViewById<TextView>(Resource.Id.txt_novideo);
         
            loadData();

            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
            {
                parent.LayoutDirection = Android.Views.LayoutDirection.Ltr;
                parent.RotationY = 0;
            }
            else
            {
                parent.RotationY = 180;

                parent.LayoutDirection = Android.Views.LayoutDirection.Rtl;
            }
            return parent;
        }

        private void loadData()
        {
            Android.Views.View NotesVideoview;
            // Each thumbnail is a third of the screen width on both sides; for example, 1080 px
            // wide gives 360 by 360.
            var width = Resources.DisplayMetrics.WidthPixels;
            LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
            LinearLayout.LayoutParams param2 = new LinearLayout.LayoutParams(width / 3, width / 3);
            // Start margin between thumbnails, from ConvertPixelsToDp applied to 10.
            param2.MarginStart = (int)CommanAndroidClass.ConvertPixelsToDp(10);
            LinearLayout layoutbottomview = new LinearLayout(Activity);
            layoutbottomview.Orientation = Android.Widget.Orientation.Vertical;
            // The current row: a new one starts at every index divisible by 3, and the finished
            // row is added to layoutbottomview when the next starts or after the loop.
            LinearLayout ll = null;
            if (CommanAndroidClass.IsNetworkAvailable)
            {
                try
                {
                    // Not awaited, so the outer catch only sees exceptions thrown while starting
                    // the task; errors while building are handled in the inner catch.
                    Task.Run(() =>
                    {
                        APIClient.getInstance().GetVideos(Util.selectedCourseID).ContinueWith(
                            t =>
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        // A faulted or empty response, or an empty array, leaves
                                        // both the grid and the no-video text untouched.
                                        if (!t.IsFaulted && !string.IsNullOrEmpty(t.Result))
                                        {
                                            var response = JArray.Parse(t.Result);
                                            if (response.Count > 0)
                                            {
                                                // Only the first element's "Result" is checked. If
                                                // that key is missing, ToString on null throws and
                                                // the catch shows the no-video text.
                                                if (response[0]["Result"].ToString() != "failure")
                                                {

                                                    for (int i = 0; i < response.Count; i++)
                                                    {

                                                        // For example, 7 videos start rows at i = 0, 3 and
                                                        // 6, giving rows of 3, 3 and 1.
                                                        if (i % 3 == 0)
                                                        {
                                                            if (ll != null)
                                                            {
                                                                layoutbottomview.AddView(ll);
                                                            }


                                                            ll = new LinearLayout(Activity);
                                                            ll.Orientation = Android.Widget.Orientation.Horizontal;
                                                            ll.LayoutParameters = param;
                                                            ll.SetPaddingRelative(5, 5, 5, 5);

                                                        }

                                                        NotesVideoview = Activity.LayoutInflater.Inflate(Resource.Layout.itm_ntvdo, null);
                                                        // The lock overlay in the item layout is always
                                                        // hidden here.
                                                        NotesVideoview.FindViewById<LinearLayout>(Resource.Id.mLayoutLock).Visibility = ViewStates.Gone;
                                                        ImageView videothumb = NotesVideoview.FindViewById<ImageView>(Resource.Id.ntvdothumbnail);
                                                        CommanAndroidClass.SetRemoteImage(videothumb, response[i]["thumbpath"].ToString(), Resource.Drawable.videopreload);
                                                        videothumb.DrawingCacheEnabled = true;
                                                        NotesVideoview.LayoutParameters = param2;




                                                        // The index stored as the view id is what the click
                                                        // handler uses, through sender.Id, to find its entry
                                                        // in response.
                                                        NotesVideoview.Id = i;
                                                        NotesVideoview.Click += (object sender, EventArgs e) =>
                                                        {
                                                            // The course is looked up at click time; if SQLite
                                                            // has no row for Util.selectedCourseID the tap does
                                                            // nothing.
                                                            var course = SQLClient.getInstance().GetCourse(Util.selectedCourseID);
                                                            if (course != null)
                                                            {
                                                                string videobase = "http://videos.example/smart-training/Data/MobileCourses/commonvideos/";
                                                                string videourl = response[((Android.Views.View)sender).Id]["StreamPath"].ToString();
                                                                // Keeps only the text after the last '/':
                                                                // "a/b/clip.mp4" gives "clip.mp4". With no '/',
                                                                // LastIndexOf gives -1 and Substring(0) keeps the
                                                                // whole string.
                                                                int lastIndex = videourl.LastIndexOf("/");
                                                                videourl = videourl.Substring(lastIndex + 1);
                                                                System.Console.WriteLine(" " + videourl);
                                                                
                                                            
                                                                Util.selectedVideoUrl =  videobase+ videourl;
                                                                Activity.StartActivity(typeof(CourseDetailVideoActivity));
                                                               
                                                                CommanAndroidClass.OnPageBack(Activity);
                                                            }
                                                        };

                                                        ll.AddView(NotesVideoview);
                                                    }
                                                    // Adds the last, possibly partial, row, then puts
                                                    // the whole grid into the fragment's container in
                                                    // one step.
                                                    layoutbottomview.AddView(ll);
                                                    LayoutBasicNotesVideo.AddView(layoutbottomview);
                                                }
                                                else
                                                {
                                                    txtNoVideo.Text = Resources.GetString(Resource.String.novideo);
                                                    txtNoVideo.Visibility = ViewStates.Visible;
                                                    LayoutBasicNotesVideo.Visibility = ViewStates.Gone;
                                                }
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        // Any exception in parsing or view building ends here;
                                        // rows already built but not yet added to the container
                                        // are discarded.
                                        System.Console.Error.WriteLine("Error Video fragment " + e.Message);
                                        txtNoVideo.Text = Resources.GetString(Resource.String.novideo);
                                        txtNoVideo.Visibility = ViewStates.Visible;
                                        LayoutBasicNotesVideo.Visibility = ViewStates.Gone;
                                    }
                                });
                            });
                    });
                }
                catch
                {

                }
            }
            else
            {
                // Offline, only a toast appears; neither the grid nor the no-video text is shown.
                Toast.MakeText(Activity, Resources.GetString(Resource.String.Nointernet), ToastLength.Short).Show();
            }
        }

    }
}
