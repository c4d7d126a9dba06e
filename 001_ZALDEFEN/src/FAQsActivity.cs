/*
 * Shows the FAQ list in a pinned-section list with a side menu, and opens a detail screen for a
 * tapped question. OnCreate sets up the adapter and the click handler. It picks the menu side and
 * the arrow direction from the language check, and lets the header button toggle the menu.
 * OnResume closes a menu left open, and the empty back override keeps this screen from closing on
 * back.
 */
using Android.App;
using Android.Content;

using Android.OS;

using Android.Widget;

namespace ZALDEFEN
{
    [Activity(Theme = "@style/AppTheme.Base", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]


    public class FAQsActivity : SideMenuClass
    {

        /// <summary>
        /// Kept as a field so the click handler can map a list position back to its item.
        /// </summary>
        FaqListAdapter FAQListadapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.FilterListFragment);
            LinearLayout side_menu = FindViewById<LinearLayout>(Resource.Id.side_menu);
            ImageView image_arrow_top = FindViewById<ImageView>(Resource.Id.image_arrow_top);

            PinnedSectionListView Listofferfaqs = FindViewById<PinnedSectionListView>(Resource.Id.Listofferfaqs);

            FAQListadapter = new FaqListAdapter(this, Android.Resource.Layout.SimpleListItem1, Android.Resource.Id.Text1);
            Listofferfaqs.Adapter = FAQListadapter;
            Listofferfaqs.ItemClick += OnFaqListItemClick;

            // The language check picks the side the menu slides from and mirrors the top arrow: a
            // RotationY of 180 flips it horizontally for the right-side menu.
            if (CommanAndroidClass.checkLanguage(this))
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

        }

        protected override void OnResume()
        {
            base.OnResume();
            // A menu left open when leaving the screen is closed on return.
            if (SlidingMenu.IsMenuShowing)
            {
                SlidingMenu.Toggle(false);

            }
        }

        /// <summary>
        /// Back is swallowed here: the override doesn't call base, so the back key leaves this
        /// screen open.
        /// </summary>
        public override void OnBackPressed()
        {
        }



        protected void OnFaqListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            FaqListItem item = FAQListadapter.GetItem(e.Position);
            // Section headers open nothing. Only question rows with both a question and an answer
            // start the detail screen, which gets both texts as extras.
            if (item.type != FaqListItem.SECTION)
            {
                if (item.text != "" && item.Anstext != "")
                {
                    Intent intent = new Intent(this, typeof(FaqDetailActivity));
                    intent.PutExtra("FaqQue", item.text);
                    intent.PutExtra("FaqAns", item.Anstext);

                    this.StartActivity(intent);
                    CommanAndroidClass.OnPageBack(this);
                }

            }

        }

    }
}
