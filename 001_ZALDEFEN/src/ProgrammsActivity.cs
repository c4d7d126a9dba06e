/*
 * Shows the program list from the local database, reloads it from the server on a swipe, and opens
 * a detail screen for a tapped program. SetAdapterdata rebuilds the list and the adapter together,
 * so ProgrammsListItems matches the rows whenever data is found. A null or empty list goes down a
 * logout path: the cached Login value is set to false, stored user info is deleted and a login
 * screen opens.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;

using Android.OS;

using Android.Widget;
using Android.Support.V4.Widget;

namespace ZALDEFEN
{

    [Activity(Theme = "@style/AppTheme.Base", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ProgrammsActivity : SideMenuClass
    {

        private ListView ListProgramms;
        /// <summary>
        /// The last list read from the database; click positions index into it.
        /// </summary>
        private List<Models.Programms> ProgrammsListItems;
        SwipeRefreshLayout refresher;
        /// <summary>
        /// Guards HandleRefresh so that a swipe does nothing while an earlier refresh is still
        /// marked as running.
        /// </summary>
        bool refreshInProgress = false;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.ProgrammsActivityLayout);
            LinearLayout side_menu = FindViewById<LinearLayout>(Resource.Id.side_menu);
            ImageView image_arrow_top = FindViewById<ImageView>(Resource.Id.image_arrow_top);
            ListProgramms = FindViewById<ListView>(Resource.Id.ListProgramms);



            if (CommanAndroidClass.checkLanguage(null))
            {
                SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Left;
                // With touch mode None the menu can't be swiped open over the content, so the
                // side_menu button is the way to open it.
                SlidingMenu.TouchModeAbove = SlidingMenuSharp.TouchMode.None;
                image_arrow_top.RotationY = 0;
            }
            else
            {
                SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Right;
                SlidingMenu.TouchModeAbove = SlidingMenuSharp.TouchMode.None;
                image_arrow_top.RotationY = 180;

            }

            side_menu.Click += (c, e) =>
            {
                SlidingMenu.Toggle(false);
            };

            refresher = FindViewById<SwipeRefreshLayout>(Resource.Id.refresherprojects);
            refresher.SetColorScheme(new int[] { Android.Resource.Color.HoloBlueBright,
                                                 Android.Resource.Color.HoloBlueDark,
                                                 Android.Resource.Color.HoloGreenDark,
                                                 Android.Resource.Color.HoloRedDark });
            refresher.Refresh += HandleRefresh;


            ListProgramms.ItemClick += OnProgramListClick;

            SetAdapterdata();

        }

        private void OnProgramListClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var programm = ProgrammsListItems[e.Position];
            // The title passed on follows the UI language. The position is passed as well, so the
            // next screen depends on the same list order.
            string Pgname = CommanAndroidClass.checkLanguage(this) ? programm.ProgramName_En : programm.ProgramName;
            Intent intent = new Intent(this, typeof(PeresonalDevlopActivity));
            intent.PutExtra("ProgrammTitle", Pgname);
            intent.PutExtra("Position", e.Position);
            this.StartActivity(intent);
            CommanAndroidClass.OnPageBack(this);
        }

        async void HandleRefresh(object sender, EventArgs e)
        {
            if (!refreshInProgress)
            {
                refreshInProgress = true;
                refresher.Refreshing = true;

                // The list is only re-read from the database once loadData has finished.
                await Core.APIClient.getInstance().loadData();

                SetAdapterdata();


                // The spinner and the guard are cleared only 5000 ms after the reload, so further
                // swipes in those five seconds are ignored.
                new Handler().PostDelayed(new Action(() =>
                {
                    refreshInProgress = false;
                    RunOnUiThread(() =>
                    {
                        if (refresher != null)
                            refresher.Refreshing = false;
                    });

                }), 5000);
            }
        }

        private void SetAdapterdata()
        {
            // Reads the list again from the local database each time, both at start and after a
            // refresh.
            ProgrammsListItems = Core.SQLClient.getInstance().GetProgramms();

            // When data is found the adapter is replaced with one built on the new list. Otherwise
            // the previous adapter, if any, stays in place while the login screen opens.
            if (ProgrammsListItems != null && ProgrammsListItems.Count>0)
            {
                ListProgramms.Adapter = new ProgrammsListAdapter(this,ProgrammsListItems);
            }
            else
            {
                Toast.MakeText(this, "No Data Available- Please Try Again", ToastLength.Short).Show();
                Core.Util.PutCachedItemValue("Login", false);
                Core.SQLClient.getInstance().DeleteUserInfo();
                Intent login;
                // Orientationflag picks which of the two login screens is opened.
                if (!CommanAndroidClass.Orientationflag())
                {
                     login = new Intent(this, typeof(TabLogInActivity));
                }
                else
                {
                     login = new Intent(this, typeof(LogInActivity));
                }
                // SetFlags replaces the flags, so NewTask is added to ClearTop with AddFlags.
                login.SetFlags(ActivityFlags.ClearTop);
                login.AddFlags(ActivityFlags.NewTask);
                StartActivity(login);
                OverridePendingTransition(Resource.Animation.go_up, Resource.Animation.go_down);

            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (SlidingMenu.IsMenuShowing)
            {
                SlidingMenu.Toggle(false);

            }
        }




    }
}
