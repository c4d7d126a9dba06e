/*
 * Base activity that locks portrait orientation, applies the selected language on creation, and
 * turns horizontal finger movement into two swipe events. OnTouchEvent stores the x position when
 * the finger goes down and compares it with the x position when it lifts. Only a movement longer
 * than MIN_DISTANCE raises an event, and every touch is then passed to a GestureDetector whose
 * listener callbacks here do nothing or return false. Every resume and pause hands the activity to
 * Utility's static-variable methods, as the other base classes do.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Content.Res;
using Android.Speech.Tts;
using Java.Util;
using Plugin.CurrentActivity;
using Android.Media;
using Plugin.Connectivity;
using Newtonsoft.Json;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.Hardware;
using Android.Webkit;
using Android.Net;

namespace ZALDEFEN
{
    [Activity(Label = "BaseActivity")]
    public class BaseActivity : Activity, GestureDetector.IOnGestureListener
    {
        GestureDetector _gestureDetector;
        /// <summary>
        /// Raised with a null sender and null arguments when the finger lifts to the right of where
        /// it went down, so a subscriber must not rely on either argument.
        /// </summary>
        public event EventHandler OnSwipLeftToRight;
        public event EventHandler OnSwipRightToLeft;
        /// <summary>
        /// x1 holds the x of the latest Down and x2 the x of the latest Up; the two are compared
        /// only on Up.
        /// </summary>
        float x1;
        float x2;
        /// <summary>
        /// Minimum horizontal travel in pixels, checked with a strict greater-than, so a travel of
        /// exactly 150 raises nothing.
        /// </summary>
        const int MIN_DISTANCE = 150;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Subclasses such as QualityAssuranceActivity call base.OnCreate before
            // SetContentView, so SetLanguage runs before their layout is loaded.
            CommanAndroidClass.SetLanguage(CommanAndroidClass.selectedlanguage);
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            _gestureDetector = new GestureDetector(this);
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    x1 = e.GetX();
                    break;
                case MotionEventActions.Up:
                    {
                        x2 = e.GetX();
                        // Example: Down at x=100 and Up at x=300 gives 200, which is above 150,
                        // and since x2 > x1 OnSwipLeftToRight fires; Up at x=20 gives -80, whose
                        // absolute value 80 is too short, so nothing fires.
                        float deltaX = x2 - x1;
                        if (System.Math.Abs(deltaX) > MIN_DISTANCE)
                        {
                            if (x2 > x1)
                            {
                                if (OnSwipLeftToRight != null)
                                {
                                    OnSwipLeftToRight(null, null);
                                }
                            }
                            else
                            {
                                if (OnSwipRightToLeft != null)
                                {
                                    OnSwipRightToLeft(null, null);
                                }
                            }
                        }
                        break;
                    }
            }
            // Every event, swipe or not, also goes to the detector, and the detector's result
            // becomes this method's result.
            return _gestureDetector.OnTouchEvent(e);
        }
        public bool OnDown(MotionEvent e)
        {
            return false;
        }
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            return false;
        }
        public void OnLongPress(MotionEvent e)
        {
        }
        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }
        public void OnShowPress(MotionEvent e)
        {
        }
        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }
        protected override void OnResume()
        {
            Utility.GetStaticVariables(this);
            base.OnResume();
        }
        protected override void OnPause()
        {
            Utility.SetStaticVariables(this);
            base.OnPause();
        }
        /// <summary>
        /// RTL Layout Implementation when Device language re-assign for Layout Direction
        /// </summary>
        /// <param name="newConfig"></param>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            // Any configuration change is put back to the selected language and its layout
            // direction, whatever language the new configuration carries.
            Java.Util.Locale locale = CommanAndroidClass.checkLanguage() ? Java.Util.Locale.Us : new Java.Util.Locale("ar");
            newConfig.SetLocale(locale);
            newConfig.SetLayoutDirection(locale);

            // The resources updated belong to the activity that CrossCurrentActivity reports as
            // current, which may not be this one.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.UpdateConfiguration(newConfig, Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics);

            base.OnConfigurationChanged(newConfig);
        }
    }
}
