/*
 * Shows one flash card as a two-sided view whose sides swap with a flip animation when tapped. The
 * card index comes from the "pos" argument when arguments exist, and otherwise from the
 * constructor. The card data is never placed in the arguments, so it must be set by newInstance or
 * by the constructor. Even positions get one background color and odd positions another. An
 * "IsBlured" page starts rotated and faded to the pager adapter's minimum values, unless an
 * activity type was given.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Speech.Tts;
using Java.Util;
using Plugin.CurrentActivity;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    [Activity(Label = "FlashFragment")]
    public class FlashFragment : BaseFragment
    {
        LinearLayout container1;
        LinearLayout lytContain;
        /// <summary>
        /// The card data and activity type belong to each instance; newInstance and the
        /// two-argument constructor set them.
        /// </summary>
        public FlashCard _flashCardData;
        private string _typeofActivity = "";
        int _position = 0;
        public FlashFragment() { }
        public FlashFragment(int position, FlashCard flashcard)
        {
            _flashCardData = flashcard;
            _position = position;
        }
        /// <summary>
        /// Puts pos, scale and IsBlured into the argument bundle, then sets the card data and
        /// activity type directly on the instance that Instantiate returns.
        /// </summary>
        public static Android.Support.V4.App.Fragment newInstance(Activity context, int pos, float scale,bool IsBlured, FlashCard flashCardData, String TypeofActivity = "")
        {
            Bundle b = new Bundle();
            b.PutInt("pos", pos);
            b.PutFloat("scale", scale);
            b.PutBoolean("IsBlured", IsBlured);
            FlashFragment fragment = new FlashFragment();
            fragment = (FlashFragment)Android.Support.V4.App.Fragment.Instantiate(context, fragment.Class.Name, b);
            fragment._flashCardData = flashCardData;
            fragment._typeofActivity = TypeofActivity;
            return fragment;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // With no parent container, no view is created and null is returned.
            if (container == null)
                return null;

            LinearLayout view = (LinearLayout)inflater.Inflate(Resource.Layout.Fragment_FlashFlip, container, false);
            LinearLayout root = view.FindViewById<LinearLayout>(Resource.Id.flash_root);
            lytContain = view.FindViewById<LinearLayout>(Resource.Id.flash_fragmentContainer);
            container1 = view.FindViewById<LinearLayout>(Resource.Id.flashscreen_container);
            TextView txtFrontTest = (TextView)view.FindViewById(Resource.Id.flashCardTxtFront);
            TextView txtBckTest = (TextView)view.FindViewById(Resource.Id.flashCardTxtBack);
            int position = _position;
            bool IsBlured = false;
            if (this.Arguments != null)
            {
                position = this.Arguments.GetInt("pos");
                IsBlured = this.Arguments.GetBoolean("IsBlured");
            }
            // Example: position 4 gets the first color and position 5 the second, so neighbouring
            // cards always differ.
            if (position % 2 == 0)
            {
                lytContain.SetBackgroundColor(Android.Graphics.Color.ParseColor("#E2C800"));
            }
            else
            {
                lytContain.SetBackgroundColor(Android.Graphics.Color.ParseColor("#05B8EC"));
            }
            // position must be a valid index into Contents.
            txtFrontTest.Text = _flashCardData.Contents[position].FrontText;
            txtBckTest.Text = _flashCardData.Contents[position].BackText;
            if (IsBlured)
            {
                // A non-empty activity type resets the page to no rotation and full opacity;
                // otherwise the page takes BasicEvolFlashPagerAdapter's minimum alpha and
                // rotation.
                if (!string.IsNullOrEmpty(_typeofActivity))
                {
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetRotationY(root, 0f);
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetAlpha(root, 1f);
                }
                else
                {
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetAlpha(root, BasicEvolFlashPagerAdapter.getMinAlpha());
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetRotationY(root, BasicEvolFlashPagerAdapter.getMinDegree());
                }
            }

            lytContain.Visibility = ViewStates.Visible;

            // Tapping lytContain runs the flip reversed, and tapping container1 runs it after
            // Reset. Each tap builds a new FlipAnimation over the same two layouts and plays it on
            // root.
            lytContain.Click += (object sender, EventArgs e) =>
           {
               FlipAnimation flipAnimation = new FlipAnimation(container1, lytContain);
               flipAnimation.reverse();
               root.StartAnimation(flipAnimation);
           };

            container1.Click += (object sender, EventArgs e) =>
            {
                FlipAnimation flipAnimation = new FlipAnimation(container1, lytContain);
                flipAnimation.Reset();
                root.StartAnimation(flipAnimation);
            };
            return view;
        }

    }
}
