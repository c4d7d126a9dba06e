/*
 * Shows one fill-in-the-blanks question inside CommanAssesmentClass and records the learner's
 * choice. OnCreateView loads the question from SQLClient for the position held in the Util
 * counters, then builds one tappable TextView for each element of the JSON DragItem array. Tapping
 * an option highlights it and stores its one-based position in selectedAnswer, where 0 means
 * nothing has been chosen. Submit either shows self-evaluation feedback and enables the host's
 * Next arrow, or saves the answer through GetData and calls the host's MainSlide to move on. The
 * lifecycle overrides hand the question's audio to QuickBottomTab and Utility.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Newtonsoft.Json.Linq;

namespace ZALDEFEN
{
	public class FilltheBlanksFragment : BaseFragment
	{
		/// <summary>
		/// One-based position of the tapped option, 0 until a tap. Stored results use
		/// selectedAnswer - 1, so the third option is saved as "2".
		/// </summary>
		public int selectedAnswer;
		ZALDEFEN.Models.FillInBlanks FillInBlanksObj;
		string strUserId;
		/// <summary>
		/// One instance is shared by OnStart, OnResume and OnPause, so setup and removal act on the
		/// same object.
		/// </summary>
		QuickBottomTab ql = new QuickBottomTab();
		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.FillInTheBlanksActivity, container, false);
			var _parentPannel = view.FindViewById<LinearLayout>(Resource.Id.FillInTheBlanksPannel);
			var navigationbar =
						   view.FindViewById<RelativeLayout>(Resource.Id.bottomtab);
			navigationbar.Visibility = ViewStates.Gone;

			// Main mode looks the question up by course and main position; sub mode uses the
			// IndexId of the sub-content entry at selectedScreenCount. The host therefore has to
			// set these counters before it commits this fragment.
			if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
			{
				FillInBlanksObj = ZALDEFEN.Core.SQLClient.getInstance().GetFillInBlanksMainList(Convert.ToInt32(ZALDEFEN.Core.Util.selectedCourseID), ZALDEFEN.Core.Util.selectedMainScreenCount);
			}
			else
			{
				FillInBlanksObj = ZALDEFEN.Core.SQLClient.getInstance().GetFillInBlanks(ZALDEFEN.Core.Util.GetAllSubContentList[ZALDEFEN.Core.Util.selectedScreenCount].IndexId);
			}
			// DragItem must hold a JSON array, and each element becomes one option.
			JArray dragItems = JArray.Parse(FillInBlanksObj.DragItem);
			var FillblankspagerView = inflater.Inflate(Resource.Layout.fillblankspager, null);

			var mDragTopLayout = FillblankspagerView.FindViewById<LinearLayout>(Resource.Id.DragTopLayout);
			var Btn_Fillblankspager = FillblankspagerView.FindViewById<Button>(Resource.Id.Btn_Fillblankspager);
			var TxtfillblankspagerQue = FillblankspagerView.FindViewById<TextView>(Resource.Id.TxtfillblankspagerQue);
			var TxtfillblankspagerQus = FillblankspagerView.FindViewById<TextView>(Resource.Id.TxtfillblankspagerQus);

			TxtfillblankspagerQus.Text = FillInBlanksObj.QuestionText;
			TxtfillblankspagerQue.Text = FillInBlanksObj.OptionsTitle;
			// The title is the drop target: it turns green while a drag is over it and white when
			// the drag leaves. Setting Handled on Started makes the view receive the later drag
			// events. Drop changes nothing, so the choice comes from the tap, not the drop.
			TxtfillblankspagerQue.Drag += (object sender, View.DragEventArgs args) =>
			{
				var evt = args.Event;

				switch (evt.Action)
				{
					case DragAction.Started:
						args.Handled = true;
						break;

					case DragAction.Entered:
						args.Handled = true;
						TxtfillblankspagerQue.SetBackgroundColor(Resources.GetColor(Resource.Color.green_t));
						break;

					case DragAction.Exited:
						args.Handled = true;
						TxtfillblankspagerQue.SetBackgroundColor(Resources.GetColor(Resource.Color.white_t));
						break;

					case DragAction.Drop:
						args.Handled = true;

						break;
					case DragAction.Ended:
						args.Handled = true;
						break;

					default:
						break;
				}

			};
			// The id is kept as a string and converted back to int when a result is inserted.
			var UserInfoObj = ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo();
			strUserId = UserInfoObj.UserId.ToString();
			Btn_Fillblankspager.Click += OnSubmit_Click;

			// Every option gets full width and a 20-pixel top margin.
			var lParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
			lParams.SetMargins(0, 20, 0, 0);

			var answertxt = new TextView[dragItems.Count];
			for (int i = 0; i < dragItems.Count; i++)
			{
				var FillblankspagerAnswer = new TextView(Activity);
				if (!CommanAndroidClass.Orientationflag())
				{
					var viewLayoutParams = new LinearLayout.LayoutParams(550, 120);
					FillblankspagerAnswer.LayoutParameters = viewLayoutParams;
				}

				FillblankspagerAnswer.SetPaddingRelative(15, 20, 15, 20);
				FillblankspagerAnswer.Gravity = GravityFlags.Center;
				FillblankspagerAnswer.SetBackgroundColor(Resources.GetColor(Resource.Color.snow));
				FillblankspagerAnswer.LayoutParameters = lParams;
				FillblankspagerAnswer.SetTextColor(Resources.GetColor(Resource.Color.black));

				var optionText = "";
				// An option is either a plain string or an object whose "#cdata-section" property
				// holds the text; an empty element leaves the option blank.
				if (!string.IsNullOrEmpty(dragItems[i].ToString()))
				{
					if (dragItems[i].ToString().Contains("#cdata-section"))
					{
						optionText = ((dragItems[i] != null ? JObject.Parse(dragItems[i].ToString()) : new JObject()))["#cdata-section"].ToString();
					}
					else
					{
						optionText = dragItems[i].ToString();
					}
				}

				FillblankspagerAnswer.Text = optionText;
				answertxt[i] = FillblankspagerAnswer;
				// The view Id is the option's zero-based index, which the click handler reads
				// back.
				FillblankspagerAnswer.Id = i;
				// A tap resets every option to the snow colour, starts a drag with a shadow of
				// this option, marks it green and records Id + 1.
				FillblankspagerAnswer.Click += delegate (object sender, EventArgs e)
				{
					for (int j = 0; j < dragItems.Count; j++)
					{
						answertxt[j].SetBackgroundColor(Resources.GetColor(Resource.Color.snow));
					}
					var item = ClipData.NewPlainText("permission", "textview");
					var shadowBuilder = new DragShadowBuilderClass(FillblankspagerAnswer);
					FillblankspagerAnswer.StartDrag(item, shadowBuilder, null, 0);
					var selecttxt = (TextView)sender;
					selecttxt.SetBackgroundColor(Resources.GetColor(Resource.Color.green_t));
					selectedAnswer = (((TextView)sender).Id) + 1;
				};

				mDragTopLayout.AddView(FillblankspagerAnswer);
			}
			_parentPannel.AddView(FillblankspagerView);
			return view;
		}
		public override void OnPause()
		{

			base.OnPause();
			// The cast needs this fragment to be hosted by CommanAssesmentClass; any other host
			// throws InvalidCastException.
			ql.SetUpRemove((CommanAssesmentClass)this.Activity);
		}
		public override void OnResume()
		{

			base.OnResume();
			ql.SoundChange();
			// The question audio plays each time the fragment resumes, once the question has been
			// loaded.
			if (FillInBlanksObj != null)
			{
				Utility.PlaySound(FillInBlanksObj.AudioFileName, null);
			}
		}
		public override void OnStart()
		{
			base.OnStart();
			// OnStart runs after OnCreateView, so FillInBlanksObj has already been loaded by the
			// time it is read here.
			ql.SetUp((CommanAssesmentClass)this.Activity, FillInBlanksObj.AudioFileName, null,null);
		}
		private void OnSubmit_Click(object sender, EventArgs e)
		{
			SubmitData();
		}

		private void SubmitData()
		{
			try
			{
				// In SelfEvaluation mode nothing is saved. A choice enables Next and shows its
				// feedback, and the learner advances by hand.
				if (FillInBlanksObj.TemplateMode == ZALDEFEN.Core.Util.SelfEvaluationTemplateMode)
				{
					// Without a tap, selectedAnswer is still 0 and only a toast is shown.
					if (selectedAnswer > 0)
					{
						((CommanAssesmentClass)this.Activity).LayoutCommanNextArrow.Enabled = true;
						((CommanAssesmentClass)this.Activity)._currentindex = FillInBlanksObj.currentIndex;
						// Correctness is judged on the zero-based index, the same value that
						// GetData stores.
						DialogHelper.ShowFeedBackDialog(this.Activity, SelfEvaluationHelper.IsAnswerCorrect(FillInBlanksObj, (selectedAnswer - 1).ToString()));
					}
					else {
						Toast.MakeText(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, "Please Fill Your Answer", ToastLength.Short).Show();
					}
				}
				else
				{
					if (selectedAnswer > 0)
					{
						// The answer is stored before MainSlide advances the counters and replaces
						// this fragment.
						GetData();
						((CommanAssesmentClass)this.Activity).MainSlide(FillInBlanksObj.currentIndex);
					}
					else
					{
						Toast.MakeText(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, "Please Fill Your Answer", ToastLength.Short).Show();
					}
				}
			}
			catch (Exception ex)
			{
				// Failures while submitting are only written to the error console, and the screen
				// stays as it was.
				Console.Error.WriteLine(ex);
			}
		}
		/// <summary>
		/// Stores the answer under a section label: "Main" in main mode, otherwise "Post
		/// Assessment" or "Pre Assessment" depending on fromPostAssessment. An existing row for the
		/// same course, section, type and question text is updated; otherwise a new result is sent
		/// through APIClient.
		/// </summary>
		private void GetData()
		{
			if (ZALDEFEN.Core.Util.selectedScreenCount == -1)
			{
				// Rows are matched by course, section label, type and question text, so two
				// questions with the same text in one section share one stored row.
				var CssList = ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(FillInBlanksObj.CourseId, "Main", "FillInTheBlanks", FillInBlanksObj.QuestionText);
				if (CssList.Count > 0)
				{
					ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(FillInBlanksObj.CourseId, "Main", "FillInTheBlanks", FillInBlanksObj.QuestionText, (selectedAnswer - 1).ToString());
				}
				else {
					// A new result also carries QuestionAnswer and the numeric user id.
					ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(FillInBlanksObj.QuestionAnswer, (selectedAnswer - 1).ToString(), FillInBlanksObj.QuestionText, FillInBlanksObj.CourseId, Convert.ToInt32(strUserId), "Main", "FillInTheBlanks");
				}
			}
			else
			{
				if (ZALDEFEN.Core.Util.fromPostAssessment == true)
				{
					var CssList = ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(FillInBlanksObj.CourseId, "Post Assessment", "FillInTheBlanks", FillInBlanksObj.QuestionText);
					if (CssList.Count > 0)
					{
						ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(FillInBlanksObj.CourseId, "Post Assessment", "FillInTheBlanks", FillInBlanksObj.QuestionText, (selectedAnswer - 1).ToString());
					}
					else
					{
						ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(FillInBlanksObj.QuestionAnswer, (selectedAnswer - 1).ToString(), FillInBlanksObj.QuestionText, FillInBlanksObj.CourseId, Convert.ToInt32(strUserId), "Post Assessment", "FillInTheBlanks");
					}

				}
				else
				{
					var CssList = ZALDEFEN.Core.SQLClient.getInstance().CheckScoreResultList(FillInBlanksObj.CourseId, "Pre Assessment", "FillInTheBlanks", FillInBlanksObj.QuestionText);
					if (CssList.Count > 0)
					{
						ZALDEFEN.Core.SQLClient.getInstance().UpdatScoreResult(FillInBlanksObj.CourseId, "Pre Assessment", "FillInTheBlanks", FillInBlanksObj.QuestionText, (selectedAnswer - 1).ToString());
					}
					else
					{
						ZALDEFEN.Core.APIClient.getInstance().InsertScoreResult(FillInBlanksObj.QuestionAnswer, (selectedAnswer - 1).ToString(), FillInBlanksObj.QuestionText, FillInBlanksObj.CourseId, Convert.ToInt32(strUserId), "Pre Assessment", "FillInTheBlanks");
					}
				}
			}		


		}
	}
}
