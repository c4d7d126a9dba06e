/*
 * Shows the user's score history for the selected course as rows of score and date. On creation it
 * draws the history held in SQLite, or, only when that is empty and the network is up, fetches it
 * from the API, replaces the stored history and draws it. Each FinalScoreActivity.DataUpdated
 * clears the rows and always refetches from the API. Scores below the course's MinScore get a
 * separate colour. Network results reach the views through callbacks run on the activity's UI
 * thread.
 */
using System;
using Android.OS;
using Fragment = Android.Support.V4.App.Fragment;
using Android.Views;
using ZALDEFEN.Core;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Android.Widget;
using Android.Content.Res;
using Android.Support.V4.App;
using Plugin.CurrentActivity;
using Android.Support.V4.View;
using Android.Support.V4.Widget;

namespace ZALDEFEN
{
    public class ResultFragment : BaseFragment
    {

        /// <summary>
        /// Rows from SQLite for Util.selectedCourseID; ShowHistory draws whatever list this field
        /// holds when it runs.
        /// </summary>
        List<ZALDEFEN.Models.ScoreResultHistory> GetAllScoreHistoryList;
        /// <summary>
        /// Loaded in OnCreateView; while null, every score gets the ordinary colour.
        /// </summary>
        ZALDEFEN.Models.Programms courseData;
        LinearLayout LayoutResultInfo;
        /// <summary>
        /// The delegate added to the static DataUpdated event, kept so OnDestroyView can remove
        /// that same instance.
        /// </summary>
        Action dataUpdated;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var parent = LayoutInflater.From(CrossCurrentActivity.Current.Activity).Inflate(Resource.Layout.frg_result, null);
            LayoutResultInfo = parent.FindViewById<LinearLayout>(Resource.Id.layoutresultinfo);

            courseData = SQLClient.getInstance().GetCourse(Util.selectedCourseID);

            GetResultdata();

            // Static event subscription, until the view is destroyed: each time FinalScoreActivity
            // raises DataUpdated, the history is fetched again and redrawn.
            FinalScoreActivity.DataUpdated += dataUpdated = delegate {
                ResultData();
            };
            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
            {
                parent.LayoutDirection = Android.Views.LayoutDirection.Ltr;
                parent.RotationY = 0;
            }
            else
            {
                parent.RotationY = 180;

                parent.LayoutDirection = Android.Views.LayoutDirection.Rtl;
            }
            return parent;
        }

        public override void OnDestroyView()
        {
            FinalScoreActivity.DataUpdated -= dataUpdated;
            base.OnDestroyView();
        }

