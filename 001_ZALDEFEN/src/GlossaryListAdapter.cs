/*
 * Builds a sectioned glossary list for the selected course, reading from the local SQL client, for
 * a PinnedSectionListView. Each glossary becomes a section header row, and each of its entries
 * becomes an item row with a word and a description. HTML tags are stripped from both texts and
 * entities are decoded. GetView draws both kinds of row in one layout, and the view-type members
 * mark headers as pinned.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

namespace ZALDEFEN
{
    public class GlossaryListAdapter : ArrayAdapter<GlossaryListItems>, PinnedSectionListView.PinnedSectionListAdapter
    {
        private Activity context;
        /// <summary>
        /// This field initializer runs before the constructor body, so the glossary list for
        /// Core.Util.selectedCourseID is loaded as soon as the adapter is created.
        /// </summary>
        private List<ZALDEFEN.Models.Glossary> glossaryLst = Core.SQLClient.getInstance().GetAllGlossaryList(Convert.ToInt32(ZALDEFEN.Core.Util.selectedCourseID));
        public GlossaryListAdapter(Activity context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId)
        {

            this.context = context;

            int sectionsNumber = glossaryLst.Count;

            prepareSections(sectionsNumber);

            int sectionPosition = 0, listPosition = 0;
            for (int i = 0; i < sectionsNumber; i++)
            {
                 // One detail query runs per glossary, so building the list makes one query per
                 // section plus the initial list query.
                 var GlossaryDetail = Core.SQLClient.getInstance().GetGlossaryDetail(glossaryLst[i].GlossaryId); 

                GlossaryListItems section = new GlossaryListItems(
                        GlossaryListItems.SECTION, glossaryLst[i].Title);
                section.sectionPosition = sectionPosition;
                section.listPosition = listPosition++;
                onSectionAdded(section, sectionPosition);
                Add(section);


                long itemsNumber = GlossaryDetail.Contents.Count;

                for (int j = 0; j < itemsNumber; j++)
                {
                    // Tags are stripped before entities are decoded. Reversing the order would
                    // also strip text that decodes into angle brackets, such as "&lt;b&gt;".
                    string stripped = Regex.Replace(GlossaryDetail.Contents[j].Word, @"<(.|\n)*?>", string.Empty);
                    string AnsStripped = Regex.Replace(GlossaryDetail.Contents[j].Description, @"<(.|\n)*?>", string.Empty);

                    string GlossaryWord = HttpUtility.HtmlDecode(stripped);
                    string GlossaryAnswer = HttpUtility.HtmlDecode(AnsStripped);


                    GlossaryListItems item = new GlossaryListItems(GlossaryListItems.ITEM, GlossaryWord, GlossaryAnswer);
                    item.sectionPosition = sectionPosition;
                    item.listPosition = listPosition++;
                    Add(item);
                }
                sectionPosition++;
            }
        }

        protected void prepareSections(int sectionsNumber)
        {
        }

        protected void onSectionAdded(GlossaryListItems section, int sectionPosition)
        {
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            GlossaryListItems item = GetItem(position);

            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.GlossaryListItem, null);
            }
            LinearLayout sectionitem = view.FindViewById<LinearLayout>(Resource.Id.llSectionItem);
            LinearLayout glossarylistitem = view.FindViewById<LinearLayout>(Resource.Id.llCourseItem);
            TextView tvGlossarySecText = view.FindViewById<TextView>(Resource.Id.txtSecHeading);
            TextView glossarywordText = view.FindViewById<TextView>(Resource.Id.tvWordTitle);
            TextView glossaryansText = view.FindViewById<TextView>(Resource.Id.tvWordDetailTitle);


            // Each branch sets both visibilities, because a recycled row may have shown the other
            // kind of row before.
            if (item.type == GlossaryListItems.SECTION)
            {
                sectionitem.Visibility = ViewStates.Visible;
                glossarylistitem.Visibility = ViewStates.Gone;
                tvGlossarySecText.Text = item.text;
            }
            else
            {
                sectionitem.Visibility = ViewStates.Gone;
                glossarylistitem.Visibility = ViewStates.Visible;
                glossarywordText.Text = item.text;
                // Unlike the FAQ list, glossary item rows show the description text under the
                // word.
                glossaryansText.Text = item.Anstext;

            }
            return view;
        }


        public override int ViewTypeCount
        {
            get { return 2; }
        }

        public override int GetItemViewType(int position)
        {
            // The returned type, 0 or 1, is the Android view type, so the list recycles header
            // views and item views separately.
            return GetItem(position).type;
        }

        public bool isItemViewTypePinned(int viewType)
        {
            return viewType == GlossaryListItems.SECTION;
        }
    }

    public class GlossaryListItems
    {
        public static int ITEM = 0;
        public static int SECTION = 1;

        public int type;
        public string text;
        public string Anstext;
        public int sectionPosition;
        public int listPosition;

        public GlossaryListItems(int type, string text)
        {
            this.type = type;
            this.text = text;
        }

        public GlossaryListItems(int type, string text, string Anstext)
        {
            this.type = type;
            this.text = text;
            this.Anstext = Anstext;
        }
    }
}
