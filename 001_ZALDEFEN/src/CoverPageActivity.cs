/*
 * Shows the cover slide of the selected course's pre-assessment section with two buttons. OnCreate
 * loads the PreAssessment record for the course, sets fixed button sizes when Orientationflag
 * returns false, and wires the buttons. Btnpost loads the "Pre Assessment" sub-content list and
 * opens CommanAssesmentClass at its first screen, while Btnpre records the visit in the background
 * and moves on to the next main content slide. OnResume calls SetData, which shows the slide
 * counter and subtitle and plays the record's audio unless the tutorial overlay is showing, and
 * OnPause stops the sound.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using ZALDEFEN;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Java.Lang;
using System.Threading;
using Android.Media;

namespace ZALDEFEN
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class CoverPageActivity : BaseActivity
    {
        /// <summary>
        /// Null when the lookup fails or setup throws; SetData then shows an error and goes back.
        /// </summary>
        private PreAssessment preAssessmentdata;
        private TextView TxtPageSliderno ,TxtPostveEnergyTitle;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.CoverPage);
                CommanAndroidClass.OnOrientationCheck(this);

                if (Util.GetCachedItemValue<bool>("AutoPlaySilds"))
                {
                    Window.AddFlags(WindowManagerFlags.KeepScreenOn);
                }

                Button Btnpre = FindViewById<Button>(Resource.Id.btnpre);
                Button Btnpost = FindViewById<Button>(Resource.Id.btnpost);
                LinearLayout LayoutCoverPgBackArrow = FindViewById<LinearLayout>(Resource.Id.LayoutCoverPgBackArrow);
                ImageView backtutorial = FindViewById<ImageView>(Resource.Id.backtutorial);
                TxtPageSliderno = FindViewById<TextView>(Resource.Id.TxtPageSliderno);
                TxtPostveEnergyTitle = FindViewById<TextView>(Resource.Id.TxtPostveEnergyTitle);
                TextView txtCourseName = FindViewById<TextView>(Resource.Id.txtCourseName);

                // When checkLanguage returns false the back arrow image is mirrored.
                if (CommanAndroidClass.checkLanguage (this)) {
                    backtutorial.RotationY = 0;
                }
                else
                {
                    backtutorial.RotationY = 180;
                }

                    // Buttons get fixed pixel sizes of 550 by 80, with top margins of 280 and 100.
                    if (!CommanAndroidClass.Orientationflag())
				{
					LinearLayout.LayoutParams btnlays = new LinearLayout.LayoutParams(550, 80);
                    btnlays.SetMargins(0, 280, 0, 0);
					Btnpre.LayoutParameters = btnlays;


					LinearLayout.LayoutParams btnlays2 = new LinearLayout.LayoutParams(550, 80);
                    btnlays2.SetMargins(0, 100, 0, 0);
					Btnpost.LayoutParameters = btnlays2;
				}
                preAssessmentdata = SQLClient.getInstance().GetPreAssessmentDetail(Convert.ToInt32(Util.selectedCourseID));

                txtCourseName.Text = Util.selectedCourseName;

                // Labels come from string resources so they follow the chosen language.
                Btnpre.Text = this.Resources.GetString(Resource.String.btnpre);
                Btnpost.Text = this.Resources.GetString(Resource.String.btnpost);


					// Clears fromPostAssessment before opening the assessment screen; when the
					// sub-content list is null or empty nothing opens.
					Btnpost.Click +=  (c, e) => {
                  Util.fromPostAssessment = false;
					Util.GetAllSubContentList = SQLClient.getInstance().GetAllSubContentList(Convert.ToInt32(Util.selectedCourseID), "Pre Assessment");
					if (Util.GetAllSubContentList != null && Util.GetAllSubContentList.Count > 0)
					{
						// The assessment screen starts from sub-screen index 0.
						Util.selectedScreenCount = 0;
						this.StartActivity(typeof(CommanAssesmentClass));
                            CommanAndroidClass.OnPageBack(this);
					}
				};

                Btnpre.Click += (c, e) => {

                    try
                    {
                        // The visit list update and SCORM call run on their own thread so the UI
                        // is not blocked; the try only covers starting the thread.
                        new System.Threading.Thread(new System.Threading.ThreadStart(delegate
                        {
                            Util.lstVisitSlideNumber.Add(preAssessmentdata.currentIndex);
                                APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID),
                                                                    Convert.ToInt32(Util.selectedCourseID),
                                                                    0, preAssessmentdata.currentIndex);
                        })).Start();
                    }
                    catch { }

                    if (preAssessmentdata != null)
				{
						// The shared counter is set to the following slide before the push so the
						// next screen loads it.
						Util.selectedMainScreenCount = preAssessmentdata.currentSlideNumber + 1;

					var nextContent = SQLClient.getInstance().nextMainContent(preAssessmentdata.currentSlideNumber + 1,
														  Convert.ToInt32(Util.selectedCourseID));
					CommanAndroidClass.contentTablePush(this, nextContent.Type);
				}
				};

                LayoutCoverPgBackArrow.Click += (c, e) => {
                    OnBackPressed();
                };

            }
            catch (System.Exception) { }
      
        }

        QuickBottomTab ql = new QuickBottomTab();

        protected override void OnPause()
		{
			base.OnPause ();
            Utility.StopSound();
		}

		public override void OnBackPressed()
		{
			// Unlike AudioNarratorActivity, going back here leaves Util.selectedMainScreenCount
			// unchanged.
			base.OnBackPressed ();
			Finish ();
			CommanAndroidClass.OnReversePage (this);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
            ql.SoundChange();
            SetData ();
		}

		void SetData()
		{
			if (preAssessmentdata != null) {
				TutorialTab tutorialTab = new TutorialTab();
                // The tutorial gets the "PreAssessment" key and no finish callback, so this slide
                // never advances on its own.
                tutorialTab.SetTabTutorial(this, preAssessmentdata.AudioFileName, "PreAssessment", null);

				ql.SetUp (this, preAssessmentdata.AudioFileName, null);
				// Page counter as current slide over total slides, for example "1 / 10".
				TxtPageSliderno.Text = preAssessmentdata.currentSlideNumber + " / " + Util.MainContentList.Count;
				TxtPostveEnergyTitle.Text = preAssessmentdata.SubTitle;
                if (!tutorialTab._tutorialTab)
                {
                    Utility.PlaySound(preAssessmentdata.AudioFileName, null);
                }
			} else {
				Toast.MakeText (this, Resource.String.DataError, ToastLength.Short).Show ();
				OnBackPressed ();
			}
		}
	}
}
