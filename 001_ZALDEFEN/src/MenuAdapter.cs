/*
 * Fills the sliding menu with one row per menu string. The rows for the tutorial setting and the
 * slide autoplay setting are found by matching their text against string resources. Those two rows
 * show a toggle image bound to a cached bool setting ("Tutorial" or "AutoPlaySilds"), and a click
 * flips the cached value and swaps the image. The toggleHandlers map makes sure a recycled row
 * never keeps a click handler from the row it showed before. The row at
 * SideMenuClass._listposition is drawn as selected.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content;
using Android.App;
using Android.Graphics;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    public class MenuAdapter : BaseAdapter<string[]>
    {
        string[] menuItems;
        private Activity context;
        // The toggle handler each row view holds, so a rebind replaces it instead of adding one.
        readonly Dictionary<View, EventHandler> toggleHandlers = new Dictionary<View, EventHandler>();

        public MenuAdapter(Activity context, string[] menuItems)
        {
            this.context = context;
            this.menuItems = menuItems;
        }

        #region implemented abstract members of BaseAdapter

        public override long GetItemId(int position)
        {
            return position;
        }

        #endregion

        #region implemented abstract members of BaseAdapter

        /// <summary>
        /// Every index returns the whole menu array; per-row text is read from menuItems[position]
        /// in GetView.
        /// </summary>
        public override string[] this[int index]
        {
            get { return menuItems; }
        }

        #endregion

        #region implemented abstract members of BaseAdapter

        public override int Count
        {
            get { return menuItems.Length; }
        }

        #endregion

        #region implemented abstract members of BaseAdapter

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {

            View view = convertView;
            if (view == null)
            {
                // Rows are inflated through the current activity from CrossCurrentActivity, not
                // through the context field.
                view = CrossCurrentActivity.Current.Activity.LayoutInflater.Inflate(Resource.Layout.slidingmenuitem, null);
            }
            view.FindViewById<TextView>(Resource.Id.testitemTitle).Text = menuItems[position];
            ImageView imgTutorial = view.FindViewById<ImageView>(Resource.Id.imgTutorial);

            // The toggle is hidden and any earlier handler is removed before the row is matched.
            // Without this, a recycled view that used to be a toggle row would keep its toggle and
            // handler on an ordinary row.
            imgTutorial.Visibility = ViewStates.Invisible;
            if (toggleHandlers.Remove(imgTutorial, out EventHandler oldHandler))
                imgTutorial.Click -= oldHandler;
            string tutoral = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.menu_sett_tutorial);
            if (menuItems[position] == tutoral)
            {
                imgTutorial.Visibility = ViewStates.Visible;
                // The image shows the cached state as it is now; a missing cache entry is read
                // through GetCachedItemValue<bool>, whose default is not shown here.
                bool IsChecked = ZALDEFEN.Core.Util.GetCachedItemValue<bool>("Tutorial");
                if (IsChecked)
                {
                    imgTutorial.SetImageResource(Resource.Drawable.toggleon);
                }
                else
                {
                    imgTutorial.SetImageResource(Resource.Drawable.toggleoff);
                }
                imgTutorial.Click += toggleHandlers[imgTutorial] = delegate (object sender, EventArgs e)
                {
                    // Each click reads the cache again instead of trusting the captured value, so
                    // it flips whatever is stored at that moment. For example, stored false
                    // becomes true, the image changes to toggleon, and true is written back.
                    IsChecked = !ZALDEFEN.Core.Util.GetCachedItemValue<bool>("Tutorial");
                    if (IsChecked)
                    {
                        imgTutorial.SetImageResource(Resource.Drawable.toggleon);
                    }
                    else
                    {
                        imgTutorial.SetImageResource(Resource.Drawable.toggleoff);
                    }
                    ZALDEFEN.Core.Util.PutCachedItemValue("Tutorial", IsChecked);

                };
            }
            string AutoSlide = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.menu_sett_lo_autoplay);
            if (menuItems[position] == AutoSlide)
            {
                imgTutorial.Visibility = ViewStates.Visible;
                bool IsChecked = ZALDEFEN.Core.Util.GetCachedItemValue<bool>("AutoPlaySilds");
                if (IsChecked)
                {
                    imgTutorial.SetImageResource(Resource.Drawable.toggleon);
                }
                else
                {
                    imgTutorial.SetImageResource(Resource.Drawable.toggleoff);
                }
                imgTutorial.Click += toggleHandlers[imgTutorial] = delegate (object sender, EventArgs e)
                {
                    IsChecked = !ZALDEFEN.Core.Util.GetCachedItemValue<bool>("AutoPlaySilds");
                    if (IsChecked)
                    {
                        imgTutorial.SetImageResource(Resource.Drawable.toggleon);
                    }
                    else
                    {
                        imgTutorial.SetImageResource(Resource.Drawable.toggleoff);
                    }
                    ZALDEFEN.Core.Util.PutCachedItemValue("AutoPlaySilds", IsChecked);

                };
            }


            // Only the row whose index equals SideMenuClass._listposition gets the highlight
            // colour; every other row gets the gradient back, which also clears the highlight from
            // a recycled view.
            if (SideMenuClass._listposition == position)
            {
                view.SetBackgroundColor(context.Resources.GetColor(Resource.Color.colorredsidemenuitemselected));
            }
            else
            {
                view.SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.menu_layout_gradient));
            }


            return view;
        }

        #endregion
    }

}
