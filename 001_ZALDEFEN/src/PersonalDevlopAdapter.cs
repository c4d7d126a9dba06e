/*
 * List adapter that shows each Programms entry as a row with its title, validity range, progress
 * bar and percentage, and a remote thumbnail. Rows reuse a PersonalDevlopViewHolder stored in
 * view.Tag. The PDF, result and notes icons get their click handlers once per inflated view and
 * read the row index from the icon's own Tag, which GetView refreshes on every call. A tap runs
 * Coursedata, which stores the program and course ID in shared static state and builds the intent.
 * The handler then adds a Tab extra naming the section to open.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Plugin.CurrentActivity;
using Android.Graphics.Drawables;
using Android.Content.PM;
using UrlImageViewHelper;

namespace ZALDEFEN
{
    public class PersonalDevlopAdapter : BaseAdapter<Programms>, UrlImageViewHelper.IUrlImageViewCallback
    {

        Activity context;
        List<Programms> PersonaldpListItems;
        /// <summary>
        /// Built by Coursedata just before each icon handler adds its Tab extra and starts it.
        /// </summary>
        Intent intent;
        bool listImgFlag;

        public PersonalDevlopAdapter(Activity context, List<Programms> PersonaldpListItems) : base()
        {
            this.context = context;
            this.PersonaldpListItems = PersonaldpListItems;
        }

        public override long GetItemId(int position)
        {
            // The list position doubles as the row id.
            return position;
        }

        public override Programms this[int position]
        {
            get
            {
                return PersonaldpListItems[position];
            }
        }

        public override int Count
        {
            get
            {
                return PersonaldpListItems.Count;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Programms programms = PersonaldpListItems[position];
            var view = convertView;
            try
            {

                PersonalDevlopViewHolder holder = null;

                // The as-cast yields null when the tag is not a holder; in that case a new row is
                // inflated instead of reusing the view.
                if (view != null)
                    holder = view.Tag as PersonalDevlopViewHolder;

                if (holder == null)
                {
                    holder = new PersonalDevlopViewHolder();
                    view = context.LayoutInflater.Inflate(Resource.Layout.listplay_item, null);
                    holder.txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                    holder.txtSubTitle = view.FindViewById<TextView>(Resource.Id.txtSubTitle);
                    holder.txtDetail = view.FindViewById<TextView>(Resource.Id.txtListdetail);
                    holder.ImgPdf = view.FindViewById<ImageView>(Resource.Id.imgMovePdf);
                    holder.Imgresult = view.FindViewById<ImageView>(Resource.Id.imgMoveResult);
                    holder.ImgNotes = view.FindViewById<ImageView>(Resource.Id.imgMoveNotes);
                    holder.ImgListThumb = view.FindViewById<ImageView>(Resource.Id.listImgView);
                    holder.txtDataPercentage = view.FindViewById<TextView>(Resource.Id.txtDataPercentage);
                    holder.prgDataLoad = view.FindViewById<ProgressBar>(Resource.Id.prgDataLoad);

                    // Handlers are attached only when a row is first inflated. The index comes
                    // from sender.Tag, so a recycled row opens the program it currently shows.
                    holder.ImgPdf.Click += (sender, e) =>
                    {

                        Coursedata((int)((View)sender).Tag);
                        intent.PutExtra("Tab", "PDF");
                        context.StartActivity(intent);
                        CommanAndroidClass.OnPageBack(context);
                    };



                    holder.Imgresult.Click += (sender, e) =>
                    {

                        Coursedata((int)((View)sender).Tag);
                        intent.PutExtra("Tab", "RESULT");
                        context.StartActivity(intent);
                        CommanAndroidClass.OnPageBack(context);
                    };


                    holder.ImgNotes.Click += (sender, e) =>
                    {

                        Coursedata((int)((View)sender).Tag);
                        intent.PutExtra("Tab", "NOTES");
                        context.StartActivity(intent);
                        CommanAndroidClass.OnPageBack(context);
                    };

                    view.Tag = holder;
                }

                // Reassigned on every call, because a reused view may now show a different
                // position.
                holder.ImgPdf.Tag = position;
                holder.Imgresult.Tag = position;
                holder.ImgNotes.Tag = position;

                holder.txtDetail.Text = CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.ListExpand);
                // When checkLanguage returns false, the row uses Ar_Title and the Arabic range
                // separator; otherwise it uses Title and " to ".
                if (!CommanAndroidClass.checkLanguage(context))
                {
                    holder.txtTitle.Text = programms.Ar_Title;
                    holder.txtSubTitle.Text = programms.ValidFrom + " إلى " + programms.ValidTo;
                }
                else
                {
                    holder.txtTitle.Text = programms.Title;
                    holder.txtSubTitle.Text = programms.ValidFrom + " to " + programms.ValidTo;
                }

                string progress = PersonaldpListItems[position].Progress;
                // Example: "45" shows 45% with the bar at 45. An empty string shows 0%. A
                // non-numeric value throws in Convert and leaves the rest of the row unfilled.
                if (progress != "")
                {
                    holder.txtDataPercentage.Text = progress + "%";
                    holder.prgDataLoad.Progress = Convert.ToInt32(progress);
                }
                else
                {
                    holder.prgDataLoad.Progress = 0;
                    holder.txtDataPercentage.Text = "0%";
                }

                // NoImage is the fallback drawable passed in case the thumbnail path cannot be
                // shown.
                CommanAndroidClass.SetRemoteImage(holder.ImgListThumb, PersonaldpListItems[position].ThumbnailPath, Resource.Drawable.NoImage);
            }
            catch (Exception e2)
            {
                Console.Error.WriteLine("Class Name:" + this.Class.SimpleName + "-GetView\nError :" + e2.Message);
            }
            return view;
        }

        void Coursedata(int position)
        {

            // The selection is kept in static fields rather than intent extras, so the detail
            // screens read it from CommanAndroidClass and Util.
            CommanAndroidClass.CourseProgramData = PersonaldpListItems[position];
            Util.selectedCourseID = PersonaldpListItems[position].courseid;
            if (!CommanAndroidClass.Orientationflag())
                intent = new Intent(context, typeof(CourseDetailTabActivity));
            else
                intent = new Intent(context, typeof(CourseDetailsActivity));
        }

        public void OnLoaded(ImageView imageView, Drawable loadedDrawable, string url, bool loadedFromCache)
        {
            // Image-load callback: it clears any animation on the view and sets listImgFlag.
            imageView.Animation = null; listImgFlag = true;
        }
    }
}
