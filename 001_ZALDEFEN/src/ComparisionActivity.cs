/*
 * Presents one comparison slide of a course: it loads the slide and its items from SQLClient, then
 * plays a narrated sequence of header, paragraph and item pairs. OnResume clears the cached data
 * and calls PlayComparision, which plays the header audio; SetParagraphData then plays the
 * paragraph audio and, when it ends, builds the bottom icon row and starts PlayView on the first
 * pair. Items are taken two at a time. PlayView records the second index of the shown pair in
 * SwipIndex, and each playback callback either moves on to the next pair through SetSwipe or,
 * after the last pair, calls onComparisionFinish. Swipes use SwipIndex to jump a pair forward or
 * back, and the arrow buttons leave the slide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using UrlImageViewHelper;
using Android.Media;
using Android.Text;
using System.Timers;
using System.Threading;
using Squareup.Picasso;
using Android.Animation;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ComparisionActivity : BaseActivity
    {
        TextView TxtSlidingPageno;

        private TextView TxtLearningObjQue;

        /// <summary>
        /// Shared by both arrow handlers, so a tap on either one blocks a tap on the other until
        /// Util.IntervelTime has passed.
        /// </summary>
        private long _LastClickTime;

        private LinearLayout LayoutLearningObjBack;

        private LinearLayout LayoutLearningObjNextArrow;

        private ImageView PreviousArrow;

        QuickBottomTab ql = new QuickBottomTab();

        private Comparision _Comparision;

        private List<ComparisionItem> _ComparisionItems;

        private ImageView NextArrow;

        /// <summary>
        /// Index of the second item of the pair on screen. It stays at -1 until PlayView first
        /// runs, and both swipe handlers ignore gestures while it is -1. OnResume sets it back to
        /// -1.
        /// </summary>
        private int SwipIndex = -1;

        /// <summary>
        /// Loaded once and cached. The query is keyed by the current course ID and
        /// Util.selectedMainScreenCount, so the cache must be cleared (as OnResume does) before the
        /// slide number can change.
        /// </summary>
        Comparision GetComparision()
        {
            if (_Comparision == null)
            {
                _Comparision = SQLClient.getInstance().GetComparision(Convert.ToInt32(Util.selectedCourseID), Util.selectedMainScreenCount);
            }
            return _Comparision;
        }

        /// <summary>
        /// Cached like GetComparision and filtered by the loaded comparison's ID, so it depends on
        /// that call returning data.
        /// </summary>
        List<ComparisionItem> GetComparisionItems()
        {
            if (_ComparisionItems == null)
            {
                _ComparisionItems = SQLClient.getInstance().GetComparisionItems(GetComparision().ID);
            }
            return _ComparisionItems;
        }

        /// <summary>
        /// Looks up icons by item ID, which works because BuildiconsLinearLayout gives each icon
        /// the ID of its item. All icons are tinted gray first, so only the chosen one ends up
        /// black and animated.
        /// </summary>
        private void MarkSelectedItem(List<ComparisionItem> items, ComparisionItem item)
        {
            foreach (var i in items)
            {
                FindViewById<ImageView>(i.ID).SetColorFilter(Android.Graphics.Color.Gray);
            }
            FindViewById<ImageView>(item.ID).SetColorFilter(Android.Graphics.Color.Black);
            FindViewById<ImageView>(item.ID).StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.ANIM_COMPARISON_TITLE_ITEM));
        }

        /// <summary>
        /// Rebuilds the comparison area for one pair and returns its views as a 2×2 array: row 0
        /// holds the header and content views filled from ComparisionItem1, and row 1 holds those
        /// filled from ComparisionItem2. PlayView animates the two rows separately.
        /// </summary>
        private TextView[,] PlayView_SetText(ComparisionItem ComparisionItem1, ComparisionItem ComparisionItem2) {
            var parentview = FindViewById<LinearLayout>(Resource.Id.comparisoncontainerlayuot);
            // Clears the previous pair's layout, so only one inflated item layout exists at a
            // time. The activity-wide FindViewById calls below then resolve to views inside this
            // new layout.
            parentview.RemoveAllViews();

            var view = LayoutInflater.Inflate(Resource.Layout.Layout_Comparision_Item_Content, null);
            parentview.AddView(view);

            var txtHeader2 = view.FindViewById<TextView>(Resource.Id.textviewCompareLayoutTop_Image2);
            txtHeader2.Text = Html.FromHtml(ComparisionItem1.Header).ToString();

            var txtcontent2 = FindViewById<TextView>(Resource.Id.textviewComparisionTopItem2);
            var comparisionImage2 = FindViewById<ImageView>(Resource.Id.imageviewComparisionTopItem2);
            Picasso.With(this).Load(ComparisionItem1.ComparisionImage).Placeholder(Resource.Drawable.icon).Into(comparisionImage2);
            txtcontent2.Text = ComparisionItem1.Lable;
            // Checks the whole item list, not just this pair. If any item has Type "Image", every
            // pair uses the image layout.
            var imageItems = GetComparisionItems().Where(t => t.Type == "Image").ToList();

            var txtHeader1 = view.FindViewById<TextView>(Resource.Id.textviewCompareLayoutTop_Image);
            txtHeader1.Text = Html.FromHtml(ComparisionItem2.Header).ToString();

            var txtcontent1 = FindViewById<TextView>(Resource.Id.textviewComparisionTopItem1);
            txtcontent1.Text = Html.FromHtml(ComparisionItem2.Lable).ToString(); 

            // The second item's header and content start hidden. The branches below decide what
            // becomes visible, and PlayView may reveal them later with a slide-in.
            txtHeader1.Visibility = ViewStates.Invisible;
            txtcontent1.Visibility = ViewStates.Invisible;
            // Image layout: item 1 is shown as a picture and item 2 as text. Otherwise both labels
            // are shown as coloured text blocks, pink for item 1 and green for item 2.
            if (imageItems != null && imageItems.Count > 0) {
                comparisionImage2.Visibility = ViewStates.Visible;
                txtcontent2.Visibility = ViewStates.Gone;
                Picasso.With(this).Load(ComparisionItem1.ComparisionImage).Placeholder(Resource.Drawable.icon).Into(comparisionImage2);
                txtHeader1.Visibility = ViewStates.Invisible;
                txtcontent1.Visibility = ViewStates.Visible;
                txtcontent1.Text = Html.FromHtml(ComparisionItem2.Lable).ToString();
            }
            else
            {
                comparisionImage2.Visibility = ViewStates.Gone;
                txtcontent2.Visibility = ViewStates.Visible;
                txtcontent2.Text = Html.FromHtml(ComparisionItem1.Lable).ToString();
                txtcontent2.SetBackgroundResource(Resource.Drawable.comparison_item_background);
                txtcontent2.Background.SetColorFilter(Android.Graphics.Color.LightPink, Android.Graphics.PorterDuff.Mode.Darken);
                txtcontent2.SetTextColor(Android.Graphics.Color.White);

                txtcontent1.SetBackgroundResource(Resource.Drawable.comparison_item_background);
                txtcontent1.Background.SetColorFilter(Android.Graphics.Color.LightGreen, Android.Graphics.PorterDuff.Mode.Darken);
                txtcontent1.SetTextColor(Android.Graphics.Color.White);

            } 

            // When the two items have different types, this overrides the layout chosen above.
            // Only item 1's header and optional image are shown, and a single text view shows item
            // 1's label, falls back to item 2's label, or is hidden when both labels are empty.
            if (ComparisionItem1 != null && ComparisionItem2 != null && !string.Equals(ComparisionItem1.Type, ComparisionItem2.Type))
            {
                if (string.Equals(ComparisionItem1.Type, "Image") && !string.IsNullOrEmpty(ComparisionItem1.ComparisionImage))
                {
                    Picasso.With(this).Load(ComparisionItem1.ComparisionImage).Placeholder(Resource.Drawable.icon).Into(comparisionImage2);
                    comparisionImage2.Visibility = ViewStates.Visible;
                }
                if (!string.IsNullOrEmpty(ComparisionItem1.Header))
                {
                    txtHeader2.Visibility = ViewStates.Visible;
                    txtHeader2.Text = Html.FromHtml(ComparisionItem1.Header).ToString();
                }
                else
                {
                    txtHeader2.Visibility = ViewStates.Invisible;
                }
                txtcontent2.Visibility = ViewStates.Gone;
                txtHeader1.Visibility = ViewStates.Gone;
                if (!string.IsNullOrEmpty(ComparisionItem1.Lable))
                {
                    txtcontent1.Visibility = ViewStates.Visible;
                    txtcontent1.Text = Html.FromHtml(ComparisionItem1.Lable).ToString();
                }
                else if (!string.IsNullOrEmpty(ComparisionItem2.Lable))
                {
                    txtcontent1.Visibility = ViewStates.Visible;
                    txtcontent1.Text = Html.FromHtml(ComparisionItem2.Lable).ToString();
                }
                else
                {
                    txtcontent1.Visibility = ViewStates.Gone;
                }
            }

            return new TextView[,] { { txtHeader2, txtcontent2 }, { txtHeader1, txtcontent1 }};
        }

        /// <summary>
        /// Shows one pair and chains playback for the rest. For 6 items the pairs are (0,1), (2,3),
        /// (4,5). Playing (2,3) sets indx to 3 and indxLast to 5, so SetSwipe continues with (4,5).
        /// There indx equals indxLast and the slide finishes.
        /// </summary>
        public void PlayView(List<ComparisionItem> items, ComparisionItem ComparisionItem1, ComparisionItem ComparisionItem2)
        {
            int indxLast = items.IndexOf(items.Last());
            int indx = items.IndexOf(ComparisionItem2);
            // Stored before any audio starts, so a swipe during playback moves relative to the
            // pair now on screen.
            SwipIndex = indx; var textViews = PlayView_SetText(ComparisionItem1, ComparisionItem2);
            Android.Views.Animations.Animation slide_out_right = Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.ANIM_COMPARISON_SLIDEOUT_RIGHT); 

            Android.Views.Animations.Animation slide_in_left = Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.ANIM_COMPARISON_SLIDEIN_LEFT);

            // For two items of the same type, item 1's views slide out at once and item 2's views
            // slide in only after the first sound ends. Mixed-type pairs get no animation.
            if (ComparisionItem1 != null && ComparisionItem2 != null && string.Equals(ComparisionItem1.Type, ComparisionItem2.Type))
            {
                textViews[0, 0].StartAnimation(slide_out_right); 
                textViews[0, 1].StartAnimation(slide_out_right);

            }
            string audioFile = string.Empty;
            bool isPlayNext = false;
            // If item 1 has audio, it plays first and item 2's audio follows in the callback.
            // Otherwise only item 2's audio plays, and isPlayNext skips the second sound.
            if (!string.IsNullOrEmpty(ComparisionItem1.Audio)) 
            {
                audioFile = ComparisionItem1.Audio;
            }
            else
            {
                isPlayNext = true;
                audioFile = ComparisionItem2.Audio;
            }

            Utility.PlaySound(audioFile, () => {

                if (ComparisionItem1 != null && ComparisionItem2 != null && string.Equals(ComparisionItem1.Type, ComparisionItem2.Type))
                {
                    textViews[1, 0].Visibility = ViewStates.Visible; textViews[1, 1].Visibility = ViewStates.Visible;
                    textViews[1, 0].StartAnimation(slide_in_left); textViews[1, 1].StartAnimation(slide_in_left);
               }
                
                if (!isPlayNext)
                {
                    Utility.PlaySound(ComparisionItem2.Audio, () =>
                    {
                        SetSwipe(indxLast, indx, items); 
                    });
                }
                else
                {
                    SetSwipe(indxLast, indx, items);
                }

            });

        }

        /// <summary>
        /// Continues with the pair that starts right after indx, i.e. items indx+1 and indx+2. When
        /// indx is the last index, the comparison ends instead.
        /// </summary>
        private void SetSwipe(int indxLast, int indx, List<ComparisionItem> items)
        {
            if (indxLast == indx)
            {
                onComparisionFinish();
            }
            else
            {
                var i = indx + 1;
                var item1 = items[i];
                var item2 = items[i + 1];
                PlayView(items, item1, item2);
            }
        }

        /// <summary>
        /// Adds one 40×40 gray icon for each pair, using the even-indexed items. For example, 6
        /// items give 3 icons with the IDs of items 0, 2 and 4. Old icons are removed first, so
        /// calling this again does not duplicate them.
        /// </summary>
        private void BuildiconsLinearLayout(List<ComparisionItem> ComparisionItemsData)
        {
            LinearLayout aLinLayout = FindViewById<LinearLayout>(Resource.Id.bottomiconlayout); aLinLayout.Visibility = ViewStates.Visible;

            LinearLayout.LayoutParams imageLayoutParams = new LinearLayout.LayoutParams(40, 40);

            aLinLayout.RemoveAllViews();

            foreach (var item in ComparisionItemsData)
            {
                if (ComparisionItemsData.IndexOf(item) % 2 == 0)
                {
                    ImageView aImageView = new ImageView(this);
                    aImageView.Id = item.ID;
                    aImageView.SetImageResource(Resource.Drawable.gray_4x);
                    aImageView.SetColorFilter(Android.Graphics.Color.Gray);
                    aImageView.LayoutParameters = imageLayoutParams;
                    aImageView.SetPadding(5, 5, 5, 5);
                    aLinLayout.AddView(aImageView);
                }
            }
        }

        /// <summary>
        /// Starts the whole sequence from the beginning. The intro, comparison area and icon row
        /// are hidden first, and each becomes visible again in its own step.
        /// </summary>
        private void PlayComparision(Comparision ComparisionData)
        {
            var items = GetComparisionItems();
            var linearlayout_intro = FindViewById<LinearLayout>(Resource.Id.linearlayoutintro);
            var comarisoncontainerlayuot = FindViewById<LinearLayout>(Resource.Id.comparisoncontainerlayuot); 
            linearlayout_intro.Visibility = ViewStates.Gone;
            comarisoncontainerlayuot.Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.bottomiconlayout).Visibility = ViewStates.Gone;
            var txtHeader = FindViewById<TextView>(Resource.Id.textviewcomparisonHeader);

            var headerText = Html.FromHtml(ComparisionData.HeaderText).ToString();

            txtHeader.Text = headerText;
            // The header audio plays only when both the audio file and the header text are
            // present. Otherwise the code goes straight to the paragraph step without a pause.
            if (!string.IsNullOrEmpty(ComparisionData.HeaderAudioFile) && !string.IsNullOrEmpty(headerText))
            {
                linearlayout_intro.Visibility = ViewStates.Visible;
                Utility.PlaySound(ComparisionData.HeaderAudioFile, () =>
                {
                    SetParagraphData(linearlayout_intro, comarisoncontainerlayuot, ComparisionData);

                });
            }
            else
            {
                SetParagraphData(linearlayout_intro, comarisoncontainerlayuot, ComparisionData);
            }
        }

        /// <summary>
        /// The paragraph text is shown if present; otherwise the intro area becomes Invisible and
        /// keeps its space. The item pairs start only in the paragraph audio's callback, so the
        /// sequence goes on only when ParagraphAudioFile is set.
        /// </summary>
        private void SetParagraphData(View ParaGraphview, View ContainerLayout,Comparision ComparisionData)
        {
            if (!string.IsNullOrEmpty(ComparisionData.ParagraphText))
            {
                FindViewById<TextView>(Resource.Id.textviewcomparisonParagraph).Text = (Html.FromHtml(ComparisionData.ParagraphText).ToString());
                ParaGraphview.Visibility = ViewStates.Visible;
            }
            else
            {
                ParaGraphview.Visibility = ViewStates.Invisible;
            }
            if (!string.IsNullOrEmpty(ComparisionData.ParagraphAudioFile))
            {
                Utility.PlaySound(ComparisionData.ParagraphAudioFile, () =>
                {
                    ParaGraphview.Visibility = ViewStates.Gone;
                    ContainerLayout.Visibility = ViewStates.Visible;

                    //ParaGraphView vanish
                    // comparison view shown
                        if (_ComparisionItems == null || _ComparisionItems.Count == 0)
                        {
                            _ComparisionItems = GetComparisionItems();
                        }
                        BuildiconsLinearLayout(_ComparisionItems);
                        // Takes the first two items as the opening pair. PlayView then follows the
                        // pairs from there.
                        var first = _ComparisionItems[0];var second=_ComparisionItems[1];
                        PlayView(_ComparisionItems, first, second);
                });

            }

        }

        protected override void OnCreate(Bundle savedInstanceState)
        {


            base.OnCreate(savedInstanceState);

            try
            {
              // Android requires the window feature to be requested before SetContentView, so this
              // order must stay.
              RequestWindowFeature(WindowFeatures.NoTitle); 
              SetContentView(Resource.Layout.Activity_Comparision);
                CommanAndroidClass.OnOrientationCheck(this);
                // With the cached AutoPlaySilds setting on, the screen stays awake while the
                // slides advance by themselves.
                if (Util.GetCachedItemValue<bool>("AutoPlaySilds"))
                {
                    Window.AddFlags(WindowManagerFlags.KeepScreenOn);
                } 
                LayoutLearningObjBack = FindViewById<LinearLayout>(Resource.Id.LayoutLearningObjBack);
                LayoutLearningObjNextArrow = FindViewById<LinearLayout>(Resource.Id.LayoutLearningObjNextArrow);

                PreviousArrow = FindViewById<ImageView>(Resource.Id.LearningObjBackArrow);
                NextArrow = FindViewById<ImageView>(Resource.Id.LearningObjArrowImage);
                TxtSlidingPageno = FindViewById<TextView>(Resource.Id.textviewLearningObj);
                FindViewById<TextView>(Resource.Id.textviewCourseName).Text = Util.selectedCourseName;
                Comparision data = GetComparision();
                if (data != null)
                {
                    // Shows the position as "current / total", for example "3 / 10" for slide 3 of
                    // 10 main contents.
                    TxtSlidingPageno.Text = data.currentSlideNumber.ToString() + " / " + Util.MainContentList.Count.ToString();
                }

                // When CommanAndroidClass.checkLanguage returns false, both arrows are mirrored
                // around the Y axis; otherwise their rotation is reset.
                if (!CommanAndroidClass.checkLanguage(this))
                {
                    PreviousArrow.RotationY = 180;
                    NextArrow.RotationY = 180;
                }
                else
                {
                    PreviousArrow.RotationY = 0;
                    NextArrow.RotationY = 0;
                }
                LinearLayout.LayoutParams imageLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                imageLayoutParams.SetMargins(0, 15, 0, 0);
                View view = LayoutInflater.Inflate(Resource.Layout.LearningObj_Layout, null);
                TxtLearningObjQue = view.FindViewById<TextView>(Resource.Id.textviewLearningObjQue);
                LinearLayout layoutPowerLearningObj = view.FindViewById<LinearLayout>(Resource.Id.layoutPowerLearningObj);
                LayoutLearningObjNextArrow.Click += LayoutNextArrow_Click;
                LayoutLearningObjBack.Click += LayoutBack_Click;
                BindSwipActions();

                ql.SetUp(this,  "", null, null);
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// A left-to-right swipe plays the next pair (for SwipIndex 3: items 4 and 5). A
        /// right-to-left swipe plays the previous pair (for SwipIndex 3: items 0 and 1). If an
        /// index falls outside the list, the exception is caught and the gesture does nothing, so
        /// swipes past either end are ignored.
        /// </summary>
        void BindSwipActions()
        {

            OnSwipLeftToRight += ((object sender, EventArgs e) =>
            {
                if (SwipIndex == -1) return;

                try
                {
                    var items = GetComparisionItems();
                    var ComparisionItem1 = items[SwipIndex + 1];
                    var ComparisionItem2 = items[SwipIndex + 2];
                    PlayView(items, ComparisionItem1, ComparisionItem2);
                }
                catch (Exception ex)
                {
                }
            });


            OnSwipRightToLeft += ((object sender, EventArgs e) =>
            {
                if (SwipIndex == -1) return;
                try
                {
                    var items = GetComparisionItems();
                    var ComparisionItem1 = items[SwipIndex - 3];
                    var ComparisionItem2 = items[SwipIndex - 2];
                    PlayView(items, ComparisionItem1, ComparisionItem2);
                }
                catch (Exception ex)
                {
                }
            });
        }
        /// <summary>
        /// In auto-play mode the comparison moves to the next slide by simulating a tap on the next
        /// arrow, so the tap-debounce check in LayoutNextArrow_Click still applies.
        /// </summary>
        private void onComparisionFinish()
        {
            if (Util.GetCachedItemValue<bool>("AutoPlaySilds"))
            {
                LayoutLearningObjNextArrow.CallOnClick();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Stops narration so audio does not keep playing, or fire callbacks, once the activity
            // is no longer in the foreground.
            Utility.StopSound();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();

            // Steps the global slide counter back by one, so a later GetComparision call targets
            // the previous slide.
            Util.selectedMainScreenCount--;
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            ql.SoundChange();
            SwipIndex = -1;
            // Clears both caches so the slide and its items are read again from SQLClient, and the
            // sequence restarts from the header each time the activity returns to the foreground.
            _Comparision = null; _ComparisionItems = null;
            PlayComparision(GetComparision());

        }

        private void LayoutBack_Click(object sender, EventArgs e)
        {
            // Ignores taps that come within Util.IntervelTime of the last accepted tap, measured
            // on the monotonic elapsed-real-time clock.
            if (SystemClock.ElapsedRealtime() - _LastClickTime < Util.IntervelTime)
            {
                return;
            }

            _LastClickTime = SystemClock.ElapsedRealtime();

            OnBackPressed();
        }


        private void LayoutNextArrow_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - _LastClickTime < Util.IntervelTime)
            {
                return;
            }

            _LastClickTime = SystemClock.ElapsedRealtime();

            if (GetComparision() != null)
            {
                try
                {
                    // The visited index is recorded and progress is sent with UpdateScorm on a
                    // separate thread. The surrounding try only covers creating and starting that
                    // thread, not the work done on it.
                    new Thread(new ThreadStart(delegate
                    {
                        Util.lstVisitSlideNumber.Add(GetComparision().currentIndex);

                        APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID),
                            Convert.ToInt32(Util.selectedCourseID), 0, GetComparision().currentIndex);

                    })).Start();
                }
                catch (Exception exc)
                {
                    Console.Error.WriteLine("Activity Next Click" + exc.Message);
                }
                // Moves to the next main content while one exists. For example, slide 4 of 5 opens
                // slide 5, but from slide 5, since 6 > 5, the course detail page opens instead.
                if (GetComparision().currentSlideNumber + 1 <= Util.MainContentList.Count)
                {
                    // Sets the global slide counter before opening the next screen, so that screen
                    // loads its content for the new slide number.
                    Util.selectedMainScreenCount = GetComparision().currentSlideNumber + 1;
                    var content = SQLClient.getInstance().nextMainContent(GetComparision().currentSlideNumber + 1, Convert.ToInt32(Util.selectedCourseID));
                    CommanAndroidClass.contentTablePush(this, content.Type);
                }
                else
                {
                    CommanAndroidClass.PageCourseDetail(this);
                }
            }
        }


    }
}
