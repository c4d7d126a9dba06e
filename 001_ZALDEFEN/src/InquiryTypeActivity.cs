/*
 * Lets the user pick an inquiry type from the list the local SQL client returns. The activity and
 * its adapter share the same list instance, so a click position indexes both. Choosing a row
 * stores the name in the display language into Core.Util.selectedInquiryTag and closes the screen.
 * The back button is mirrored to match the language.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Java.Lang;
using ZALDEFEN.Models;
using Xamarin.Media;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)] 
    public class InquiryTypeActivity : BaseActivity
    {
        private List<Inquiry> inquiryLst;
     
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.InquireTypeList);
            inquiryLst = Core.SQLClient.getInstance().GetAllInquiry();
            var inquirylistview = FindViewById<ListView>(Resource.Id.lvInquiryList);
            var btnback = FindViewById<LinearLayout>(Resource.Id.MenuButton);
            // The back button is flipped around Y in the branch where checkLanguage is false, the
            // same branch that shows InquiryNameAR.
            if (!CommanAndroidClass.checkLanguage(this))
            {
                btnback.RotationY = 180;
            }
            else
            {
                btnback.RotationY = 0;
            }
            btnback.Click += delegate
            {
                OnBackPressed();

            };
            
            inquirylistview.Adapter = new InquriyTypeAdapter(this, inquiryLst);
            inquirylistview.ItemClick += OnInquiryListClick;
           
        }


        void OnInquiryListClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            // e.Position indexes inquiryLst directly; this works because the adapter was given
            // this same list and GetView draws the rows in list order.
            Inquiry item = inquiryLst[e.Position];
            if (!CommanAndroidClass.checkLanguage(this))
            {
                // The stored tag is the name the user saw on the row, so the language test here
                // must match the one in InquriyTypeAdapter.GetView.
                Core.Util.selectedInquiryTag = item.InquiryNameAR;
            }
            else
            {
                Core.Util.selectedInquiryTag = item.InquiryName;
            }
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            // Base back handling, then Finish, then the reverse transition, the same order
            // FaqDetailActivity uses.
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

    }

    public class InquriyTypeAdapter : BaseAdapter<Inquiry>
    {
        private List<Inquiry> inquiryLst;
        private Activity context;
        public InquriyTypeAdapter(Activity context, List<Inquiry> InquiryListItems)
        {
            this.context = context;
            inquiryLst = InquiryListItems;
        }

        #region implemented abstract members of BaseAdapter

        /// <summary>
        /// The row id is simply the position.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        #endregion

        #region implemented abstract members of BaseAdapter

        public override int Count
        {
            get { return inquiryLst.Count; }
        }

        public override Inquiry this[int position]
        {
            get { return inquiryLst[position]; }
        }


        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var item = inquiryLst[position];
            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.InquireTypeListItem, null);
            }
            // A recycled view already has its TextView, so only the text is replaced, with
            // InquiryNameAR or InquiryName depending on the language check.
            if (!CommanAndroidClass.checkLanguage(context))
                view.FindViewById<TextView>(Resource.Id.testitemTitle).Text = item.InquiryNameAR;
            else

                view.FindViewById<TextView>(Resource.Id.testitemTitle).Text = item.InquiryName;

            return view;
           
        }

        #endregion
    }
}
