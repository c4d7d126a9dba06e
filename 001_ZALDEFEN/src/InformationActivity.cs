/*
 * Lists the information topics from a string array and opens the screen for a tapped topic.
 * OnCreate fills InfoListItems and builds the adapter from that same list, so a click position
 * indexes straight into it. The click handler matches the item's title against four localized
 * strings to pick the target screen. The side menu is set up as on the other menu screens, closed
 * again in OnResume, and back is swallowed.
 */
using System;

using Android.App;
using Android.Content;

using Android.OS;

using Android.Widget;
using System.Collections.Generic;

namespace ZALDEFEN
{

    [Activity(Theme = "@style/AppTheme.Base", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class InformationActivity : SideMenuClass
    {
        /// <summary>
        /// Shared between OnCreate, which fills it, and the click handler, which reads titles by
        /// position.
        /// </summary>
        List<DemocoursesListItemclass> InfoListItems = new List<DemocoursesListItemclass>();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.InformationLayout);
            LinearLayout side_menu = FindViewById<LinearLayout>(Resource.Id.side_menu);
            ImageView image_arrow_top = FindViewById<ImageView>(Resource.Id.image_arrow_top);
            ListView ListInformation = FindViewById<ListView>(Resource.Id.ListInformation);
            if (CommanAndroidClass.checkLanguage(null))
            {
                image_arrow_top.RotationY = 0;
                SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Left;

            }
            else
            {
                image_arrow_top.RotationY = 180;
                SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Right;
            }



            side_menu.Click += (c, e) =>
            {
                SlidingMenu.Toggle(false);
            };

            string[] infoArray =this.Resources.GetStringArray(Resource.Array.InformationValues);
            if (infoArray != null)
            {

                for (int i = 0; i < infoArray.Length; i++)
                {
                    // Every row gets the same arrow image; only the title differs.
                    InfoListItems.Add(new DemocoursesListItemclass { Info_Title = infoArray[i], Info_img = Resource.Drawable.factArrow });
                }
                var adapter = new InformationAdapter(this, InfoListItems);
                ListInformation.Adapter = adapter;
            }

            ListInformation.ItemClick += OnInformationListclick;

            
        }

        private void OnInformationListclick(object sender, AdapterView.ItemClickEventArgs e)
        {
            string title = InfoListItems[e.Position].Info_Title;
            string aboutus = this.Resources.GetString(Resource.String.str_aboutus);
            string missionvision = this.Resources.GetString(Resource.String.str_missionvision);
            string values = this.Resources.GetString(Resource.String.str_values);
            string goals = this.Resources.GetString(Resource.String.str_goals);
            // Matching is by displayed text, so the array entries must equal these resource
            // strings exactly. A title that matches none of them does nothing.
            if (title == aboutus)
            {
                this.StartActivity(typeof(AboutUsDetailActivity));
                CommanAndroidClass.OnPageBack(this);
            }
            else if (title == missionvision)
            {
                this.StartActivity(typeof(VisionMissionActivity));
                CommanAndroidClass.OnPageBack(this);
            }
            else if (title == values)
            {

                this.StartActivity(typeof(ValuesActivity));
                CommanAndroidClass.OnPageBack(this);
            }
            else if (title == goals)
            {
                this.StartActivity(typeof(GoalsActivtiy));
                CommanAndroidClass.OnPageBack(this);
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

        /// <summary>
        /// Empty override: the back key does not close this screen.
        /// </summary>
        public override void OnBackPressed()
        {
        }

    }
}
