/*
 * Builds the home screen's list rows and slider pages from program data loaded through
 * Core.SQLClient. InformationAdapter and ProgrammsListAdapter turn model lists into rows,
 * mirroring arrows and images when checkLanguage reports false. homescreenFragmentAdapter2 makes
 * one HomeFragment2 per program. Each fragment shows that program's thumbnail and localized name,
 * and opens PeresonalDevlopActivity on a tap. The adapter and each fragment run their own
 * GetProgramms query, and a fragment's position indexes its own list, so both queries must return
 * the programs in the same order. Two plain activities, About Us and Vision and Mission, share a
 * back pattern: OnBackPressed, then Finish, then the reverse page transition.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
namespace ZALDEFEN {
    /// <summary>
    /// Demo section courses list model
    /// </summary>
    public class DemocoursesListItemclass
    {
        public String Title{get;set;}
        public String SubTitle { get; set; }
        public String Detailtxt { get; set; }
        public String Info_Title { get; set; }
        /// <summary>
        /// A drawable resource id passed straight to SetImageResource. GetView reads only
        /// Info_Title and Info_img.
        /// </summary>
        public int  Info_img { get; set; }
        public String imgurlstr { get; set; }
    }
    /// <summary>
    /// Adapter for the demo section list
    /// </summary>
    public class InformationAdapter : BaseAdapter<DemocoursesListItemclass>
    {
        private List<DemocoursesListItemclass> ListInfoItems;
        private Activity context;
        public readonly Context c;
        public InformationAdapter(Activity context, List<DemocoursesListItemclass> ListInfoItems)
        {
            this.context = context;
            this.ListInfoItems = ListInfoItems;
        }
        /// <summary>
        /// The id is the position itself, so it names a slot in the list, not a particular item.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
    
        public override DemocoursesListItemclass this[int position]
        {
            get { return ListInfoItems[position]; }
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return base.GetItem(position);
        }
        public override int Count
        {
            get
            {
                return ListInfoItems.Count;
            }
        }
       
        
     
        /// <summary>
        /// Rows come back recycled in convertView, so every field is set on each bind and no value
        /// is left from the previous item.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = ListInfoItems[position];
            // A row view is inflated once; text, image and mirroring are set on every bind.
            if (convertView == null)
            {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.Demopostlayout, null);
            }
            convertView.FindViewById<TextView>(Resource.Id.demopostTextview).Text = item.Info_Title;

            ImageView slidingimg = convertView.FindViewById<ImageView>(Resource.Id.ImageDemopost);
            slidingimg.SetImageResource(item.Info_img);
            CommanAndroidClass.LanguagePref(context, convertView);
            // The no-argument checkLanguage overload decides here. A RotationY of 180 mirrors the
            // image when it returns false.
            slidingimg.RotationY = CommanAndroidClass.checkLanguage() ? 0 : 180;
            return convertView;
        }
    }
    /// <summary>
    /// adapter for the programs list
    /// </summary>
    public class ProgrammsListAdapter : BaseAdapter<ZALDEFEN.Models.Programms>
    {
        private List<ZALDEFEN.Models.Programms> ProgrammsListItems;
        private Activity context;
        /// <summary>
        /// Scratch total for one bind. GetView resets it to zero at the start, so nothing carries
        /// over between rows.
        /// </summary>
        private int totalprogress;
        public ProgrammsListAdapter(Activity context,List<ZALDEFEN.Models.Programms> ProgrammsListItems)
        {
            this.context = context;
            this.ProgrammsListItems = ProgrammsListItems;
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
               return ProgrammsListItems.Count;
            }
        }

        public override ZALDEFEN.Models.Programms this[int position]
        {
            get { return ProgrammsListItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = ProgrammsListItems[position];
            // Sub-courses are queried again on every bind of every row, not cached.
            var subCourses = Core.SQLClient.getInstance().GetSubCourses(item.ProgramRef);
            totalprogress = 0;
            var view = convertView; 
            if (view == null){
            view = context.LayoutInflater.Inflate(Resource.Layout.PerDevlop_prog_listitem, null);
            }
        
            // This header always shows the Personal Development string; the program's own name
            // goes into ods_listitem_title2.
            view.FindViewById<TextView>(Resource.Id.ods_listitem_title).Text = context.Resources.GetString(Resource.String.Personal_Development);
            ImageView programImg = view.FindViewById<ImageView>(Resource.Id.ods_listitem_img);
            ImageView imgarrow = view.FindViewById<ImageView>(Resource.Id.ods_listitem_arrow);
            CommanAndroidClass.SetRemoteImage(programImg, item.ThumbnailPath, Resource.Drawable.emptysliderimg3);
            programImg.DrawingCacheEnabled = true;
            view.FindViewById<TextView>(Resource.Id.ods_courseCount).Text = subCourses.Count.ToString();
            TextView programTitleText = view.FindViewById<TextView>(Resource.Id.ods_listitem_title2);
            // When checkLanguage(context) is false, ProgramName is tried first and ProgramName_En
            // is the fallback; when true, the order is reversed. If both names are empty the title
            // view is hidden.
            if (!CommanAndroidClass.checkLanguage(context))
            {
                if (!string.IsNullOrEmpty(item.ProgramName))
                {
                    programTitleText.Text = item.ProgramName;
                }
                else if (!string.IsNullOrEmpty(item.ProgramName_En))
                {
                    programTitleText.Text = item.ProgramName_En;
                }
                else
                {
                    programTitleText.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(item.ProgramName_En))
                {
                    programTitleText.Text = item.ProgramName_En;
                }
                else if (!string.IsNullOrEmpty(item.ProgramName))
                {
                    programTitleText.Text = item.ProgramName;
                }
                else
                {
                    programTitleText.Visibility = ViewStates.Gone;
                }
            }
            // The running average divides by the count of all sub-courses, including ones with
            // empty progress. Example: for progress "40", "" and "80" (count 3), the loop shows
            // 40/3=13%, then 13% again, then 120/3=40%. The last pass sets the final value. With
            // no sub-courses, the percentage text and bar are not touched.
            if (subCourses != null && subCourses.Count > 0)
            {
                int progressoverallvalue = 0;
                for (var i = 0; i < subCourses.Count;i++ )
                {
                    // Only the empty string is skipped; any other value goes through
                    // Convert.ToInt32.
                    if (subCourses[i].Progress != "")
                    {
                    int progressvalue = Convert.ToInt32(subCourses[i].Progress);
                    totalprogress = totalprogress + progressvalue;
                    progressoverallvalue = totalprogress / subCourses.Count;
                    view.FindViewById<TextView>(Resource.Id.ods_listitem_Progress).Text = progressoverallvalue.ToString() + "%";
                    view.FindViewById<ProgressBar>(Resource.Id.ods_listitem_progressbarID).Progress = progressoverallvalue;
                        
                    }
                    else
                    {
                    view.FindViewById<TextView>(Resource.Id.ods_listitem_Progress).Text = progressoverallvalue.ToString() + "%";
                    view.FindViewById<ProgressBar>(Resource.Id.ods_listitem_progressbarID).Progress = progressoverallvalue;
                    }

                }
                
                    
            }
            CommanAndroidClass.LanguagePref(context, view);
            // Mirrors the arrow for right-to-left display when checkLanguage() is false.
            imgarrow.RotationY = CommanAndroidClass.checkLanguage() ? 0 : 180;
            return view;
        }
    }

    /// <summary>
    /// Homescreen fragments
    /// </summary>
    public class HomeFragment2 : BaseFragment, UrlImageViewHelper.IUrlImageViewCallback
    {
        /// <summary>
        /// Indexes programmsData. It is restored from Arguments in OnCreateView, so it also holds
        /// after the system re-creates the fragment.
        /// </summary>
        public int Positionoflayout;
        ImageView imgslider;
        private Android.App.Activity context;
        private bool imgcache = false;
    
       /// <summary>
       /// Loaded once per instance as the fragment is constructed. Every slider page therefore runs
       /// its own query.
       /// </summary>
       private List<ZALDEFEN.Models.Programms> programmsData = Core.SQLClient.getInstance().GetProgramms();
        public HomeFragment2() { }
        public HomeFragment2(int layoutposition, Android.App.Activity context) : this(layoutposition)
        {
            this.context = context;
        }
        /// <summary>
        /// The position also goes into the arguments, which the system keeps when it re-creates
        /// the fragment with the empty constructor; the context is then its activity.
        /// </summary>
        public HomeFragment2(int layoutposition)
        {
            Positionoflayout = layoutposition;
            Arguments = new Bundle();
            Arguments.PutInt("Positionoflayout", layoutposition);
        }
        public override View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            if (context == null)
                context = Activity;
            // Bundle.GetInt returns 0 for a missing key, so a fragment built without arguments
            // shows the first program.
            if (Arguments != null)
                Positionoflayout = Arguments.GetInt("Positionoflayout");
            View view = inflater.Inflate(Resource.Layout.homescreenfragment_layout, null);
            CommanAndroidClass.LanguagePref(context,view);
            // The direction is right-to-left for any selectedlanguage other than the English enum
            // name.
            view.LayoutDirection = CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString() ? Android.Views.LayoutDirection.Ltr : Android.Views.LayoutDirection.Rtl;
            imgslider = view.FindViewById<ImageView>(Resource.Id.imgfragment_slider);
            TextView tvSlider = view.FindViewById<TextView>(Resource.Id.tvfragment_slider);
            LinearLayout linLayout = view.FindViewById<LinearLayout>(Resource.Id.linear_SliderText);
            linLayout.SetBackgroundColor(Resources.GetColor(Resource.Color.TransparentBlackwithalpha));
            // Drawable alpha runs from 0 to 255, so 150 leaves the caption strip about 59% opaque
            // over the image.
            linLayout.Background.SetAlpha(150);
           

            // Both branches center the caption. They differ only in which name is shown and in the
            // 180-degree mirroring of image and text.
            if (CommanAndroidClass.checkLanguage(context))
            {
                tvSlider.Text = programmsData[Positionoflayout].ProgramName_En;
                imgslider.RotationY = tvSlider.RotationY = 0;
                linLayout.SetGravity(GravityFlags.Center);
            }
            else
            {
                tvSlider.Text = programmsData[Positionoflayout].ProgramName;
                imgslider.RotationY = tvSlider.RotationY = 180;
                linLayout.SetGravity(GravityFlags.Center);
                
            }
            CommanAndroidClass.SetRemoteImage(imgslider, programmsData[Positionoflayout].ThumbnailPath, 0);

            // The position is boxed into Tag so the click handler can read it back with an
            // unboxing cast.
            imgslider.Tag = Positionoflayout;
            imgslider.Click += (sender, e) =>
            {
                View v = (View)sender as ImageView;
                int pos = (int)v.Tag;
                if (v != null)
                {
                   
                    Intent intentTutorial = new Intent(context, typeof(PeresonalDevlopActivity));
                    // The slider stays disabled until OnPause, so a second tap before this
                    // fragment pauses cannot start another activity.
                    imgslider.Enabled = false;
                    if (CommanAndroidClass.checkLanguage(context))
                    {
                        intentTutorial.PutExtra("ProgrammTitle", programmsData[pos].ProgramName_En);
                    }
                    else
                    {
                        intentTutorial.PutExtra("ProgrammTitle", programmsData[pos].ProgramName);
                    }
                    // "ProgrammTitle" and "Position" are the extra keys that
                    // PeresonalDevlopActivity is given.
                    intentTutorial.PutExtra("Position", pos);
                    this.StartActivity(intentTutorial);
                    CommanAndroidClass.OnPageBack(context);
                }


            };
            
            return view;
        }
        public override void OnPause()
        {
            base.OnPause();
            // Re-enables the tap that the click handler turned off.
            imgslider.Enabled = true;
        }
        /// <summary>
        /// UrlImageViewHelper callback: it clears any running animation on the loaded view and
        /// records whether the image came from cache.
        /// </summary>
        public void OnLoaded(ImageView imageView, Android.Graphics.Drawables.Drawable loadedDrawable, string url, bool loadedFromCache)
        {
            imageView.Animation = null;
            imgcache = loadedFromCache;
        }
    }
    public class homescreenFragmentAdapter2 : FragmentPagerAdapter
    {
        private List<ZALDEFEN.Models.Programms> programmsData = Core.SQLClient.getInstance().GetProgramms();
            int datacount;
            Android.App.Activity context;
        public homescreenFragmentAdapter2(Android.Support.V4.App.FragmentManager fmm, Android.App.Activity context)
            : base(fmm)
        {
            // The count is fixed when the adapter is built; programs added to the database later
            // are not counted.
            datacount =  programmsData.Count;
            this.context = context;
        }
    
        public override int Count
        {
            get { return datacount; }
        }
        /// <summary>
        /// FragmentPagerAdapter asks for a position only when it holds no fragment for it yet, so a
        /// new HomeFragment2 is made per missing page.
        /// </summary>
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            return new HomeFragment2(position, context);
        }
    }


    /**
     * Short introduction
     */
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AboutUsDetailActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Android requires window features to be requested before SetContentView adds content.
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.About_us_detailpage);
            LinearLayout backButton = FindViewById<LinearLayout>(Resource.Id.aus_detailannou_clickable); ;
            ImageView backImage = FindViewById<ImageView>(Resource.Id.aus_detailannou_clickable_img);
            TextView titleText = FindViewById<TextView>(Resource.Id.aus_detailannou_clickable_txt);
            // The back arrow faces the other way when checkLanguage reports false.
            backImage.RotationY = CommanAndroidClass.checkLanguage(this) ? 0 : 180;
            titleText.Text = this.Resources.GetString(Resource.String.About_Us);
            backButton.Click += delegate
            {
                OnBackPressed();
            };
        }

        /// <summary>
        /// Shared back path for the system key and the header button. It finishes the activity,
        /// then plays the reverse transition.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }
    }

    /**
   * Vision and Mission activity
   */
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class VisionMissionActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.Visionmission);

            LinearLayout backButton = FindViewById<LinearLayout>(Resource.Id.Vismiss_detailannou_clickable); ;
            ImageView backImage = FindViewById<ImageView>(Resource.Id.Vismiss_detailannou_clickable_img);
            TextView contentText=FindViewById<TextView>(Resource.Id.Visionmissiontxtview);
            // Builds the text as heading, quote, blank line, heading, quote from the string
            // resources.
            contentText.Text=this.Resources.GetString(Resource.String.Our_Vision)+"\n"+this.Resources.GetString(Resource.String.Vision_quote)+"\n\n"+this.Resources.GetString(Resource.String.Our_Mission)+"\n"+this.Resources.GetString(Resource.String.Mission_quote);
            if (CommanAndroidClass.checkLanguage(this))
            {
                backImage.RotationY = 0;
            }
            else
            {
                backImage.RotationY = 180;
            }
            backButton.Click += delegate
            {
                OnBackPressed();
            };
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }
    }
}
