/*
 * Lists all job titles from the local database and returns the user's choice through static fields
 * in Util. The same JobTitleList backs both the adapter and the click handler, so a tapped row's
 * position indexes its record directly. Choosing a row stores the record's id and localized name,
 * then closes the screen.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Core;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class JobTitleActivity : BaseActivity
    {
        List<JobTitle> JobTitleList;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(ZALDEFEN.Resource.Layout.activity_jobtitle);

           ListView listView = FindViewById<ListView>(ZALDEFEN.Resource.Id.jobtitlelistview);
           LinearLayout LayoutBack = FindViewById<LinearLayout>(ZALDEFEN.Resource.Id.linearLayoutFullAnimationBack);
           ImageView ImgBack = FindViewById<ImageView>(ZALDEFEN.Resource.Id.imgFullAnimationBack);
            
            JobTitleList =  SQLClient.getInstance().GetAllJobTitles();

            LayoutBack.Click += (object sender, EventArgs e) =>
                {
                    OnBackPressed();
                };

            // A Rotation of 180 turns the back arrow upside down within its plane, which reverses
            // its direction when checkLanguage returns false.
            if (!CommanAndroidClass.checkLanguage(this))
            {
              ImgBack.Rotation = 180;
            }

            else
            {
                ImgBack.Rotation = 0;
            }

            listView.Adapter = new JobTitleListAdapter(this,JobTitleList);
            listView.ItemClick += OnJobistClick;
        }

        /// <summary>
        /// The stored name uses the same language test as the adapter: NameAr when checkLanguage is
        /// false, Name otherwise. The caller therefore receives the same text the user saw.
        /// </summary>
        void OnJobistClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = JobTitleList[e.Position];

            Util.selectedJobTitleId = item.JobId;

            if (!CommanAndroidClass.checkLanguage(this))
            {
                Util.selectedJobTitle = item.NameAr;
            }

            else
            {
                Util.selectedJobTitle = item.Name;
            }

            OnBackPressed();
        }
        /// <summary>
        /// The back layout, the hardware back key and a list selection all end here.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }
    }
}
