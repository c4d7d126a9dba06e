/*
 * Supplies the five tabs of the course detail pager. Titles are read from string resources once,
 * when the adapter is built, and GetItem creates a new fragment for each position. About and
 * Booklet receive CommanAndroidClass.CourseProgramData; the flash card tab receives the host
 * activity.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;

using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Core;
using Fragment = Android.Support.V4.App.Fragment;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    public class CourseDetailAdapter : FragmentPagerAdapter
    {
        /// <summary>
        /// Order must match the positions in GetItem: notes title at 0 and About, videos title at 1
        /// and Notes, results at 2, materials at 3 and Booklet, flash cards at 4.
        /// </summary>
        string[] _titles = { CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.basicnotes), CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.cvideos) , CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.results), CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.materials) ,
                            CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.flashcard)
        };
        CourseDetailTabActivity cont;
        public CourseDetailAdapter(Android.Support.V4.App.FragmentManager fm, CourseDetailTabActivity cont) : base(fm)
        {
            this.cont = cont;
        }

        /// <summary>
        /// Count follows this array, so a new title needs a matching case in GetItem or its tab
        /// falls through to the default fragment.
        /// </summary>
        public override int Count
        {
            get
            { return _titles.Length; }
        }
        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            // position is expected to be in 0 to Count-1; any other value throws from the array
            // index.
            return new Java.Lang.String(_titles[position]);
        }
        /// <summary>
        /// About and Booklet are given the selected course (CommanAndroidClass.CourseProgramData);
        /// the others read it from Util or SQLite where they need it.
        /// </summary>
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            if (position == 0)
            {
                return new AboutFragment(CommanAndroidClass.CourseProgramData);
            }
            else if (position == 1)
            {
                return new NotesFragment();

            }
            else if (position == 2)
            {
                return new ResultFragment();

            }
            else if (position == 3)
            {
                return new BookletFragment(CommanAndroidClass.CourseProgramData);

            }
            else if (position == 4)
            {
                return new FlashCardFragment(cont);

            }

            // Positions outside 0 to 4 get an About tab with no course, which shows 0% and the
            // layout's own description.
            return new AboutFragment();


        }
    }



}
