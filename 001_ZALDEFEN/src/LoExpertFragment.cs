/*
 * Shows one thumbnail from a content list, chosen by Imgposition. If that item has a video file
 * name, a play icon is shown, and tapping the image stores the name in Util and opens the video
 * activity. The image URL is built from Util.imagePath, the item's thumbnail path and
 * Util.imageExtension, and Picasso loads it with a placeholder.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using ZALDEFEN.Core;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    public class LoExpertFragment : BaseFragment
    {
        /// <summary>
        /// Imgposition indexes _contentSubData in OnCreateView.
        /// </summary>
        public int Imgposition, Slidepagenum;
        Activity context;
        List<Contents> _contentSubData;
        /// <summary>
        /// The parameterless constructor leaves the context and the content list unset.
        /// OnCreateView relies on the four-argument constructor having supplied them.
        /// </summary>
        public LoExpertFragment()
        {

        }
        public LoExpertFragment(int imgposition, int slidepagenum, Activity context, List<Contents> contentSubData)
        {
            this.context = context;
            Imgposition= imgposition;
            Slidepagenum= slidepagenum;
            _contentSubData = contentSubData;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.CourseDetailsHeader, container, false);
            ImageView _imageview = v.FindViewById<ImageView>(Resource.Id.ivImage);
            ImageView imgPlayicon = v.FindViewById<ImageView>(Resource.Id.imgplayicon);

            // Mirrors the whole page when checkLanguage(null) returns false, and leaves it
            // unturned otherwise.
            if (!CommanAndroidClass.checkLanguage(null))
            {
                v.RotationY = 180;
            }
            else
            {
                v.RotationY = 0;
            }

            // When Orientationflag returns false, the image is fixed at 650 pixels wide and the
            // full parent height, centered in its parent.
            Android.Widget.RelativeLayout.LayoutParams rLayout = new Android.Widget.RelativeLayout.LayoutParams(650, Android.Widget.RelativeLayout.LayoutParams.MatchParent);
            rLayout.AddRule(LayoutRules.CenterInParent);
            if (!CommanAndroidClass.Orientationflag())
            {
                _imageview.LayoutParameters = rLayout;
            }
            // The play icon and click handler appear only when a video file name exists. A null
            // VideoFileName counts as empty.
            if (!string.IsNullOrEmpty(_contentSubData[Imgposition].VideoFileName))
            {
                imgPlayicon.Visibility = ViewStates.Visible;
                _imageview.Click += delegate
                {
                    Util.selectedLoExpertVideoURL = _contentSubData[Imgposition].VideoFileName;
                    context.StartActivity(typeof(LoExpertVideoActivity));
                    CommanAndroidClass.OnPageBack(context);
                };
            }
            else
            {
                imgPlayicon.Visibility = ViewStates.Gone;
            }
            _imageview.SetAdjustViewBounds(true);
            _imageview.SetScaleType(ImageView.ScaleType.FitXy);
            // Spaces in the whole URL become %20. For example, base path p, thumbnail "Unit 1" and
            // extension ".png" give p + "Unit%201.png".
            string imageurl = (Util.imagePath + _contentSubData[Imgposition].ThumbnailPath + Util.imageExtension).Replace(" ", "%20");
            Squareup.Picasso.Picasso.With(v.Context).Load(imageurl).Placeholder(Resource.Drawable.CourceDetailsBackground).Into(_imageview);
            return v;
        }
    }
}
