/*
 * Hosts one assessment question at a time in a fragment frame and moves the learner forward and
 * back through the questions, keeping every position in static fields of ZALDEFEN.Core.Util. When
 * selectedScreenCount is -1 it walks the course's main content by selectedMainScreenCount, calling
 * SQLClient.nextMainContent at each step. Otherwise it indexes GetAllSubContentList by
 * selectedScreenCount, and answeredScreenCount decides when Next may be pressed. Each step updates
 * those counters before committing a new fragment, because the fragments read the same counters to
 * pick their question. Question fragments call MainSlide, or set LayoutCommanNextArrow and
 * _currentindex, to move on; past the last sub question an alert leads to FinalScoreActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.PM;

namespace ZALDEFEN
{
	[Activity(Theme = "@style/AppTheme.Base")]
	public class CommanAssesmentClass : BaseFragmentActivity
	{
		/// <summary>
		/// Fragment chosen by the latest navigation step; FragmentCommit shows it, and a null value
		/// there leaves the current question on screen.
		/// </summary>
		Android.Support.V4.App.Fragment newFragment;
		Android.Support.V4.App.FragmentTransaction transaction;
		/// <summary>
		/// In main mode the label shows selectedMainScreenCount as is; in sub mode it shows the
		/// zero-based selectedScreenCount plus one, so index 0 of 5 reads "1 / 5".
		/// </summary>
		TextView TxtCommanCurrentpgno;
		public LinearLayout LayoutCommanNextArrow;
		/// <summary>
		/// Index sent to the server by the Next handler; question fragments write it, and so does
		/// MainSlide's worker thread.
		/// </summary>
		public int _currentindex;

		protected override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Any failure while building the screen is swallowed, and the activity stays open with
			// whatever had been set up.
			try
			{
				// Android needs the window feature requested before SetContentView installs the
				// layout.
				RequestWindowFeature(WindowFeatures.NoTitle);
				SetContentView(Resource.Layout.CourseScreensActivity);
				CommanAndroidClass.OnOrientationCheck(this);
				// When the cached AutoPlaySilds flag is true, the screen is kept awake while this
				// activity is shown.
				if (ZALDEFEN.Core.Util.GetCachedItemValue<bool>("AutoPlaySilds"))
				{
					Window.AddFlags(WindowManagerFlags.KeepScreenOn);
				}
				LayoutCommanNextArrow = FindViewById<LinearLayout>(Resource.Id.LayoutCommanNextArrow);
				var LayoutCommanBackArrow = FindViewById<LinearLayout>(Resource.Id.LayoutCommanBackArrow);
				TxtCommanCurrentpgno = FindViewById<TextView>(Resource.Id.TxtCommanCurrentpgno);
				var TxtCommanTitle = FindViewById<TextView>(Resource.Id.TxtCommanTitle);
				var ImgCommanClose = FindViewById<ImageView>(Resource.Id.ImgCommanClose);
				var ImgCommanNTables = FindViewById<ImageView>(Resource.Id.ImgCommanNTables);
				// When checkLanguage(null) returns false, both icons are mirrored horizontally by
				// a 180 degree Y rotation; otherwise the rotation is reset to 0.
				if (!CommanAndroidClass.checkLanguage(null))
				{
					ImgCommanNTables.RotationY = 180;
					ImgCommanClose.RotationY = 180;
				}
				else
				{
					ImgCommanNTables.RotationY = 0;
					ImgCommanClose.RotationY = 0;
				}
				TxtCommanTitle.Text = ZALDEFEN.Core.Util.selectedCourseName;
				// Main mode shows the entry at selectedMainScreenCount; sub mode picks the
				// fragment from the type of the list's first entry.
				if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
				{
					TxtCommanCurrentpgno.Text = ZALDEFEN.Core.Util.selectedMainScreenCount + " / " + ZALDEFEN.Core.Util.MainContentList.Count;
					// The main branch accepts both the "-Scenario" type names and the plain ones.
					// If content.Type matches neither, newFragment stays null and FragmentCommit does
					// nothing.
					var content = ZALDEFEN.Core.SQLClient.getInstance().nextMainContent(ZALDEFEN.Core.Util.selectedMainScreenCount, Convert.ToInt32(ZALDEFEN.Core.Util.selectedCourseID));
					if (content.Type == "True-False")
					{
						newFragment = new TrueFasleFragment();
					}
					else if (content.Type == "FillInTheBlanks")
					{
						newFragment = new FilltheBlanksFragment();
					}
					else if (content.Type == "MMCQ-Scenario" || content.Type == "MMCQ")
					{
						newFragment = new MmcqPagerFragment();
					}
					else if (content.Type == "MCQ-Scenario" || content.Type == "MCQ")
					{
						newFragment = new MCQFragment();
					}
				}
				else
				{
					TxtCommanCurrentpgno.Text = (ZALDEFEN.Core.Util.selectedScreenCount + 1) + " / " + ZALDEFEN.Core.Util.GetAllSubContentList.Count;
					if (ZALDEFEN.Core.Util.GetAllSubContentList[0].Type == "True-False")
					{
						newFragment = new TrueFasleFragment();
					}
					else if (ZALDEFEN.Core.Util.GetAllSubContentList[0].Type == "FillInTheBlanks")
					{
						newFragment = new FilltheBlanksFragment();
					}
					else if (ZALDEFEN.Core.Util.GetAllSubContentList[0].Type == "MMCQ-Scenario" || ZALDEFEN.Core.Util.GetAllSubContentList[0].Type == "MMCQ")
					{
						newFragment = new MmcqPagerFragment();
					}
					else if (ZALDEFEN.Core.Util.GetAllSubContentList[0].Type == "MCQ-Scenario" || ZALDEFEN.Core.Util.GetAllSubContentList[0].Type == "MCQ")
					{
						newFragment = new MCQFragment();
					}
				}
				FragmentCommit();
				LayoutCommanNextArrow.Enabled = false;
				// The handler passes the _currentindex field at click time. A self-evaluation
				// question sets it to its own index when it enables Next; MainSlide sets it on its
				// background thread.
				LayoutCommanNextArrow.Click += delegate { MainSlide(_currentindex); };

				LayoutCommanBackArrow.Click += Back_Click;
				// Starting at 0 keeps Next off in sub mode until the learner moves forward from an
				// answered first screen.
				ZALDEFEN.Core.Util.answeredScreenCount = 0;

			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// A worker thread records currentIndex in lstVisitSlideNumber and sends it with
		/// UpdateScorm. The main thread does not wait for it and goes on to update the counters,
		/// the Next button and the fragment.
		/// </summary>
		public void MainSlide(int currentIndex)
		{
			try
			{
				var thread = new System.Threading.Thread(delegate ()
				{
					_currentindex = currentIndex;
					ZALDEFEN.Core.Util.lstVisitSlideNumber.Add(currentIndex);
					ZALDEFEN.Core.APIClient.getInstance().UpdateScorm(Convert.ToInt32(ZALDEFEN.Core.Util.loginUserID), Convert.ToInt32(ZALDEFEN.Core.Util.selectedCourseID), 0, currentIndex);
				});

				thread.Start();
			}
			catch
			{

			}
			if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
			{
				// The counter is incremented before the lookup because nextMainContent and the new
				// fragment both read it.
				ZALDEFEN.Core.Util.selectedMainScreenCount++;
				// Main mode keeps no answered count: the next question starts unanswered.
				LayoutCommanNextArrow.Enabled = false;

				var content = ZALDEFEN.Core.SQLClient.getInstance().nextMainContent(ZALDEFEN.Core.Util.selectedMainScreenCount, Convert.ToInt32(ZALDEFEN.Core.Util.selectedCourseID));
				if (content.Type == "True-False")
				{
					TxtCommanCurrentpgno.Text = ZALDEFEN.Core.Util.selectedMainScreenCount + " / " + ZALDEFEN.Core.Util.MainContentList.Count;
					newFragment = new TrueFasleFragment();
				}
				else if (content.Type == "FillInTheBlanks")
				{
					TxtCommanCurrentpgno.Text = ZALDEFEN.Core.Util.selectedMainScreenCount + " / " + ZALDEFEN.Core.Util.MainContentList.Count;
					newFragment = new FilltheBlanksFragment();
				}
				else if (content.Type == "MMCQ")
				{
					TxtCommanCurrentpgno.Text = ZALDEFEN.Core.Util.selectedMainScreenCount + " / " + ZALDEFEN.Core.Util.MainContentList.Count;
					newFragment = new MmcqPagerFragment();
				}
				else if (content.Type == "MCQ")
				{
					TxtCommanCurrentpgno.Text = ZALDEFEN.Core.Util.selectedMainScreenCount + " / " + ZALDEFEN.Core.Util.MainContentList.Count;
					newFragment = new MCQFragment();
				}
				else
				{
					// For a type that is not a question, the label shows one less than the new
					// count. For example, moving from 4 to 5 shows "4 / n", while
					// selectedMainScreenCount itself stays at 5.
					TxtCommanCurrentpgno.Text = (ZALDEFEN.Core.Util.selectedMainScreenCount - 1) + " / " + ZALDEFEN.Core.Util.MainContentList.Count;
					CommanAndroidClass.contentTablePush(this, content.Type);
					newFragment = null;
					// The answered question stays on this screen.
					LayoutCommanNextArrow.Enabled = true;
				}
				// If the else branch ran, there is no fragment to commit and the current one stays.
				FragmentCommit();
			}
			else
			{
				// answeredScreenCount grows only when Next is pressed on the furthest screen
				// reached. Example: selected 2 and answered 2 become answered 3 and selected 3,
				// and since 3 > 3 is false, Next is off. After going back to 1 with answered 3,
				// Next gives selected 2, and Next stays on.
				if (ZALDEFEN.Core.Util.selectedScreenCount == ZALDEFEN.Core.Util.answeredScreenCount)
				{
					ZALDEFEN.Core.Util.answeredScreenCount = ZALDEFEN.Core.Util.answeredScreenCount + 1;
				}
				ZALDEFEN.Core.Util.selectedScreenCount++;
				if (ZALDEFEN.Core.Util.answeredScreenCount > ZALDEFEN.Core.Util.selectedScreenCount)
					LayoutCommanNextArrow.Enabled = true;
				else
					LayoutCommanNextArrow.Enabled = false;

				// In sub mode only the "-Scenario" names of MMCQ and MCQ are matched.
				if (ZALDEFEN.Core.Util.selectedScreenCount < ZALDEFEN.Core.Util.GetAllSubContentList.Count)
				{
					TxtCommanCurrentpgno.Text = (ZALDEFEN.Core.Util.selectedScreenCount + 1) + " / " + (ZALDEFEN.Core.Util.GetAllSubContentList.Count);
					var content = ZALDEFEN.Core.Util.GetAllSubContentList[ZALDEFEN.Core.Util.selectedScreenCount];
					if (content.Type == "True-False")
					{
						newFragment = new TrueFasleFragment();
					}
					else if (content.Type == "FillInTheBlanks")
					{
						newFragment = new FilltheBlanksFragment();
					}
					else if (content.Type == "MMCQ-Scenario")
					{
						newFragment = new MmcqPagerFragment();
					}
					else if (content.Type == "MCQ-Scenario")
					{
						newFragment = new MCQFragment();
					}
					FragmentCommit();
					return;
				}
				// Past the last sub question, both values of fromPostAssessment show the same
				// confirmation, and HandleClicked turns the answer into submitScore.
				if (ZALDEFEN.Core.Util.fromPostAssessment == false)
				{
					AlertDialogClass.ShowAlert(this, Resources.GetString(Resource.String.sure_wanted_post_assements), Resources.GetString(Resource.String.yes), Resources.GetString(Resource.String.no), HandleClicked);
					return;
				}
				if (ZALDEFEN.Core.Util.fromPostAssessment == true)
				{
					AlertDialogClass.ShowAlert(this, Resources.GetString(Resource.String.sure_wanted_post_assements), Resources.GetString(Resource.String.yes), Resources.GetString(Resource.String.no), HandleClicked);
					return;
				}
			}

		}
		/// <summary>
		/// Yes sets submitScore to true and No sets it to false; the score screen opens in both
		/// cases.
		/// </summary>
		public void HandleClicked(bool isClick)
		{
			if (isClick)
			{
				ZALDEFEN.Core.Util.submitScore = true;
			}
			else
			{
				ZALDEFEN.Core.Util.submitScore = false;
			}
			OpenScoreActivity();
		}

		public override void OnBackPressed()
		{
			Back_Click(null, null);
		}

		/// <summary>
		/// Steps back one question; the hardware Back key is routed here too, with null arguments.
		/// </summary>
		private void Back_Click(object sender, EventArgs e)
		{
			// In sub mode above the first question, the counter is decremented and PopBackStack
			// undoes the last Replace that FragmentCommit put on the back stack, so the earlier
			// question's fragment returns.
			if (ZALDEFEN.Core.Util.selectedScreenCount > 0)
			{
				ZALDEFEN.Core.Util.selectedScreenCount--;
				if (ZALDEFEN.Core.Util.answeredScreenCount > ZALDEFEN.Core.Util.selectedScreenCount)
					LayoutCommanNextArrow.Enabled = true;
				else
					LayoutCommanNextArrow.Enabled = false;

				if ((ZALDEFEN.Core.Util.selectedScreenCount > 0) || (ZALDEFEN.Core.Util.selectedScreenCount == 0))
				{
					TxtCommanCurrentpgno.Text = (ZALDEFEN.Core.Util.selectedScreenCount + 1) + " / " + (ZALDEFEN.Core.Util.GetAllSubContentList.Count);
					var content = ZALDEFEN.Core.Util.GetAllSubContentList[ZALDEFEN.Core.Util.selectedScreenCount];
					if (content.Type == "True-False")
					{
						newFragment = new TrueFasleFragment();
					}
					else if (content.Type == "FillInTheBlanks")
					{
						newFragment = new FilltheBlanksFragment();
					}
					else if (content.Type == "MMCQ-Scenario")
					{
						newFragment = new MmcqPagerFragment();
					}
					else if (content.Type == "MCQ-Scenario")
					{
						newFragment = new MCQFragment();
					}
					transaction = SupportFragmentManager.BeginTransaction();
					transaction.Remove(newFragment);
					transaction.Commit();
					SupportFragmentManager.PopBackStack();
				}
			}
			else
			{
				// Main mode goes back by committing the previous entry as a new forward fragment.
				// If that entry is not a question type, the activity closes; sub mode at index 0
				// closes it as well.
				if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
				{
					ZALDEFEN.Core.Util.selectedMainScreenCount--;
					// The screen gone back to was passed already.
					LayoutCommanNextArrow.Enabled = true;
					TxtCommanCurrentpgno.Text = ZALDEFEN.Core.Util.selectedMainScreenCount + " / " + (ZALDEFEN.Core.Util.MainContentList.Count);

					var content = ZALDEFEN.Core.SQLClient.getInstance().nextMainContent(ZALDEFEN.Core.Util.selectedMainScreenCount, Convert.ToInt32(ZALDEFEN.Core.Util.selectedCourseID));
					if (content.Type == "True-False")
					{
						newFragment = new TrueFasleFragment();
						FragmentCommit();
					}
					else if (content.Type == "FillInTheBlanks")
					{
						newFragment = new FilltheBlanksFragment();
						FragmentCommit();
					}
					else if (content.Type == "MMCQ")
					{
						newFragment = new MmcqPagerFragment();
						FragmentCommit();
					}
					else if (content.Type == "MCQ")
					{
						newFragment = new MCQFragment();
						FragmentCommit();
					}
					else
					{
						this.Finish();
						CommanAndroidClass.OnReversePage(this);
					}
				}
				else
				{
					this.Finish();
					CommanAndroidClass.OnReversePage(this);
				}
			}
		}

		void OpenScoreActivity()
		{
			StartActivity(typeof(FinalScoreActivity));
			CommanAndroidClass.OnPageBack(this);
		}
		/// <summary>
		/// Shows newFragment in CommanFramePannel. The four animations are enter, exit, pop-enter
		/// and pop-exit, and the last two play when Back pops this entry. AddToBackStack(null)
		/// keeps each step so that Back_Click's PopBackStack can undo it.
		/// </summary>
		void FragmentCommit()
		{
			if (newFragment == null)
				return;
			transaction = SupportFragmentManager.BeginTransaction();
			transaction.SetCustomAnimations(Resource.Animation.anim_right_to_center,
	Resource.Animation.anim_center_to_left, Resource.Animation.anim_left_to_center, Resource.Animation.anim_center_to_right);

			transaction.Replace(Resource.Id.CommanFramePannel, newFragment);
			transaction.AddToBackStack(null);
			transaction.Commit();
		}
	}
}
