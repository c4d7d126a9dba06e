/*
 * Builds a sectioned FAQ list from a JSON asset file for a PinnedSectionListView. The constructor
 * reads an array of sections, each with a "Title" and a "subItems" array of "Que"/"Ans" objects.
 * It flattens them into one list of section rows and question rows, in file order. GetView draws
 * both kinds of row in one shared layout by showing one part and hiding the other. The view-type
 * members tell the list which rows are headers to pin.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.IO;
using ZALDEFEN.Core;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    public class FaqListAdapter : ArrayAdapter<FaqListItem>, PinnedSectionListView.PinnedSectionListAdapter
    {
        private Activity context;
        public FaqListAdapter(Activity context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId)
        {
            Newtonsoft.Json.Linq.JArray array = null;
            var fileName = "FAQ.txt";
            // The file is chosen by language: FAQEnglish.txt when checkLanguage is true, otherwise
            // FAQ.txt.
            if (CommanAndroidClass.checkLanguage(context))
            {
                fileName = "FAQEnglish.txt";
            }
            using (StreamReader reader = new StreamReader(context.Assets.Open(fileName)))
            {
                // The whole file is read and parsed at once, and the reader is disposed before any
                // rows are built.
                array = Newtonsoft.Json.Linq.JArray.Parse(reader.ReadToEnd());
            }
            this.context = context;

            int sectionsNumber = array.Count;
            prepareSections(sectionsNumber);
            int sectionPosition = 0, listPosition = 0;
            // sectionPosition counts sections, while listPosition counts every row across the
            // whole list. For sections holding 2 and 1 questions, the rows are S(0,0), Q(0,1),
            // Q(0,2), S(1,3), Q(1,4).
            for (int i = 0; i < sectionsNumber; i++)
            {
                var itemTitle = array[i]["Title"].ToString();

                // "subItems" is turned back into text and parsed again, which gives a standalone
                // JArray to index.
                Newtonsoft.Json.Linq.JArray subItems = Newtonsoft.Json.Linq.JArray.Parse(array[i]["subItems"].ToString());

                FaqListItem section = new FaqListItem(FaqListItem.SECTION, itemTitle);
                section.sectionPosition = sectionPosition;
                section.listPosition = listPosition++;
                onSectionAdded(section, sectionPosition);
                Add(section);

                int itemsNumber = subItems.Count;

                for (int j = 0; j < itemsNumber; j++)
                {
                    var itemQue = subItems[j]["Que"].ToString();
                    var itemAns = subItems[j]["Ans"].ToString();
                    FaqListItem item = new FaqListItem(FaqListItem.ITEM, itemQue, itemAns);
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

        protected void onSectionAdded(FaqListItem section, int sectionPosition)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            FaqListItem item = GetItem(position);

            View view = convertView;
            if (view == null)
            {
                // The glossary row layout is reused here. It holds a section part and an item
                // part, and each branch below sets both visibilities, because a recycled view may
                // have last shown the other kind of row.
                view = context.LayoutInflater.Inflate(Resource.Layout.GlossaryListItem, null);
            }
            LinearLayout sectionitem = view.FindViewById<LinearLayout>(Resource.Id.llSectionItem);
            LinearLayout glossarylistitem = view.FindViewById<LinearLayout>(Resource.Id.llCourseItem);
            TextView tvGlossarySecText = view.FindViewById<TextView>(Resource.Id.txtSecHeading);
            TextView glossarywordText = view.FindViewById<TextView>(Resource.Id.tvWordTitle);
            TextView glossaryansText = view.FindViewById<TextView>(Resource.Id.tvWordDetailTitle);


            // This compares against GlossaryListItems.SECTION, which is also initialised to 1, so
            // FAQ section rows match it.
            if (item.type == GlossaryListItems.SECTION)
            {
                sectionitem.Visibility = ViewStates.Visible;
                glossarylistitem.Visibility = ViewStates.Gone;
                tvGlossarySecText.Text = item.text;
                sectionitem.SetBackgroundColor(parent.Resources.GetColor(Resource.Color.colorred_section));
            }
            else
            {

                // Question rows get the selector background and show only the question; the answer
                // view stays hidden, so the answer is carried in the item's Anstext field but not
                // drawn here.
                glossarylistitem.SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.listcellselector));
                sectionitem.Visibility = ViewStates.Gone;
                glossarylistitem.Visibility = ViewStates.Visible;
                glossarywordText.Text = item.text;
                glossaryansText.Visibility = ViewStates.Gone;
            }
            return view;
        }

        public override int ViewTypeCount
        {
            get { return 2; }
        }

        /// <summary>
        /// The view type is the item's type field, 0 or 1, which stays within the two types
        /// declared by ViewTypeCount.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return GetItem(position).type;
        }

        public bool isItemViewTypePinned(int viewType)
        {
            // PinnedSectionListView asks this to decide which rows stick at the top while
            // scrolling; only section rows do.
            return viewType == FaqListItem.SECTION;
        }
    }

    public class FaqListItem
    {
        /// <summary>
        /// These values double as Android view types, so they must stay within 0..1.
        /// </summary>
        public static int ITEM = 0;
        public static int SECTION = 1;

        public int type;
        public string text;
        public string Anstext;
        public int sectionPosition;
        public int listPosition;

        /// <summary>
        /// The parameterless constructor only sets the shared static type values back to 0 and 1;
        /// it leaves the instance fields at their defaults.
        /// </summary>
        public FaqListItem()
        {
            ITEM = 0;
            SECTION = 1;

        }
        public FaqListItem(int type, string text)
        {
            this.type = type;
            this.text = text;
        }

        public FaqListItem(int type, string text, string Anstext)
        {
            this.type = type;
            this.text = text;
            this.Anstext = Anstext;
        }
    }
}
