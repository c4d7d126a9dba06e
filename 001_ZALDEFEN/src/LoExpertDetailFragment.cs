/*
 * Fragment that only inflates the Fragment_LearningExpertDetails layout with no parent and returns
 * it; the constructor stores a position in the public Layoutposition field. Like every
 * BaseFragment, it passes its activity to Utility on resume and on pause.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using ZALDEFEN.Core;

using ZALDEFEN.Models;
using SQLite;
using Android.Database.Sqlite;
using Android.Provider;
using Android.Webkit;
using Java.Text;
using Android.Net;
using Android.Support.V4.View;

namespace ZALDEFEN
{
    public class LoExpertDetailFragment : BaseFragment
    {
        public int Layoutposition;
        public LoExpertDetailFragment() { }
        public LoExpertDetailFragment(int layoutposition)
        {
            this.Layoutposition = layoutposition;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Fragment_LearningExpertDetails, null);
            return view;

        }

    }
}
