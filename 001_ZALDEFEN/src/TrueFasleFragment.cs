/*
 * Shows one two-choice question and records which of its two buttons was pressed. OnCreateView
 * loads the record from shared Util state and inflates a second layout holding the title, the
 * question and both buttons. It fills that layout, putting Option1 on the true button and Option2
 * on the false button, and adds it to LayoutAddition. Outside self-evaluation, a press sends "1"
 * or "2" to GetData, which updates or inserts the result, disables both buttons and calls
 * MainSlide on the host CommanAssesmentClass. In self-evaluation mode, a press goes through answer
 * to a feedback dialog, and GetData then only enables the host's next arrow. OnPause re-enables
 * the buttons, and the lifecycle methods tie a QuickBottomTab and the question audio to the host.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Plugin.Connectivity;
using Com.Nostra13.Universalimageloader.Core;
using Java.IO;
using Android.Graphics;
using System.Web;
using System;
using ZALDEFEN.Core;
using JavaObject = Java.Lang.Object;
using Newtonsoft.Json.Linq;
using ZALDEFEN.Models;
using Plugin.CurrentActivity;
using System.Linq;
using Android.Text;

namespace ZALDEFEN
{
    public class TrueFasleFragment : BaseFragment
    {
        /// <summary>
        /// Loaded in OnCreateView and read by both click handlers, by GetData, by answer and by
        /// OnStart.
        /// </summary>
        ZALDEFEN.Models.TrueFalse TrueFalseObj;
        /// <summary>
        /// Kept as fields because GetData disables them and OnPause enables them again.
        /// </summary>
        Button imgTrueFalsePagerTrue;
        Button imgTrueFalsePagerFalse;
        public bool isFromCommanCourse = false;

        QuickBottomTab ql = new QuickBottomTab();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.TrueFalsePagerFragment, container, false);
            LinearLayout LayoutAddition = view.FindViewById<LinearLayout>(Resource.Id.LayoutAddition);
            TextView txtTrueFalseCourse = view.FindViewById<TextView>(Resource.Id.CourseName);
            (view.FindViewById<RelativeLayout>(Resource.Id.ScenarioMainQuestionLayout)).Visibility=ViewStates.Gone;
            txtTrueFalseCourse.SetText(ZALDEFEN.Core.Util.selectedCourseName, TextView.BufferType.Normal);
            ZALDEFEN.Core.SQLClient.getInstance().GetAllTrueFalseList();

            // A value of -1 loads the main-content question by course id and
            // selectedMainScreenCount; any other value is used as an index into
            // GetAllSubContentList.
            if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
            {
                TrueFalseObj = ZALDEFEN.Core.SQLClient.getInstance().GetTrueFalseMainList(Convert.ToInt32(ZALDEFEN.Core.Util.selectedCourseID), ZALDEFEN.Core.Util.selectedMainScreenCount);
            }
            else
            {
                TrueFalseObj = ZALDEFEN.Core.SQLClient.getInstance().GetTrueFalse(ZALDEFEN.Core.Util.GetAllSubContentList[ZALDEFEN.Core.Util.selectedScreenCount].IndexId);
            }

            // Inflated without a parent, filled in below, and then added to LayoutAddition.
            View content = inflater.Inflate(Resource.Layout.TrueFalsePagerLinearLayout, null);

            imgTrueFalsePagerTrue = content.FindViewById<Button>(Resource.Id.imgTrueFalsePagerTrue);
            imgTrueFalsePagerFalse = content.FindViewById<Button>(Resource.Id.imgTrueFalsePagerFalse);

            TextView txtTitle = content.FindViewById<TextView>(Resource.Id.txtTrueFalsePagerTitle);

            TextView txtTitlevalue = content.FindViewById<TextView>(Resource.Id.txtTrueFalsePagerTitlevalue);
            // When Orientationflag reports false, both buttons get a fixed 550 by 120 pixel size,
            // and the true button gets a 7-pixel end margin.
            if (CommanAndroidClass.Orientationflag() == false)
            {
                LinearLayout.LayoutParams lp1 = new LinearLayout.LayoutParams(550, 120);
                lp1.MarginEnd = 7;

                imgTrueFalsePagerTrue.LayoutParameters = lp1;
                LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(550, 120);
                imgTrueFalsePagerFalse.LayoutParameters = lp;
            }

            // Every text field here follows the same rule. An empty value keeps the layout's
            // default text. A value holding "#cdata-section" is parsed as a JSON object and the
            // value under that key is shown. Anything else is shown as stored.
            if (!string.IsNullOrEmpty(TrueFalseObj.TemplatePara))
            {
                if (TrueFalseObj.TemplatePara.Contains("#cdata-section"))
                {
                    JObject jsonObj = (TrueFalseObj.TemplatePara != null) ? JObject.Parse(TrueFalseObj.TemplatePara) : new JObject();

                    txtTitle.Text = (string)jsonObj["#cdata-section"];
                }
                else
                {
                    txtTitle.Text = TrueFalseObj.TemplatePara;
                }
            }

            if (!string.IsNullOrEmpty(TrueFalseObj.QuestionText))
            {
                if (TrueFalseObj.QuestionText.Contains("#cdata-section"))
                {
                    JObject jsonObj = (TrueFalseObj.QuestionText != null) ? JObject.Parse(TrueFalseObj.QuestionText) : new JObject();

                    txtTitlevalue.Text = (string)jsonObj["#cdata-section"];
                }
                else
                {
                    txtTitlevalue.Text = TrueFalseObj.QuestionText;
                }
            }

            LayoutAddition.AddView(content);

            if (!string.IsNullOrEmpty(TrueFalseObj.Option2))
            {
                if (TrueFalseObj.Option2.Contains("#cdata-section"))
                {
                    JObject jsonObj = (TrueFalseObj.Option2 != null) ? JObject.Parse(TrueFalseObj.Option2) : new JObject();

                    imgTrueFalsePagerFalse.Text = (string)jsonObj["#cdata-section"];
                }
                else
                {
                    imgTrueFalsePagerFalse.Text = TrueFalseObj.Option2;
                }
            }

            if (!string.IsNullOrEmpty(TrueFalseObj.Option1))
            {
                if (TrueFalseObj.Option1.Contains("#cdata-section"))
                {
                    JObject jsonObj = (TrueFalseObj.Option1 != null) ? JObject.Parse(TrueFalseObj.Option1) : new JObject();

                    imgTrueFalsePagerTrue.Text = (string)jsonObj["#cdata-section"];
                }
                else
                {
                    imgTrueFalsePagerTrue.Text = TrueFalseObj.Option1;
                }
            }

            // The false button always answers "2" and the true button always answers "1". Both
            // non-self-evaluation branches make the same call, because GetData picks the category
            // itself.
            imgTrueFalsePagerFalse.Click += delegate
            {
                if (TrueFalseObj.TemplateMode == Util.SelfEvaluationTemplateMode)
                {
                    answer(2);
                }
                else if (ZALDEFEN.Core.Util.fromPostAssessment == true)
                {
                    GetData("2");
                }
                else
                {
                    GetData("2");
                }
            };

            imgTrueFalsePagerTrue.Click += delegate
            {
                if (TrueFalseObj.TemplateMode == Util.SelfEvaluationTemplateMode)
                {
                    answer(1);
                }
                else if (ZALDEFEN.Core.Util.fromPostAssessment == true)
                {
                    GetData("1");
                }
                else
                {
                    GetData("1");
                }
            };

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            ql.SoundChange();

            if (TrueFalseObj != null)
            {
                Utility.PlaySound(TrueFalseObj.AudioFileName, null);
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            // Re-enables the buttons that GetData disabled, so the question can be answered again
            // when the slide comes back.
            imgTrueFalsePagerTrue.Enabled = true;
            imgTrueFalsePagerFalse.Enabled = true;

            ql.SetUpRemove((CommanAssesmentClass)this.Activity);
        }

        public override void OnStart()
        {
            base.OnStart();
            ql.SetUp((CommanAssesmentClass)this.Activity, TrueFalseObj.AudioFileName, null, null);
        }
        void GetData(string id)
        {
            // Self-evaluation returns early: only the next arrow and the host's current index
            // change. Nothing is saved, the buttons stay enabled and MainSlide is not called.
            if (TrueFalseObj.TemplateMode == Util.SelfEvaluationTemplateMode)
            {
                
                ((CommanAssesmentClass)this.Activity).LayoutCommanNextArrow.Enabled = true;
                ((CommanAssesmentClass)this.Activity)._currentindex = TrueFalseObj.currentIndex;
                return;
            }
            else if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
            {
                // An existing row for this course, category, type and question text is updated locally;
                // otherwise a new result goes through the API client.
                if (ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(TrueFalseObj.CourseId, "Main", "True-False", TrueFalseObj.QuestionText).Count > 0)
                {
                    ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(TrueFalseObj.CourseId, "Main", "True-False", TrueFalseObj.QuestionText, id);
                }
                else
                {
                    // QuestionAnswer is converted with ToString and sent with the pressed id and
                    // the cached UserID.
                    APIClient.getInstance().InsertScoreResult(
                    TrueFalseObj.QuestionAnswer.ToString(), id,
                   TrueFalseObj.QuestionText, TrueFalseObj.CourseId, ZALDEFEN.Core.Util.GetCachedItemValue<int>("UserID"), "Main", "True-False");


                }
            }
            else
            {               
                // Outside the main content, fromPostAssessment chooses "Post Assessment" over "Pre
                // Assessment". The type is "True-False" in every branch.
                if (ZALDEFEN.Core.Util.fromPostAssessment == true)
                {
                    if (ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(TrueFalseObj.CourseId, "Post Assessment", "True-False", TrueFalseObj.QuestionText).Count > 0)
                    {
                        ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(TrueFalseObj.CourseId, "Post Assessment", "True-False", TrueFalseObj.QuestionText, id);
                    }
                    else
                    {
                        ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(
                        TrueFalseObj.QuestionAnswer.ToString(), id,
                       TrueFalseObj.QuestionText, TrueFalseObj.CourseId, ZALDEFEN.Core.Util.GetCachedItemValue<int>("UserID"), "Post Assessment", "True-False");

                    }
                }
                else
                {
                    if (ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(TrueFalseObj.CourseId, "Pre Assessment", "True-False", TrueFalseObj.QuestionText).Count > 0)
                    {
                        ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(TrueFalseObj.CourseId, "Pre Assessment", "True-False", TrueFalseObj.QuestionText, id);
                    }
                    else
                    {
                        ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(
                        TrueFalseObj.QuestionAnswer.ToString(), id,
                       TrueFalseObj.QuestionText, TrueFalseObj.CourseId, ZALDEFEN.Core.Util.GetCachedItemValue<int>("UserID"), "Pre Assessment", "True-False");

                    }
                }
            }

            // A disabled button ignores taps, so a second press cannot record again while the
            // slide changes.
            imgTrueFalsePagerTrue.Enabled = false;
            imgTrueFalsePagerFalse.Enabled = false;

            ((CommanAssesmentClass)this.Activity).MainSlide(TrueFalseObj.currentIndex);
        }

        void answer(int answer)
        {
            // The pressed number, 1 or 2, is checked by SelfEvaluationHelper. The dialog's
            // callback hands its value to GetData, which in this mode only enables the next arrow
            // and sets the current index.
            Feedback feedback = SelfEvaluationHelper.IsAnswerCorrect(TrueFalseObj, answer);

            DialogHelper.ShowFeedBackDialog(this.Activity, feedback, (ans) =>
            {
                GetData(ans);
            }, null);
        }
    }

}
