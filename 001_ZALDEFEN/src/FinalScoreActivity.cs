/*
 * Scores the learner's answers to the pre or post assessment of the selected course. It shows one
 * row per question with its marks, the overall percentage and a pass or fail statement.
 * Util.fromPostAssessment decides which stored answers and score settings are read and where the
 * back action returns. Each question is worth up to 2 marks, and tapping a row stores that answer
 * in Util.srSelected and opens ResultDetailActivity. When Util.submitScore is set and a network is
 * available, a background thread saves the total locally, reports the percentage and, if
 * DataUpdated has listeners, reloads data and raises the event on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using Android.Content.Res;
using Android.Locations;
using Android.Support.V4.View;
using System.Timers;
using SlidingMenuSharp;
using Android;
using ZALDEFEN;
using UrlImageViewHelper;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class FinalScoreActivity : BaseActivity
    {
        /// <summary>
        /// Score settings for the assessment: pass threshold, success and failure statements, and
        /// the index reported with the result.
        /// </summary>
        Score ScoreObj;
        /// <summary>
        /// Holds the last row built in the loop, or after a tap the tapped row, so OnPause can
        /// re-enable it.
        /// </summary>
        View view;
        /// <summary>
        /// Raised on the UI thread after a submitted score has been reported and the data reloaded.
        /// </summary>
        public static event Action DataUpdated;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            View viewLayout = LayoutInflater.Inflate(Resource.Layout.FinalScoreActivity, null);
            CommanAndroidClass.LanguagePref(this, viewLayout);
            SetContentView(viewLayout);
            LinearLayout LayoutFinalScoreMain = FindViewById<LinearLayout>(Resource.Id.LayoutFinalScoreMain);
            TextView TxtFinalScoreRemarks = FindViewById<TextView>(Resource.Id.TxtFinalScoreRemarks);
            TextView TxtPercentageScored = FindViewById<TextView>(Resource.Id.TxtPercentageScored);
            TextView TxtTitleFinalScore = FindViewById<TextView>(Resource.Id.TxtTitleFinalScore);
            ImageView ImageCloseFinalScorecard = FindViewById<ImageView>(Resource.Id.ImageCloseFinalScorecard);
            LinearLayout LayoutCloseFinalScorecard = FindViewById<LinearLayout>(Resource.Id.LayoutCloseFinalScorecard);
            TxtTitleFinalScore.Text = Util.selectedCourseName;
            LayoutCloseFinalScorecard.Click += delegate
            {
                OnBackPressed();
            };
            // Both lookups use the same course id; the label string picks pre or post assessment
            // answers.
            List<ScoreResult> srLst;
            if (Util.fromPostAssessment)
            {
                srLst = SQLClient.getInstance().GetAllScoreResultList(Convert.ToInt32(Util.selectedCourseID), "Post Assessment");
                ScoreObj = SQLClient.getInstance().GetScore("FinalAssessment", Convert.ToInt32(Util.selectedCourseID));
            }
            else
            {
                srLst = SQLClient.getInstance().GetAllScoreResultList(Convert.ToInt32(Util.selectedCourseID), "Pre Assessment");
                ScoreObj = SQLClient.getInstance().GetScore("PreAssessment", Convert.ToInt32(Util.selectedCourseID));
            }
            // Sum of marks over all questions; the maximum is 2 per question.
            int totalMarks = 0;

            for (int i = 0; i < srLst.Count; i++)
            {
                ScoreResult sItem = srLst[i];
                int questiomMarks = 0;
                // True-False gives 2 marks when the stored answer equals the user's answer,
                // otherwise 0.
                if (sItem.Type.Equals("True-False"))
                {
                    if (sItem.QuestionAnswer == sItem.UserAnswer)
                    {
                        questiomMarks = 2;
                    }
                }
                else if (sItem.Type.Equals("FillInTheBlanks"))
                {
                    // QuestionAnswer holds comma-separated flags, and the first 1 gives the
                    // correct index. For example, "0,0,1,0" gives index 2, so UserAnswer "2" earns
                    // 2 marks. With no 1 the index stays -1, and a non-numeric entry makes
                    // Convert.ToInt32 throw.
                    int correctIndex = -1;
                    string[] qAns = sItem.QuestionAnswer.Split(',');
                    for (int j = 0; j < qAns.Length; j++)
                    {
                        if (Convert.ToInt32(qAns[j]) == 1)
                        {
                            correctIndex = j;
                            break;
                        }
                    }
                    if (correctIndex == Convert.ToInt32(sItem.UserAnswer))
                    {
                        questiomMarks = 2;
                    }

                }
                else if (sItem.Type.Equals("MCQ-Scenario"))
                {
                    // MCQ-Scenario compares the two answer strings exactly.
                    if (sItem.QuestionAnswer.Equals(sItem.UserAnswer))
                    {
                        questiomMarks = 2;
                    }
                }
                else if (sItem.Type.Equals("MMCQ-Scenario"))
                {
                    // Counts how many correct options appear among the user's choices; the break
                    // counts each correct option at most once.
                    int correctCount = 0;
                    string[] qAns = sItem.QuestionAnswer.Split(',');
                    string[] uAns = sItem.UserAnswer.Split(',');
                    for (int j = 0; j < qAns.Length; j++)
                    {
                        for (int k = 0; k < uAns.Length; k++)
                        {
                            if (qAns[j].Equals(uAns[k]))
                            {
                                correctCount++;
                                break;
                            }
                        }
                    }
                    // All correct options chosen and nothing extra gives 2. All chosen plus
                    // extras, or only some chosen, gives 1, and none gives 0. For example, correct
                    // "1,3" and chosen "1,3,4" give a count of 2 of 2, but the lengths are 2 and
                    // 3, so 1 mark.
                    if (correctCount == qAns.Length)
                    {
                        if (qAns.Length == uAns.Length)
                        {
                            questiomMarks = 2;
                        }
                        else
                        {
                            questiomMarks = 1;
                        }
                    }
                    else if (correctCount > 0)
                    {
                        questiomMarks = 1;
                    }
                }
                // Any other Type value adds 0 and is shown as incorrect.
                totalMarks += questiomMarks;
                string answerRemark = string.Empty;
                if (questiomMarks == 0)
                {
                    answerRemark = this.Resources.GetString(Resource.String.incorrect);
                }
                else if (questiomMarks == 1)
                {
                    answerRemark = this.Resources.GetString(Resource.String.partial_correct);
                }
                else if (questiomMarks == 2)
                {
                    answerRemark = this.Resources.GetString(Resource.String.correct);
                }

                // Each row is inflated without a parent and added to LayoutFinalScoreMain at the
                // end of the iteration.
                view = LayoutInflater.Inflate(Resource.Layout.FinalScoreLayoutRow, null);
                var SrNumber = view.FindViewById<TextView>(Resource.Id.txtsrNumber);
                var Answerremark = view.FindViewById<TextView>(Resource.Id.txtanswerRemark);
                var Answerscore = view.FindViewById<TextView>(Resource.Id.txtanswerScore);
                ImageView ImageArrowResult = view.FindViewById<ImageView>(Resource.Id.ImageArrowResult);
                // The arrow in each row and the close icon are mirrored when checkLanguage returns
                // false. The close icon is set again on every row with the same value.
                if (CommanAndroidClass.checkLanguage(null))
                {
                    ImageArrowResult.RotationY = 0;
                    ImageCloseFinalScorecard.RotationY = 0;
                }
                else
                {
                    ImageArrowResult.RotationY = 180;
                    ImageCloseFinalScorecard.RotationY = 180;
                }
                SrNumber.Text = Convert.ToString(i + 1);
                Answerremark.Text = answerRemark;
                Answerscore.Text = questiomMarks.ToString();
                // The row id is its list index, which the click handler uses to find its
                // ScoreResult.
                view.Id = i;
                view.Click += (sender, e) =>
                {
                    // The tapped row is disabled to stop repeat taps. OnPause re-enables it
                    // through the same field.
                    view = (View)sender;
                    view.Enabled = false;
                    View viewClicked = (View)sender;
                    // Hands the chosen answer to ResultDetailActivity through shared Util state.
                    Util.srSelected = srLst[viewClicked.Id];
                    StartActivity(typeof(ResultDetailActivity));
                    CommanAndroidClass.OnPageBack(this);
                };
                LayoutFinalScoreMain.AddView(view);

            }
            int percentage;
            // The percentage is floor(total / (2 × questions) × 100); 5 marks over 4 questions
            // gives 5/8 = 62.5, shown as 62. A total of 0 gives 0 directly, which also covers an
            // empty list, where the divisor would be 0.
            if (totalMarks != 0)
            {
                percentage = Convert.ToInt32(Math.Floor(((double)totalMarks / (2 * srLst.Count) * 100)));
            }
            else
            {
                percentage = 0;
            }

            // A score that reaches scoreOfSuccess shows the success statement.
            if (ScoreObj.scoreOfSuccess <= percentage)
            {
                TxtFinalScoreRemarks.Text = ScoreObj.SuccessStatement;
            }
            else
            {
                TxtFinalScoreRemarks.Text = ScoreObj.FailedStatement;
            }

            TxtPercentageScored.Text = percentage + " % ";
            // Without a network nothing is saved or reported, and only a message is shown.
            if (Util.submitScore)
            {
                if (CommanAndroidClass.IsNetworkAvailable)
                {
                    new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        // The local history row stores the raw mark total, while the server call
                        // receives the percentage.
                        ScoreResultHistory scr = new ScoreResultHistory();
                        scr.CourseId = Convert.ToInt32(Util.selectedCourseID);
                        scr.ScoreValue = totalMarks.ToString();
                        // The date comes from the device clock in yyyy-MM-dd form.
                        scr.Date = DateTime.Now.ToString("yyyy-MM-dd");
                        SQLClient.getInstance().SaveScoreHistory(scr);
                        try
                        {
                            APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID), Convert.ToInt32(Util.selectedCourseID), percentage, ScoreObj.currentIndex);
                            // The data reload only runs when someone has subscribed to
                            // DataUpdated; they are told once it has run.
                            if (DataUpdated != null)
                            {
                                // Wait blocks this background thread until the reload finishes, so
                                // the event fires only afterwards.
                                APIClient.getInstance().loadData().Wait();
                                this.RunOnUiThread(() => DataUpdated?.Invoke());
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.Write(ex.ToString());
                        }
                    })).Start();
                }
                else
                {
                    Toast.MakeText(this.ApplicationContext, this.Resources.GetString(Resource.String.check_your_network), ToastLength.Short).Show();
                }
            }

           
        }
        public override void OnBackPressed()
        {
            // Returns to the screen the assessment was started from. ClearTop makes Android close
            // the activities above an existing instance of that screen and bring it forward.
            base.OnBackPressed();
            Intent intent;
            if (Util.fromPostAssessment)
            {
                intent = new Intent(this, typeof(PostAssestActivity));
            }
            else
            {
                intent = new Intent(this, typeof(TblofContentActivity));
            }
            intent.AddFlags(ActivityFlags.ClearTop);
            this.StartActivity(intent);
            CommanAndroidClass.OnNextPressed(this);
        }
        protected override void OnPause()
        {
            base.OnPause();
            if (view != null)
            {
                view.Enabled = true;
            }
        }
    }
}