        /// <summary>
        /// Local history first: a non-empty list is drawn with no network call, and only an empty
        /// one leads to a fetch.
        /// </summary>
        async void GetResultdata()
        {
            GetAllScoreHistoryList = SQLClient.getInstance().GetAllScoreHistoryList(Convert.ToInt32(Util.selectedCourseID));
            if (GetAllScoreHistoryList == null || GetAllScoreHistoryList.Count == 0)
            {

               
                    if (CommanAndroidClass.IsNetworkAvailable) 
                    {
                        await Task.Run(() =>
                        {
                            // Task.Run only starts the request and attaches the continuation, so
                            // the await ends before the scores arrive; drawing happens later in
                            // the continuation.
                            APIClient.getInstance().GetUserScoresHistory(Util.GetCachedItemValue<int>("UserID").ToString(), Util.selectedCourseID).ContinueWith(
                                t =>
                                {
                                    // Activity is read when the response arrives, after the
                                    // fragment may have been detached.
                                    Activity.RunOnUiThread(() =>
                                    {
                                        try
                                        {
                                            if (!t.IsFaulted)
                                            {
                                                // DeleteScoreHistory takes no course argument and
                                                // runs before the response is parsed. If parsing or
                                                // inserting throws, the exception is written to the
                                                // console and the table stays as the delete left it.
                                                SQLClient.getInstance().DeleteScoreHistory();
                                                JArray resultHistory = JArray.Parse(t.Result);
                                                APIClient.getInstance().InsertScoreHistory(resultHistory);
                                                // Reread from SQLite after the insert, so the rows
                                                // drawn are the stored ones filtered by course, not
                                                // the raw response.
                                                GetAllScoreHistoryList = SQLClient.getInstance().GetAllScoreHistoryList(Convert.ToInt32(Util.selectedCourseID));
                                                if (GetAllScoreHistoryList != null)
                                                {
                                                    ShowHistory();
                                                }
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            System.Console.Write(ex.ToString());
                                        }
                                    });
                                });
                        });
                    }
                else
                {
                    // Offline with no stored history: only a toast, and the result area stays
                    // empty.
                    Toast.MakeText(Activity, Resources.GetString(Resource.String.Nointernet), ToastLength.Short).Show();
                }
            }
            else
            {
                if (GetAllScoreHistoryList != null)
                {
                    ShowHistory();
                }
            }
        }
        /// <summary>
        /// Unlike GetResultdata, this skips the local cache and always refetches; it is the
        /// DataUpdated handler.
        /// </summary>
        public async void ResultData() 
        {
            // Clears existing rows first, even when offline, so offline the area stays empty and
            // only a toast appears.
            LayoutResultInfo.RemoveAllViews();
            if (CommanAndroidClass.IsNetworkAvailable) 
            {
                await Task.Run(() =>
                {
                    APIClient.getInstance().GetUserScoresHistory(Util.GetCachedItemValue<int>("UserID").ToString(), Util.selectedCourseID).ContinueWith(
                        t =>
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // A faulted request leaves the rows cleared; any exception in
                                    // this block is swallowed without a message.
                                    if (!t.IsFaulted)
                                    {
                                        SQLClient.getInstance().DeleteScoreHistory();
                                        JArray resultHistory = JArray.Parse(t.Result);
                                        APIClient.getInstance().InsertScoreHistory(resultHistory);
                                        GetAllScoreHistoryList = SQLClient.getInstance().GetAllScoreHistoryList(Convert.ToInt32(Util.selectedCourseID));
                                        if (GetAllScoreHistoryList != null)
                                        {
                                            ShowHistory();
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            });
                        });
                });
            }
            else {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.Nointernet), ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Adds one horizontal row per history entry, score then date, each at weight 0.5. For
        /// example, with MinScore "60", a ScoreValue of "45" gives 60 &gt; 45 and resultcolor1,
        /// while "60" or higher gives resultcolor. A value that is not an integer string throws;
        /// the empty catch then stops adding rows and keeps those already added.
        /// </summary>
        public void ShowHistory() {
            try
            {
                Android.Widget.LinearLayout.LayoutParams param2 = new Android.Widget.LinearLayout.LayoutParams
                                            (0, LinearLayout.LayoutParams.WrapContent, 0.50f);
                param2.Gravity = GravityFlags.Center; 
                // Margins are raw pixels: 20 above and 20 below.
                param2.SetMargins(0, 20, 0, 20);
                // Only appends rows; callers clear LayoutResultInfo first where needed.
                for (int i = 0; i < GetAllScoreHistoryList.Count; i++)
                {
                    LinearLayout.LayoutParams mainlayoutparam = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    mainlayoutparam.Gravity = GravityFlags.Center;
                    mainlayoutparam.Weight = 1.0f;

                    LinearLayout mainLayout = new LinearLayout(Activity);
                    mainLayout.LayoutParameters = mainlayoutparam;
                    mainLayout.Orientation = Android.Widget.Orientation.Horizontal;
                    mainLayout.SetBackgroundColor(Resources.GetColor(Resource.Color.resultbg));

                    TextView Score = new TextView(Activity);
                    Score.LayoutParameters = param2;
                    Score.Gravity = GravityFlags.Center;
                    if (courseData != null && Convert.ToInt32(courseData.MinScore) > Convert.ToInt32(GetAllScoreHistoryList[i].ScoreValue))
                    {
                        Score.SetTextColor(Resources.GetColor(Resource.Color.resultcolor1));
                    }
                    else
                    {
                        Score.SetTextColor(Resources.GetColor(Resource.Color.resultcolor));
                    }

                    Score.Text = GetAllScoreHistoryList[i].ScoreValue + " %";
                    TextView Date = new TextView(Activity);
                    Date.LayoutParameters = param2;
                    Date.Gravity = GravityFlags.Center;
                    Date.Text = GetAllScoreHistoryList[i].Date;
                    Date.SetTextColor(Resources.GetColor(Resource.Color.MidGrey));

                    mainLayout.AddView(Score);
                    mainLayout.AddView(Date);
                    LayoutResultInfo.AddView(mainLayout);
                }
            }
            catch
            {

            }
        }


    }
}
