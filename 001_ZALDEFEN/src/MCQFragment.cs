/*
 * Shows one single-choice question in an assessment pager and records the option picked.
 * OnCreateView chooses the question record from shared Util state and fills in the question text,
 * an optional picture and an optional description. It also builds one radio button for each
 * element of the OptionsTitle JSON array, and a tap stores that option's one-based number in
 * selectedAnswer. The submit button runs SubmitDone, which either shows self-evaluation feedback
 * or saves through GetData and then calls MainSlide on the host CommanAssesmentClass activity.
 * OnStart, OnResume and OnPause tie a QuickBottomTab and the question audio to the host activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Preferences;
using Android.Graphics;

using System;
using Android.Animation;
using Android.Content.PM;
using Android.Hardware;
using JavaObject = Java.Lang.Object;
using ZALDEFEN.Core;
using Newtonsoft.Json.Linq;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    public class MCQFragment : BaseFragment
    {
        /// <summary>
        /// Question record loaded in OnCreateView; it stays null when OnCreateView returns early.
        /// </summary>
        ZALDEFEN.Models.MCQ MCQObj;
        /// <summary>
        /// One-based number of the tapped option, where 0 means nothing has been tapped yet and
        /// SubmitDone rejects it. Tapping the option at index 2 sets it to 3.
        /// </summary>
        public int selectedAnswer;

        /// <summary>
        /// Bottom bar helper, bound to the host activity from OnStart until OnPause.
        /// </summary>
        QuickBottomTab ql = new QuickBottomTab();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.MCQ_QuestionPagerFragment, container, false);
            
            TextView txtQuestion = view.FindViewById<TextView>(Resource.Id.txtMCQPager_Question);
            TextView txtQuestionDemo = view.FindViewById<TextView>(Resource.Id.txtMCQPager_QuestionDemo);
            TextView txtcourse = view.FindViewById<TextView>(Resource.Id.CourseName);
            TextView txtDesc = view.FindViewById<TextView>(Resource.Id.txtDesc);

            LinearLayout scenarioimagell = view.FindViewById<LinearLayout>(Resource.Id.scenarioimagell);

            ImageView imgPager = view.FindViewById<ImageView>(Resource.Id.imgPager);

            // The description is hidden by default and shown again only when TemplatePara is
            // non-empty.
            txtDesc.Visibility = ViewStates.Gone;

            RelativeLayout mainQuestionll = view.FindViewById<RelativeLayout>(Resource.Id.ScenarioMainQuestionLayout);
            txtcourse.Text = ZALDEFEN.Core.Util.selectedCourseName; 
            mainQuestionll.Visibility = ViewStates.Gone;

            // A selectedScreenCount of -1 loads the main-content question by
            // selectedMainScreenCount. Any other value indexes GetAllSubContentList, and a null
            // list or an index past its end ends creation with no view.
            if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
            {
                MCQObj = ZALDEFEN.Core.SQLClient.getInstance().GetMCQMainList(ZALDEFEN.Core.Util.selectedMainScreenCount);
            }
            else if (ZALDEFEN.Core.Util.GetAllSubContentList != null && ZALDEFEN.Core.Util.GetAllSubContentList.Count > ZALDEFEN.Core.Util.selectedScreenCount)
            {
                MCQObj = ZALDEFEN.Core.SQLClient.getInstance().GetMCQ(ZALDEFEN.Core.Util.GetAllSubContentList[ZALDEFEN.Core.Util.selectedScreenCount].IndexId);
            }
            else
            {
                // Returning null leaves MCQObj unset; OnStart and OnResume allow for that.
                return null;
            }

            // OptionsTitle must parse as a JSON array, or JArray.Parse throws. Each element
            // becomes one radio button, so an empty array leaves nothing to pick.
            JArray jArray = JArray.Parse(MCQObj.OptionsTitle);

            RadioGroup rgrAnswer = view.FindViewById<RadioGroup>(Resource.Id.rgrMCQPager_Answer);
            Button btnSubmit = view.FindViewById<Button>(Resource.Id.btnMCQPager_Submit);
            // When Orientationflag reports false, the submit button gets a fixed 600 by 120 pixel
            // size in place of the layout's own.
            if (CommanAndroidClass.Orientationflag() == false)
            {
                LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(600, 120);
                btnSubmit.LayoutParameters = lp;
            }

            // A CourseLanguagePreference of "2" gives the English label; any other value, null
            // included, gives the other label.
            if (string.Equals(SharedPreferences.Instance.CourseLanguagePreference, "2"))
            {
                btnSubmit.Text = "SUBMIT";
            }
            else
            {
                btnSubmit.Text = "إرسال";
            }

            btnSubmit.Click += Submit_Click;

            // Text holding the "#cdata-section" key is parsed as a JSON object and the value under
            // that key is shown; anything else is shown as stored. JObject.Parse throws if such
            // text is not valid JSON.
            if (!string.IsNullOrEmpty(MCQObj.QuestionText) && MCQObj.QuestionText.Contains("#cdata-section"))
            {                    
                JObject jsonObj = (MCQObj.QuestionText != null) ? JObject.Parse(MCQObj.QuestionText) : new JObject();

                txtQuestion.Text = (string)jsonObj["#cdata-section"];
            }
            else
            {
                txtQuestion.Text = MCQObj.QuestionText;
            }

            // A picture takes the place of the question text: the text view is hidden and the
            // image is loaded by file name through Utility.GetCourseDrawable. Without a picture,
            // both the image and its container are hidden.
            if (!String.IsNullOrWhiteSpace(MCQObj.PictureFileName))
            {
                txtQuestion.Visibility = ViewStates.Gone;

                var fetch_path = ZALDEFEN.Core.Util.imagePath + MCQObj.PictureFileName + ZALDEFEN.Core.Util.imageExtension;
                imgPager.SetScaleType(ImageView.ScaleType.CenterCrop);
                imgPager.SetImageDrawable(Utility.GetCourseDrawable(MCQObj.PictureFileName, Context, ""));
            }
            else
            {
                imgPager.Visibility = ViewStates.Gone;
                scenarioimagell.Visibility = ViewStates.Gone;
            }

            // HTML in a plain description goes through Html.FromHtml and ToString, so only its
            // text is kept and its markup is dropped.
            if (!string.IsNullOrEmpty(MCQObj.TemplatePara))
            {
                txtDesc.Visibility = ViewStates.Visible;

                if (MCQObj.TemplatePara.Contains("#cdata-section"))
                {
                    JObject jsonObj = (MCQObj.TemplatePara != null) ? JObject.Parse(MCQObj.TemplatePara) : new JObject();

                    txtDesc.Text = (string)jsonObj["#cdata-section"];
                }
                else
                {
                    txtDesc.Text = Android.Text.Html.FromHtml(MCQObj.TemplatePara).ToString();
                }
            }

            // Buttons are built with the current activity from CrossCurrentActivity as their
            // context.
            for (int i = 0; i < jArray.Count; i++)
            {
                RadioButton btnOption = new RadioButton(CrossCurrentActivity.Current.Activity);
                btnOption.SetButtonDrawable(CrossCurrentActivity.Current.Activity.Resources.GetDrawable(Resource.Drawable.radio));
                btnOption.SetPaddingRelative(15, 30, 15, 30);
                LinearLayout.LayoutParams mLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

                mLayoutParams.SetMargins(0, 20, 0, 0);
                mLayoutParams.Gravity = GravityFlags.Center;
                btnOption.LayoutParameters = mLayoutParams;
                btnOption.SetTextColor(Resources.GetColor(Resource.Color.Mcq_pager_popup_border_text));
                if (jArray[i] != null)
                {
                    if (jArray[i].ToString().Contains("#cdata-section"))
                    {
                        JObject jsonObj = (jArray[i] != null) ? JObject.Parse(jArray[i].ToString()) : new JObject();

                        btnOption.Text = (string)jsonObj["#cdata-section"];
                    }
                    else
                    {
                        btnOption.Text = jArray[i].ToString();
                    }
                }
                rgrAnswer.AddView(btnOption);
                // The id is the option's zero-based index and is set after the button joins the
                // RadioGroup. The click handler adds 1 to it, so the first option records 1.
                btnOption.Id = i;
                btnOption.Click += delegate (object sender, EventArgs e)
                {
                    RadioButton button = (RadioButton)sender;
                    button.Checked = true;
                    selectedAnswer = button.Id + 1;
                };
            }

            int pxForRbImage = (int)CommanAndroidClass.ConvertDpToPixel(20);

            LinearLayout.LayoutParams rb_params = new LinearLayout.LayoutParams(pxForRbImage, pxForRbImage);
            rb_params.SetMargins(10, 7, 10, 7);
            LinearLayout.LayoutParams txt_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // SoundChange runs first; the question audio plays only when a question was loaded.
            ql.SoundChange();

            if (MCQObj != null)
            {
                Utility.PlaySound(MCQObj.AudioFileName, null);
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            // Undoes what OnStart set up on the host. The cast throws InvalidCastException if the
            // host is not a CommanAssesmentClass.
            ql.SetUpRemove((CommanAssesmentClass)this.Activity);
        }

        public override void OnStart()
        {
            base.OnStart();
            // The null-conditional passes a null audio name when OnCreateView returned early.
            ql.SetUp((CommanAssesmentClass)this.Activity, MCQObj?.AudioFileName, null, null);
        }

        private void Submit_Click(Object sender, EventArgs e)
        {
            SubmitDone();
        }

        /// <summary>
        /// In self-evaluation mode a valid choice enables the next arrow and shows its feedback;
        /// nothing is saved and the slide stays.
        /// </summary>
        void SubmitDone()
        {
            try
            {
                // Both modes require selectedAnswer above 0; otherwise a toast asks for an answer
                // and nothing else changes.
                if (MCQObj.TemplateMode == Util.SelfEvaluationTemplateMode)
                {
                    if (selectedAnswer > 0)
                    {
                        ((CommanAssesmentClass)this.Activity).LayoutCommanNextArrow.Enabled = true;
                        ((CommanAssesmentClass)this.Activity)._currentindex = MCQObj.currentIndex;
                        // The pick goes to SelfEvaluationHelper as a string, for example "3" for
                        // the third option. No callback is passed, so closing the dialog leaves
                        // the slide as it is.
                        DialogHelper.ShowFeedBackDialog(this.Activity, SelfEvaluationHelper.IsAnswerCorrect(MCQObj, selectedAnswer.ToString()));
                    }
                    else
                    {
                        Toast.MakeText(CrossCurrentActivity.Current.Activity, "Please Fill Your Answer", ToastLength.Short).Show();
                    }
                }
                else
                {
                    if (selectedAnswer > 0)
                    {
                        // The answer is recorded before MainSlide is called with the question's
                        // currentIndex.
                        GetData();
                        ((CommanAssesmentClass)this.Activity).MainSlide(MCQObj.currentIndex);
                    }
                    else
                    {
                        Toast.MakeText(CrossCurrentActivity.Current.Activity, "Please Select Your Answer", ToastLength.Short).Show();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception on the submit path, including the activity cast and the storage
                // calls, is written to standard error and swallowed, so the user sees no message.
                Console.Error.WriteLine(ex);
            }
        }

        void GetData()
        {
            // A selectedScreenCount of -1 records under "Main"; otherwise fromPostAssessment
            // chooses between "Post Assessment" and "Pre Assessment". The type is "MCQ-Scenario"
            // in every branch.
            if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
            {
                // Rows are matched by course, category, type and question text. An existing row is updated
                // locally; otherwise the result goes out through the API client.
                if (ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(MCQObj.CourseId, "Main", "MCQ-Scenario", MCQObj.QuestionText).Count > 0)
                {
                    ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(MCQObj.CourseId, "Main", "MCQ-Scenario", MCQObj.QuestionText, selectedAnswer.ToString());
                }
                else
                {
                    // MCQObj.QuestionAnswer is sent unchanged, followed by the picked number as a
                    // string and the cached UserID.
                    ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(
                    MCQObj.QuestionAnswer, selectedAnswer.ToString(),
                   MCQObj.QuestionText, MCQObj.CourseId, ZALDEFEN.Core.Util.GetCachedItemValue<int>("UserID"), "Main", "MCQ-Scenario");
                }
            }
            else
            {
                if (ZALDEFEN.Core.Util.fromPostAssessment == true)
                {
                    if (ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(MCQObj.CourseId, "Post Assessment", "MCQ-Scenario", MCQObj.QuestionText).Count > 0)
                    {
                        ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(MCQObj.CourseId, "Post Assessment", "MCQ-Scenario", MCQObj.QuestionText, selectedAnswer.ToString());
                    }
                    else
                    {
                        ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(
                      MCQObj.QuestionAnswer, selectedAnswer.ToString(),
                     MCQObj.QuestionText, MCQObj.CourseId, ZALDEFEN.Core.Util.GetCachedItemValue<int>("UserID"), "Post Assessment", "MCQ-Scenario");
                    }
                }
                else
                {
                    if (ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(MCQObj.CourseId, "Pre Assessment", "MCQ-Scenario", MCQObj.QuestionText).Count > 0)
                    {
                        ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(MCQObj.CourseId, "Pre Assessment", "MCQ-Scenario", MCQObj.QuestionText, selectedAnswer.ToString());
                    }
                    else
                    {
                        ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(
                        MCQObj.QuestionAnswer, selectedAnswer.ToString(),
                       MCQObj.QuestionText, MCQObj.CourseId, ZALDEFEN.Core.Util.GetCachedItemValue<int>("UserID"), "Pre Assessment", "MCQ-Scenario");

                    }
                }
            }
        }
    }
}
