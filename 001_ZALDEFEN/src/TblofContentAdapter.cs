/*
 * Shows a table of contents from a flat list of ContentIndex entries, linked to each other through
 * ParentIndexId. Each row's look comes from where its entry sits in that hierarchy. Entries that
 * have children and top-level entries are shown in bold. Child entries with no children of their
 * own are indented with a bullet.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.App;
using ZALDEFEN.Models;
using ZALDEFEN.Core;

namespace ZALDEFEN
{
    public class TblofContentAdapter : BaseAdapter<ContentIndex>
    {
        private List<ContentIndex> ListInfoItems;
        private Activity context;
        public readonly Context c;

        public TblofContentAdapter(Activity context, List<ContentIndex> ListInfoItems)
        {
            this.context = context;
            this.ListInfoItems = ListInfoItems;

        }





        #region implemented abstract members of BaseAdapter

        public override long GetItemId(int position)
        {
            return position;
        }

        #endregion

        #region implemented abstract members of BaseAdapter

        public override ContentIndex this[int position]
        {
            get { return ListInfoItems[position]; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return base.GetItem(position);
        }

        #endregion

        #region implemented abstract members of BaseAdapter

        public override int Count
        {
            get { return ListInfoItems.Count; }
        }

        #endregion

        #region implemented abstract members of BaseAdapter

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {

            // A new row is inflated on every call and convertView is not reused, so no state from
            // an earlier row can carry over.
            convertView = context.LayoutInflater.Inflate(Resource.Layout.TableOfContestListItem, null);
            ContentIndex infolistitem = ListInfoItems[position];
            // Searches the whole list for an entry whose ParentIndexId equals this IndexId, which
            // makes each row linear in the list size. For example, an entry with IndexId 5 counts
            // as having children if any entry has ParentIndexId 5.
            bool hasChildren = (ListInfoItems.Find(x => (x.ParentIndexId.HasValue && x.ParentIndexId.Value == infolistitem.IndexId)) != null) ? true : false;
            bool isIndent = (infolistitem.ParentIndexId .HasValue) ? true : false;
            var imgSubchild = convertView.FindViewById<ImageView>(Resource.Id.imgSubchild);
            var tvTitle = convertView.FindViewById<TextView>(Resource.Id.TCtitle);


            // Order matters: a child entry that also has children matches the first branch and is
            // shown bold without a bullet. Only leaf children get the "   • " prefix.
            if (hasChildren)
            {
                tvTitle.Text = infolistitem.LabelName;
                tvTitle.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);
            }
            else if (isIndent)
            {
                tvTitle.Text = "   • " + infolistitem.LabelName;
            }
            else 
            {
                tvTitle.Text = infolistitem.LabelName;
                tvTitle.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);
            }

            // The sub-child image is always turned 180°, whatever the language or the row type.
            imgSubchild.Rotation = 180;
            return convertView;
        }

        #endregion
    }
}
