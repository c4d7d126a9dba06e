/*
 * Shows one question that allows several picks and records the set of options chosen. OnCreateView
 * loads the question record from shared Util state and turns each element of the OptionsTitle JSON
 * array into a tappable text view. Each tap adds the option's one-based number to answerLst and
 * highlights that view. The no button clears all picks and restores every option's colours. The
 * yes button submits through SubmitTrueDataClick, which either shows self-evaluation feedback or
 * saves through GetData, and in both cases calls MainSlide on the host CommanAssesmentClass with
 * the question's currentIndex. OnStart, OnResume and OnPause tie a QuickBottomTab and the question
 * audio to the host activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Preferences;

using System;
using System.Collections.Generic;
using Android.Animation;
using JavaObject = Java.Lang.Object;

using Android.Content.PM;
using Android.Hardware;
using Android.Graphics;
using ZALDEFEN.Core;
using Newtonsoft.Json.Linq;
using Android.Graphics.Drawables;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    public class MmcqPagerFragment : BaseFragment
    {
        /// <summary>
        /// Loaded in OnCreateView; OnStart reads its AudioFileName, so it has to be set by then.
        /// </summary>
        ZALDEFEN.Models.MMCQ MMCQObj;

        /// <summary>
        /// One-based option numbers, each once and kept in ascending order whatever the tap order.
        /// </summary>
        List<string> answerLst = new List<string>();
        /// <summary>
        /// Bottom bar helper, bound to the host activity from OnStart until OnPause.
        /// </summary>
        QuickBottomTab ql = new QuickBottomTab();
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.MMCQ_QuestionPagerFragment, container, false);

            TextView pagerQuestion = view.FindViewById<TextView>(Resource.Id.MMCQ_PagerQuestion_TxtView);
            TextView coursename_tv = view.FindViewById<TextView>(Resource.Id.CourseName);

            // A value of -1 loads the main-content question by course id and
            // selectedMainScreenCount. Any other value indexes GetAllSubContentList directly, so
            // it has to be a valid index there.
            if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
            {
                MMCQObj = ZALDEFEN.Core.SQLClient.getInstance().GetMMCQMainList(Convert.ToInt32(ZALDEFEN.Core.Util.selectedCourseID), ZALDEFEN.Core.Util.selectedMainScreenCount);
            }
            else
            {
                MMCQObj = ZALDEFEN.Core.SQLClient.getInstance().GetMMCQ(ZALDEFEN.Core.Util.GetAllSubContentList[ZALDEFEN.Core.Util.selectedScreenCount].IndexId);
            }

            // OptionsTitle must parse as a JSON array. With an empty array no options are built,
            // and the yes button can only show its toast.
            JArray optionItems = JArray.Parse(MMCQObj.OptionsTitle);

            view.FindViewById<RelativeLayout>(Resource.Id.ScenarioMainQuestionLayout).Visibility = ViewStates.Gone;

            coursename_tv.Text = ZALDEFEN.Core.Util.selectedCourseName;
            // The question text is shown as stored, without the "#cdata-section" handling used for
            // the options.
            pagerQuestion.Text = MMCQObj.QuestionText;

            LinearLayout optionsLayout = view.FindViewById<LinearLayout>(Resource.Id.MMCQ_PagerOptionTitle_Layout);
            Button button_yes = view.FindViewById<Button>(Resource.Id.MMCQ_Pager_Yes);
            Button button_no = view.FindViewById<Button>(Resource.Id.MMCQ_Pager_no);

            // When Orientationflag reports false, both buttons get a fixed 550 by 120 pixel size,
            // with a 7-pixel end margin on the yes button.
            if (CommanAndroidClass.Orientationflag() == false)
            {
                LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(550, 120);
                lp.MarginEnd = 7;
                button_yes.LayoutParameters = lp;
                LinearLayout.LayoutParams lp1 = new LinearLayout.LayoutParams(550, 120);
                button_no.LayoutParameters = lp1;
            }

            // One LayoutParams object serves every option view, giving full width, a 20-pixel top
            // margin and centred gravity.
            LinearLayout.LayoutParams mLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

            mLayoutParams.SetMargins(0, 20, 0, 0);
            mLayoutParams.Gravity = GravityFlags.Center;

            int count = optionItems.Count;
            // Holds each option view by index so the no button can reset them all later.
            TextView[] txtopt = new TextView[count];
            for (int i = 0; i < optionItems.Count; i++)
            {
                TextView optionView = new TextView(CrossCurrentActivity.Current.Activity);
                optionView.SetPaddingRelative(15, 20, 15, 20);
                optionView.Gravity = GravityFlags.Center;
                optionView.SetBackgroundColor(Resources.GetColor(Resource.Color.mcq_pager_popup_border));
                optionView.LayoutParameters = mLayoutParams;
                optionView.SetTextColor(Resources.GetColor(Resource.Color.mcq_pager_text_color));
                string txt = string.Empty;
                // An empty element gives an empty label. An element holding "#cdata-section" is
                // parsed as a JSON object, and its value under that key becomes the label.
                if (!string.IsNullOrEmpty(optionItems[i].ToString()))
                {
                    if (optionItems[i].ToString().Contains("#cdata-section"))
                    {
                        JObject jsonObj = (optionItems[i] != null) ? JObject.Parse(optionItems[i].ToString()) : new JObject();

                        txt = jsonObj["#cdata-section"].ToString();
                    }
                    else
                    {
                        txt = optionItems[i].ToString();
                    }
                }

                optionView.Text = txt;

                optionsLayout.AddView(optionView);

                txtopt[i] = optionView;
                // The id is the zero-based index, and the handler adds 1 to it, so the first
                // option is stored as "1".
                optionView.Id = i;

                optionView.Click += delegate (object sender, EventArgs e)
                {
                    TextView button = (TextView)sender;
                    // A repeat tap adds nothing, and tapping again never removes a pick. Sort
                    // compares the numbers as strings, so picks 2 and 10 are kept in the order
                    // "10", "2".
                    if (!answerLst.Contains((button.Id + 1).ToString())) { answerLst.Add((button.Id + 1).ToString()); answerLst.Sort(); }
                    button.SetBackgroundColor(Resources.GetColor(Resource.Color.mcq_pager_selected));
                };
            }
                      
            button_no.Click += delegate
            {
                // Clears both the picks and the highlight on every option, so the selection can
                // start over.
                answerLst.Clear();
                for (int i=0; optionItems.Count> i; i++)
                {
                    txtopt[i].SetBackgroundColor(Resources.GetColor(Resource.Color.mcq_pager_popup_border));
                    txtopt[i].SetTextColor(Resources.GetColor(Resource.Color.mcq_pager_text_color));
                }
            };

            
            button_yes.Click +=OnTrue_Click;
            return view;
        }

        public override void OnPause()
        {
            base.OnPause();

            ql.SetUpRemove((CommanAssesmentClass)this.Activity);
        }

        public override void OnResume()
        {
            base.OnResume();
            ql.SoundChange();

            if (MMCQObj != null)
            {
                Utility.PlaySound(MMCQObj.AudioFileName, null);
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            ql.SetUp((CommanAssesmentClass)this.Activity, MMCQObj.AudioFileName, null, null);
        }

        private void OnTrue_Click(object sender, EventArgs e)
        {
            SubmitTrueDataClick();            
        }

        void SubmitTrueDataClick()
        {
            try
            {
                // Both modes require at least one pick; with an empty answerLst only a toast is
                // shown.
                if (MMCQObj.TemplateMode == Util.SelfEvaluationTemplateMode)
                {
                    if (answerLst.Count > 0)
                    {
                        ((CommanAssesmentClass)this.Activity).LayoutCommanNextArrow.Enabled = true;
                        ((CommanAssesmentClass)this.Activity)._currentindex = MMCQObj.currentIndex;

                        // feedback for self evaluation
                        ZALDEFEN.Models.Feedback feedback = SelfEvaluationHelper.IsAnswerCorrect(MMCQObj, answerLst);

                        // Nothing is saved in this mode. MainSlide runs inside the dialog's
                        // callback, so the slide changes only once the dialog calls back.
                        DialogHelper.ShowFeedBackDialog(this.Activity, feedback, (ans) => {
                            ((CommanAssesmentClass)this.Activity).MainSlide(MMCQObj.currentIndex);
                        }, null);
                    }
                    else
                    {
                        Toast.MakeText(CrossCurrentActivity.Current.Activity, "Please Fill Your Answer", ToastLength.Short).Show();
                    }
                }
                else
                {
                    if (answerLst.Count > 0)
                    {
                        // Picks are saved first, and MainSlide is called afterwards.
                        GetData();

                        ((CommanAssesmentClass)this.Activity).MainSlide(MMCQObj.currentIndex);
                    }
                    else
                    {
                        Toast.MakeText(CrossCurrentActivity.Current.Activity, "Please Select At Least One Answer", ToastLength.Short).Show();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception on the submit path, the activity cast included, is written to
                // standard error and not shown to the user.
                Console.Error.WriteLine(ex);
            }
        }

        /// <summary>
        /// Picks are saved as one comma-joined string in ascending order; picks 3 then 1 give "1,3".
        /// </summary>
        void GetData()
        {
            // The category follows the screen source: a selectedScreenCount of -1 gives "Main",
            // and otherwise the fromPostAssessment flag decides between the two assessment
            // categories. The type is "MMCQ-Scenario" in every branch.
            if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
            {
                // The same course, category, type and question-text match chooses between a local update and an
                // insert through the API client, in the Main, Post or Pre category.
                if (ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(MMCQObj.CourseId, "Main", "MMCQ-Scenario", MMCQObj.QuestionText).Count > 0)
                {
                    ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(MMCQObj.CourseId, "Main", "MMCQ-Scenario", MMCQObj.QuestionText, string.Join(",", answerLst.ToArray()));
                }
                else
                {
                    // QuestionAnswer is sent unchanged, next to the joined picks and the cached
                    // UserID.
                    ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(
                    MMCQObj.QuestionAnswer, string.Join(",", answerLst.ToArray()),
                   MMCQObj.QuestionText, MMCQObj.CourseId, ZALDEFEN.Core.Util.GetCachedItemValue<int>("UserID"), "Main", "MMCQ-Scenario");
                }
            }
            else
            {
                if (ZALDEFEN.Core.Util.fromPostAssessment == true)
                {
                    if (ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(MMCQObj.CourseId, "Post Assessment", "MMCQ-Scenario", MMCQObj.QuestionText).Count > 0)
                    {
                        ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(MMCQObj.CourseId, "Post Assessment", "MMCQ-Scenario", MMCQObj.QuestionText, string.Join(",", answerLst.ToArray()));
                    }
                    else
                    {
                        ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(
                        MMCQObj.QuestionAnswer, string.Join(",", answerLst.ToArray()),
                       MMCQObj.QuestionText, MMCQObj.CourseId, ZALDEFEN.Core.Util.GetCachedItemValue<int>("UserID"), "Post Assessment", "MMCQ-Scenario");

                    }
                }
                else
                {
                    if (ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(MMCQObj.CourseId, "Pre Assessment", "MMCQ-Scenario", MMCQObj.QuestionText).Count > 0)
                    {
                        ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(MMCQObj.CourseId, "Pre Assessment", "MMCQ-Scenario", MMCQObj.QuestionText, string.Join(",", answerLst.ToArray()));
                    }
                    else
                    {
                        ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(
                        MMCQObj.QuestionAnswer, string.Join(",", answerLst.ToArray()),
                       MMCQObj.QuestionText, MMCQObj.CourseId, ZALDEFEN.Core.Util.GetCachedItemValue<int>("UserID"), "Pre Assessment", "MMCQ-Scenario");

                    }
                }
            }
        }
    }
}
