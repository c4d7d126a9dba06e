/*
 * Shows a list of demo course entries, each with a title, a subtitle and an image loaded by
 * Picasso. Rows are reused from convertView. The text alignment of each row follows the language
 * check.
 */
using System;
using System.Collections.Generic;
using ZALDEFEN.Models;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.App;
using Squareup.Picasso;
using ZALDEFEN.Core;


namespace ZALDEFEN
{
    public class LoIntroAdapter : BaseAdapter<DemocoursesListItemclass>
    {
        private List<DemocoursesListItemclass> ListLoIntroItems;
        private Activity context;
        public readonly Context c;

        public LoIntroAdapter(Activity context, List<DemocoursesListItemclass> ListLoIntroItems)
        {
            this.context = context;
            this.ListLoIntroItems = ListLoIntroItems;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override DemocoursesListItemclass this[int position]
        {
            get { return ListLoIntroItems[position]; }
        }

        /// <summary>
        /// This returns the base class result, so code that needs a DemocoursesListItemclass uses
        /// the indexer instead.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return base.GetItem(position);
        }

        public override int Count
        {
            get { return ListLoIntroItems.Count; }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            DemocoursesListItemclass infolistitem = ListLoIntroItems[position];
            if (convertView == null)
            {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.CoursesInfoListItem, null);
            }
            convertView.FindViewById<TextView>(Resource.Id.CourseTitle).Text = infolistitem.Title;
            convertView.FindViewById<TextView>(Resource.Id.CourseSubTitle).Text = infolistitem.SubTitle;
            var headImg = convertView.FindViewById<ImageView>(Resource.Id.CourseImg);

            // Spaces in the image URL are encoded as %20 before loading. For example, "a b.png"
            // becomes "a%20b.png".
            var path = infolistitem.imgurlstr.Replace(" ", "%20");
            // Picasso loads the image in the background, scales it to 100×100 px, and shows the
            // placeholder drawable until it arrives.
            Picasso.With(convertView.Context).Load(path).Resize(100, 100).Placeholder(Resource.Drawable.placeholdericon).Into(headImg);
           
            CommanAndroidClass.LanguagePref(context, convertView);

            // When checkLanguage is false, both texts are right-aligned; otherwise they are
            // left-aligned. Both are set every time because a recycled row may carry the other
            // alignment.
            if (!CommanAndroidClass.checkLanguage(null))
            {
                convertView.FindViewById<TextView>(Resource.Id.CourseTitle).Gravity = GravityFlags.Right;
                convertView.FindViewById<TextView>(Resource.Id.CourseSubTitle).Gravity = GravityFlags.Right;
            }
            else
            {
                convertView.FindViewById<TextView>(Resource.Id.CourseTitle).Gravity = GravityFlags.Left;
                convertView.FindViewById<TextView>(Resource.Id.CourseSubTitle).Gravity = GravityFlags.Left;
            }

            return convertView;
        }
    }
}
