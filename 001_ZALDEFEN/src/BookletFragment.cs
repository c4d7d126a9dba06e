/*
 * Shows the course materials tab: four rows for brochure, job aids, workbook and certificate. Each
 * row opens its PDF path in BookletPdfActivity when tapped and is hidden when its path is empty.
 * The course comes from the constructor or, failing that, from SQLite. While the view exists the
 * fragment listens to FinalScoreActivity.DataUpdated to refresh the certificate row, and
 * OnDestroyView removes that handler.
 */
using System;
using Android.OS;
using Fragment = Android.Support.V4.App.Fragment;
using Android.Views;
using ZALDEFEN.Core;
using Android.Support.V4.View;
using Android.Webkit;
using Android.Widget;
using Android.Content.Res;
using Android.Support.V4.App;

using Android.Preferences;
using Java.Lang;
using Android.Content;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    public class BookletFragment : BaseFragment
    {

        ZALDEFEN.Models.Programms courseData;
        /// <summary>
        /// Keeps the exact delegate added to the static DataUpdated event, so OnDestroyView can
        /// remove that same instance; a new lambda would not match and would stay subscribed.
        /// </summary>
        Action dataUpdated;

        public BookletFragment()
        {
        }

        public BookletFragment(ZALDEFEN.Models.Programms courseData)
        {
            this.courseData = courseData;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var parent = LayoutInflater.From(CrossCurrentActivity.Current.Activity).Inflate(Resource.Layout.frg_marks, null);

            RelativeLayout LayoutSlides = parent.FindViewById<RelativeLayout>(Resource.Id.layoutslides);
            RelativeLayout LayoutMedia = parent.FindViewById<RelativeLayout>(Resource.Id.layoutmedia);
            RelativeLayout LayoutWorkbook = parent.FindViewById<RelativeLayout>(Resource.Id.layoutworkbook);
            RelativeLayout LayoutCertitficate = parent.FindViewById<RelativeLayout>(Resource.Id.layoutcertificate);

            // courseData is set only by the one-argument constructor; a fragment the system
            // recreates with the empty one reads the selected course back.
            if (courseData == null)
            {
                courseData = SQLClient.getInstance().GetCourse(Util.selectedCourseID);
            }
            // Each click handler reads its path from courseData at click time, not when it is
            // attached.
            if (!string.IsNullOrEmpty(courseData.BrochuresPth))
            {
                LayoutSlides.Click += (object sender, EventArgs e) =>
                {
                    OpenPdfActivity(courseData.BrochuresPth);
                };
            }
            else
            {
                // Gone rather than Invisible, so the remaining rows close up over the empty slot.
                LayoutSlides.Visibility = ViewStates.Gone;
            }


            if (!string.IsNullOrEmpty(courseData.JobaidsPath))
            {
                LayoutMedia.Click += (object sender, EventArgs e) =>
                {
                    OpenPdfActivity(courseData.JobaidsPath);
                };
            }
            else
            {
                LayoutMedia.Visibility = ViewStates.Gone;
            }

            if (!string.IsNullOrEmpty(courseData.WorkbookPath))
            {
                LayoutWorkbook.Click += (object sender, EventArgs e) =>
                {
                    OpenPdfActivity(courseData.WorkbookPath);
                };
            }
            else
            {
                LayoutWorkbook.Visibility = ViewStates.Gone;
            }


            // Held in a variable so the DataUpdated handler below can detach and reattach this
            // exact delegate instance.
            EventHandler openCertificate = (object sender, EventArgs e) =>
            {
                OpenPdfActivity(courseData.CertificatePath);
            };
            if (!string.IsNullOrEmpty(courseData.CertificatePath))
            {
                LayoutCertitficate.Click += openCertificate;
            }
            else
            {
                LayoutCertitficate.Visibility = ViewStates.Gone;
            }

            // Subscribes to a static event until the view is destroyed. Each event that finds a
            // certificate path makes sure the certificate row has its one click handler.
            FinalScoreActivity.DataUpdated += dataUpdated = delegate {
                // View changes are posted to the current activity's UI thread; if no activity is
                // current at that moment, the update is dropped.
                if (CrossCurrentActivity.Current.Activity != null)
                {
                    CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
                    {

                        // courseData is not reloaded here, so this test reads the same object the
                        // fragment has held since creation.
                        if (!string.IsNullOrEmpty(courseData.CertificatePath))
                        {
                            LayoutCertitficate.Click -= openCertificate;
                            LayoutCertitficate.Click += openCertificate;
                        }
                        else
                        {
                            LayoutCertitficate.Visibility = ViewStates.Gone;
                        }
                    });
                }
            };

            // Same language switch as the other course tabs: non-English layouts are mirrored with
            // RotationY 180 and set to RTL.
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

        public override void OnDestroyView()
        {
            // Unsubscribes before the base call; otherwise a later event would run against views
            // of a destroyed hierarchy and keep this fragment reachable through the static event.
            FinalScoreActivity.DataUpdated -= dataUpdated;
            base.OnDestroyView();
        }

        /// <summary>
        /// Sends the path in the "pdfUrl" extra, then calls CommanAndroidClass.OnPageBack on the
        /// host activity once the new activity has been started.
        /// </summary>
        private void OpenPdfActivity(string url)
        {
            Intent intent = new Intent(Activity, typeof(BookletPdfActivity));
            intent.PutExtra("pdfUrl", url);
            StartActivity(intent);
            CommanAndroidClass.OnPageBack(Activity);
        }

    }
}
