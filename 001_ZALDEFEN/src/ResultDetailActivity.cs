/*
 * Shows the detail of one answered assessment question: the question, the user's answer, the right
 * answer and a right/wrong verdict. The selected result comes from the shared Util.srSelected.
 * Util.fromPostAssessment decides whether the question detail is read from the pre-assessment or
 * final-assessment data in SQLClient. Each question type stores its answers differently, so each
 * branch turns stored indexes into option text and unwraps options kept as JSON objects under a
 * "#cdata-section" key. The verdict is a plain comparison of the two displayed strings.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Core;
using Newtonsoft.Json.Linq;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]          
    public class ResultDetailActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            RequestWindowFeature(WindowFeatures.NoTitle);

            CommanAndroidClass.OnOrientationCheck(this);

            SetContentView(Resource.Layout.resultDetail);

            TrueFalse trueFalseDetail = null;
            FillInBlanks fillInBlanksDetail = null;
            MMCQ mmcqDetail = null;
            MCQ mcqDetail = null;           

            LinearLayout BackLayout = FindViewById<LinearLayout>(Resource.Id.backLayout);
            TextView QuestionText = FindViewById<TextView>(Resource.Id.QuestionText);
            TextView QuestionParagraph = FindViewById<TextView>(Resource.Id.QuestionParagraph);
            TextView UserAnswer = FindViewById<TextView>(Resource.Id.UserAnswer);
            TextView RightAsnwer = FindViewById<TextView>(Resource.Id.RightAsnwer);
            TextView IsRight = FindViewById<TextView>(Resource.Id.txtisright);
            ImageView IvBack = FindViewById<ImageView>(Resource.Id.resultDetail_backImage);
            LinearLayout SeperatorLayout = FindViewById<LinearLayout>(Resource.Id.seperatorlayout);
            // The back image is turned 180 degrees when checkLanguage answers false.
            IvBack.Rotation = !CommanAndroidClass.checkLanguage(this) ? 180 : 0;

            var sResult = Util.srSelected;
            
            // This string is passed to every detail lookup below; "FinalAssessment" is used only
            // when Util.fromPostAssessment is set.
            var type = "PreAssessment";
            if (Util.fromPostAssessment)
                type = "FinalAssessment";

            // Only the detail for the matching type is fetched. A Type outside these four strings
            // leaves all four details null and matches none of the branches below, so the verdict
            // compares the answer fields as the layout left them.
            switch (sResult.Type)
            {
                case "True-False":
                    trueFalseDetail = SQLClient.getInstance().GetTrueFalseDetail(sResult.QuestionText, type, sResult.courseId);
                    break;
                case "FillInTheBlanks":
                    fillInBlanksDetail = SQLClient.getInstance().GetFillInBlanksDetail(sResult.QuestionText, type, sResult.courseId);
                    break;
                case "MMCQ-Scenario":
                    mmcqDetail = SQLClient.getInstance().GetMMCQDetail(sResult.QuestionText, type, sResult.courseId);
                    break;
                case "MCQ-Scenario":
                    mcqDetail = SQLClient.getInstance().GetMCQDetail(sResult.QuestionText, type, sResult.courseId);
                    break;
            }

            if (sResult.Type == "True-False")
            {
                QuestionText.Text = trueFalseDetail.QuestionText;
                QuestionParagraph.Text = trueFalseDetail.TemplatePara;

                // Each option is either plain text or a JSON object whose "#cdata-section" value
                // holds the text; both forms are reduced to plain text before display.
                string option1 = "",option2 ="";
                if (!string.IsNullOrEmpty(trueFalseDetail.Option1))
                {
                    if (trueFalseDetail.Option1.Contains("#cdata-section"))
                        option1 = JObject.Parse(trueFalseDetail.Option1)["#cdata-section"].ToString();
                    else
                        option1 = trueFalseDetail.Option1;
                } if (!string.IsNullOrEmpty(trueFalseDetail.Option2))
                {
                    if (trueFalseDetail.Option2.Contains("#cdata-section"))
                        option2 = JObject.Parse(trueFalseDetail.Option2)["#cdata-section"].ToString();
                    else
                        option2 = trueFalseDetail.Option2;
                }

                // The user's answer is the string "1" or "2", while the stored right answer is the
                // integer 1 or 2; any other value leaves that field unset.
                if (sResult.UserAnswer == "1")
                    UserAnswer.Text = option1;
                else if (sResult.UserAnswer == "2")
                    UserAnswer.Text = option2;
                
                if (trueFalseDetail.QuestionAnswer == 1) //true
                    RightAsnwer.Text = option1;
                else if (trueFalseDetail.QuestionAnswer == 2)
                    RightAsnwer.Text = option2;
            }
            else if (sResult.Type == "FillInTheBlanks")
            {
                QuestionText.Text = fillInBlanksDetail.QuestionText;
                QuestionParagraph.Text = fillInBlanksDetail.OptionsTitle;
                // DragItem is a JSON array of option texts. QuestionAnswer is a comma list of 0/1
                // flags, and the index of the first 1 marks the right option; for example, "0,0,1"
                // gives option_right 2.
                var optionTitle = JArray.Parse(fillInBlanksDetail.DragItem);
                int option_right = -1;
                var answer_array = sResult.QuestionAnswer.Split(',');
                for (int i = 0; i < answer_array.Length; i++)
                {
                    if (Convert.ToInt32(answer_array[i]) == 1)
                    {
                        option_right = i;
                        break;
                    }
                }

                // Here UserAnswer is a zero-based index into DragItem, so "2" selects the third
                // item, unlike the one-based indexes of the scenario types.
                UserAnswer.Text = optionTitle[Convert.ToInt32(sResult.UserAnswer)].ToString();
                // The element's text is put into the TextView first, then replaced by its
                // "#cdata-section" value when it contains that key.
                var tAnswer = UserAnswer.Text;
                if (!string.IsNullOrEmpty(UserAnswer.Text))
                {
                    if (UserAnswer.Text.Contains("#cdata-section"))
                        tAnswer = JObject.Parse(UserAnswer.Text)["#cdata-section"].ToString();
                    else
                        tAnswer = UserAnswer.Text;
                }
                UserAnswer.Text = tAnswer;

                RightAsnwer.Text = optionTitle[option_right].ToString();
                var tAnswer1 = RightAsnwer.Text;
                if (!string.IsNullOrEmpty(RightAsnwer.Text))
                {
                    if (RightAsnwer.Text.Contains("#cdata-section"))
                        tAnswer1 = JObject.Parse(RightAsnwer.Text)["#cdata-section"].ToString();
                    else
                        tAnswer1 = RightAsnwer.Text;
                }
                RightAsnwer.Text = tAnswer1;
            }
            else if (sResult.Type == "MMCQ-Scenario")
            {
                // Scenario questions put their text in the paragraph view and leave QuestionText
                // as the layout set it.
                QuestionParagraph.Text = mmcqDetail.QuestionText;
                var optionTitle = JArray.Parse(mmcqDetail.OptionsTitle); 
                string txt = string.Empty;
                // Both answers are comma lists of one-based option indexes, turned into option
                // texts joined with ", ". For example, "1,3" over options A, B, C yields "A, C".
                var answer_array = sResult.QuestionAnswer.Split(',');
                for (int i = 0; i < answer_array.Length; i++)
                {
                    if (!string.IsNullOrEmpty(txt))
                        txt+=", ";

                    // Elements holding a "#cdata-section" key are read by that key; others are
                    // used in their string form.
                    if (optionTitle[Convert.ToInt32(answer_array[i]) - 1].ToString().Contains("#cdata-section"))
                        txt += optionTitle[Convert.ToInt32(answer_array[i]) - 1]["#cdata-section"].ToString();
                    else
                        txt += optionTitle[Convert.ToInt32(answer_array[i]) - 1].ToString();
                }
                RightAsnwer.Text = txt;


                txt = string.Empty;
                // The user's list is rendered the same way, so it matches only with the same
                // indexes in the same order: "3,1" against "1,3" counts as wrong.
                answer_array = sResult.UserAnswer.Split(',');
                for (int i = 0; i < answer_array.Length; i++)
                {
                    if (!string.IsNullOrEmpty(txt))
                        txt += ", ";

                    if (optionTitle[Convert.ToInt32(answer_array[i]) - 1].ToString().Contains("#cdata-section"))
                        txt += optionTitle[Convert.ToInt32(answer_array[i]) - 1]["#cdata-section"].ToString();
                    else
                        txt += optionTitle[Convert.ToInt32(answer_array[i]) - 1].ToString();
                }                

                UserAnswer.Text = txt;
            }
            else if (sResult.Type == "MCQ-Scenario")
            {
                QuestionParagraph.Text = mcqDetail.QuestionText;
                var optionTitle = JArray.Parse(mcqDetail.OptionsTitle); 
                // MCQ answers are single one-based indexes: a stored "2" selects optionTitle[1].
                UserAnswer.Text = optionTitle[Convert.ToInt32(sResult.UserAnswer) - 1].ToString();
                var tAnswer = UserAnswer.Text;
                if (!string.IsNullOrEmpty(UserAnswer.Text))
                {
                    if (UserAnswer.Text.Contains("#cdata-section"))
                        tAnswer = JObject.Parse(UserAnswer.Text)["#cdata-section"].ToString();
                    else
                        tAnswer = UserAnswer.Text;
                }
                UserAnswer.Text = tAnswer;

                RightAsnwer.Text = optionTitle[Convert.ToInt32(sResult.QuestionAnswer) - 1].ToString();
                var tAnswer1 = RightAsnwer.Text;
                if (!string.IsNullOrEmpty(RightAsnwer.Text))
                {
                    if (RightAsnwer.Text.Contains("#cdata-section"))
                        tAnswer1 = JObject.Parse(RightAsnwer.Text)["#cdata-section"].ToString();
                    else
                        tAnswer1 = RightAsnwer.Text;
                }
                RightAsnwer.Text = tAnswer1;
            }

            // The verdict compares the final displayed texts, so two options with identical text
            // count as the same answer.
            if (RightAsnwer.Text == UserAnswer.Text)
            {
                IsRight.Text = Resources.GetString(Resource.String.isRight);
                IsRight.SetTextColor(Resources.GetColor(Resource.Color.GreenColor));
                SeperatorLayout.SetBackgroundColor(Resources.GetColor(Resource.Color.GreenColor));
            }
            else
            {
                IsRight.Text = Resources.GetString(Resource.String.isWrong);
                IsRight.SetTextColor(Resources.GetColor(Resource.Color.RedColor));
                SeperatorLayout.SetBackgroundColor(Resources.GetColor(Resource.Color.RedColor));
            }

            BackLayout.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.header_bg));
            
            // add back arrow action
            BackLayout.Click += (s, e) => {
               
                OnBackPressed();
                
            };
        }

        /// <summary>
        /// Finishes after the base handling and plays the transition from
        /// CommanAndroidClass.OnNextPressed.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnNextPressed(this);
        }

    }
}
