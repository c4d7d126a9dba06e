/*
 * Lists the sub-courses of one programme. The programme is picked by the "Position" intent extra,
 * an index into the programme list from SQLite, and the title comes from "ProgrammTitle". Tapping
 * a sub-course stores it in shared static state and opens the tabbed or single course-detail
 * screen depending on Orientationflag. Pull-to-refresh reloads data through the API client and
 * rebuilds the list.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;
using Android.Content;
using ZALDEFEN.Core;

namespace ZALDEFEN
{
    [Activity(Theme = "@style/AppTheme.Base", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]
    public class PeresonalDevlopActivity : BaseActivity
    {
        private ListView ListPersonaldevlop;
        /// <summary>
        /// The same list the adapter is built from, so a clicked position indexes it directly.
        /// </summary>
        private List<ZALDEFEN.Models.Programms> subCourses;
        private List<ZALDEFEN.Models.Programms> programmsData;
       
        private Android.Support.V4.Widget.SwipeRefreshLayout refresher;
        private bool refreshInProgress = false;
        /// <summary>
        /// Index into programmsData; 0 when the intent carries no "Position" extra.
        /// </summary>
        int _position;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.perdev);

            var back = FindViewById<LinearLayout>(Resource.Id.perdevback);
            var title = FindViewById<TextView>(Resource.Id.perdevtitle);
            var backimg = FindViewById<ImageView>(Resource.Id.perdevbackimg);
            ListPersonaldevlop = FindViewById<ListView>(Resource.Id.prgresslist);
            // Null when the intent lacks "ProgrammTitle", leaving the title empty.
            title.Text = Intent.GetStringExtra("ProgrammTitle");

            _position =  Intent.GetIntExtra("Position",0);
            
            if (CommanAndroidClass.checkLanguage(null))
            {
                backimg.RotationY = 0;
            }
            else
            {
                backimg.RotationY = 180;
            }
            back.Click += delegate
            {
                OnBackPressed();
            };
            SetAdapterdata();
            refresher = FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.swipe_refreshLayout);
            refresher.SetColorScheme(new int[] { Resource.Color.color1, Resource.Color.color2, Resource.Color.color3, Resource.Color.color4 });

            refresher.Refresh += HandleRefresh;

            ListPersonaldevlop.ItemClick += OnPersonalDpListClick;

        }


        void OnPersonalDpListClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Blocks repeated taps while the next screen opens; OnPause restores it.
            ListPersonaldevlop.Clickable = false;
            if (subCourses != null && subCourses.Count > 0)
            {
                // The chosen course is passed through the shared Util.selectedCourseID and
                // CommanAndroidClass.CourseProgramData, not through the intent. The detail tabs read
                // it from there.
                Util.selectedCourseID = subCourses[e.Position].courseid;
                CommanAndroidClass.CourseProgramData = subCourses[e.Position];

                Intent intent;
                // Orientationflag false opens the tabbed CourseDetailTabActivity, true the
                // CourseDetailsActivity.
                if (!CommanAndroidClass.Orientationflag())
                {
                    intent = new Intent(this, typeof(CourseDetailTabActivity));
                }
                else
                {
                    intent = new Intent(this, typeof(CourseDetailsActivity));
                }
                StartActivity(intent);

                CommanAndroidClass.OnPageBack(this);
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Finish follows the base call; then OnReversePage runs for this activity.
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Re-enables taps once this screen leaves the foreground, so the list works again on
            // return.
            ListPersonaldevlop.Clickable = true;
        }

        async void HandleRefresh(object sender, EventArgs e)
        {
            // Pulls made while a refresh is flagged are ignored; the flag is cleared only 5000 ms
            // after the list has been rebuilt.
            if (!refreshInProgress)
            {
                refreshInProgress = true;
                refresher.Refreshing = true;
                await APIClient.getInstance().loadData();
                // Rereads SQLite after the API load completes and replaces the adapter if
                // sub-courses are found.
                SetAdapterdata();
                // Keeps the spinner and the guard on for another 5 seconds. For example, a load
                // taking 2 s shows the spinner for about 7 s.
                new Handler().PostDelayed(() =>
                {
                    refreshInProgress = false;
                    this.RunOnUiThread(() =>
                    {
                        if (refresher != null)
                        {
                            refresher.Refreshing = false;
                        }
                    });
                }, 5000);
            }
        }

        /// <summary>
        /// _position must be below the programme count. With no programmes nothing changes and no
        /// message appears. With programmes but no sub-courses, a toast is shown and the previous
        /// adapter, if any, stays.
        /// </summary>
        void SetAdapterdata()
        {
            programmsData = SQLClient.getInstance().GetProgramms();
            if (programmsData != null&& programmsData.Count >0)
            {
                subCourses = SQLClient.getInstance().GetSubCourses(programmsData[_position].ProgramRef);
                if (subCourses != null && subCourses.Count > 0)
                {
                    ListPersonaldevlop.Adapter = new PersonalDevlopAdapter(this, subCourses);
                   
                }
                else
                {
                    Toast.MakeText(this, "No Data Available", ToastLength.Short).Show();
                }
            }
        }
    }
}
