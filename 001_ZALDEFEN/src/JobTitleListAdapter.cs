/*
 * Adapts a list of JobTitle records for a ListView. Each row shows the record's Name or its
 * NameAr, depending on CommanAndroidClass.checkLanguage for the owning activity.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using ImageViews.Photo;
using System.Diagnostics;

namespace ZALDEFEN
{
    public class JobTitleListAdapter:BaseAdapter<JobTitle>
    {
         List<JobTitle> JobTitleList;
         Activity context;

        public JobTitleListAdapter(Activity context, List<JobTitle> JobTitleList)
        {
            this.context = context;
            this.JobTitleList = JobTitleList;
        }

        /// <summary>
        /// Row ids are just list positions, not JobId.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override JobTitle this[int index]
        {
            get { return JobTitleList[index]; }
        }

        public override int Count
        {
            get { return JobTitleList.Count; }
        }

        /// <summary>
        /// When a recycled convertView is supplied it is reused as is. The title therefore has to
        /// be set on every call, not only when a row is first inflated.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = JobTitleList[position];

            var view = convertView;

            if (view == null)
            {
                view = context.LayoutInflater.Inflate(ZALDEFEN.Resource.Layout.jobtitleadapter_view, null);
            }

            if (!CommanAndroidClass.checkLanguage(context))
            {
                view.FindViewById<TextView>(ZALDEFEN.Resource.Id.title).Text = item.NameAr;
            }

            else
            {
                view.FindViewById<TextView>(ZALDEFEN.Resource.Id.title).Text = item.Name;
            }

            return view;
        }
    }
}
