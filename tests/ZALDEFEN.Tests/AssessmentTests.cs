// Assessment jobs, through the app's own activities against the server replacement with
// course 101 downloaded: the pre and post assessments (their four question types), the final score
// and result detail, the self-evaluation questions; then FinalScoreActivity's scoring rules.
using System.Reflection;
using Android.Content;
using Android.Host;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Xunit;

namespace ZALDEFEN.Tests;

/// <summary>
/// Every test first calls Download101, so it runs on its own fresh data folder with user1 signed in
/// and course 101 stored. The server replacement is shared by the whole collection, so its received
/// list can hold calls from earlier steps. That is why Received returns a position rather than a
/// yes or no.
/// </summary>
public class AssessmentTests : AppTest
{
	public AssessmentTests(ServerFixture server) : base(server) { }

	/// <summary>Fresh process, phone, English, user1; course 101 downloaded through its detail page into the table of contents.</summary>
	void Download101()
	{
		LogInPhone();
		// txtDissmiss closes the quote that LogInPhone leaves open, and row 1 of the side menu
		// leads to the programmes. The first programme and its first course follow, and that
		// course's video thumbnail starts the download.
		Run("tap txtDissmiss", "tap LayoutDashboardmenu", "item listView1 1", "item ListProgramms 0", "item prgresslist 0", "tap LayoutVideoThmubnail");
		// The download finishes on other threads, so WaitFor lets device time pass. WaitFor gives
		// up silently after 300 steps of 100 ms, so the Assert that follows is what fails the
		// test, with the device log as its message.
		WaitFor(() => Top == "TblofContentActivity");
		Assert.True(Top == "TblofContentActivity", Log);
	}

	/// <summary>Where the server last received this call with these values (in whichever URL form), -1 if not.</summary>
	int Received(string call, params int[] values)
	{
		// The %7B and %7D escapes are removed so that a call whose values were sent inside encoded
		// braces reads like the plain path form.
		var received = System.Text.Json.JsonDocument.Parse(Server.State()).RootElement.GetProperty("received").EnumerateArray()
			.Select(r => r.GetString()!.Replace("%7B", "").Replace("%7D", "")).ToList();
		// For Received("UpdateScorm", 1, 101, 100, 7) the pattern is
		// /UpdateScorm\W1\W101\W100\W7\W, so each value must stand between separators. The closing
		// \W keeps 10 from matching the start of 101, and it needs one character after the last
		// value.
		var pattern = new System.Text.RegularExpressions.Regex("/" + call + string.Concat(values.Select(v => @"\W" + v)) + @"\W");
		// FindLastIndex gives the latest matching call, or -1 for none. Two results can therefore
		// be compared to tell which call the server received later.
		return received.FindLastIndex(r => pattern.IsMatch(r));
	}

	/// <summary>
	/// The key comes before the slash and the given answer after it, so "True-False 2/1" means key
	/// 2, answered 1.
	/// </summary>
	static string Row(ScoreResult r) => $"{r.Type} {r.QuestionAnswer}/{r.UserAnswer}";

	[Fact]
	public void PreAssessmentAsksEachQuestionInOrderThenScoresIt()
	{
		Download101();
		Run("item ListTblOfContent 0");
		Assert.True(Top == "CoverPageActivity", Log);
		Run("tap btnpost");                                                // the start button
		Assert.True(Top == "CommanAssesmentClass", Log);
		Assert.Contains("txtTrueFalsePagerTitlevalue TextView \"A two-second gap is enough on a wet road.\"", Screen);
		Assert.Contains("TxtCommanCurrentpgno TextView \"1 / 3\"", Screen);
		// EndsWith is checked on the whole log, so the first question's narration from the
		// downloaded Documents/101 folder must be the last line logged.
		Assert.EndsWith("Documents/101/tf-101-3.mp3", Log);
		// The False image is stored as answer 2, matching the key of 2 in the row list checked
		// below.
		Run("tap imgTrueFalsePagerFalse");
		Assert.Contains("TxtfillblankspagerQue TextView \"In town the usual limit is ____ km/h.\"", Screen);
		Run("tap Btn_Fillblankspager");
		Assert.Contains("toast: Please Fill Your Answer", Log);          // nothing chosen yet
		Assert.Contains("DragTopLayout LinearLayout\n        #0 TextView \"30\"\n        #1 TextView \"50\"", Screen);   // the options, made in code
		// Option #1 ("50") is stored as 1, and the key 0,1,0 puts its single 1 at 0-based position
		// 1, so the answer counts as right.
		Run("tap #1");
		Run("tap Btn_Fillblankspager");
		Assert.Contains("RadioButton \"Slow down and look for children\"", Screen);
		// Radio options are stored 1-based: tapping #1 records 2, as the "MCQ-Scenario 2/2" row
		// shows.
		Run("tap #1");
		Run("tap btnMCQPager_Submit");
		// the end prompt: the question as its title, Yes and No as its buttons
		Assert.Contains("dialog: Are you sure you want to start the post-assessment? [0: Yes] [1: No]", Screen);
		// This is checked while the end prompt is still open, so the answers are already stored
		// before it is confirmed.
		Assert.Equal(new[] { "True-False 2/2", "FillInTheBlanks 0,1,0/1", "MCQ-Scenario 2/2" },
			SQLClient.getInstance().GetAllScoreResultList(101, "Pre Assessment").Select(Row));
		// dialog 0 picks Yes, and the wait lets the score screen open.
		Run("dialog 0", "wait 300");
		Assert.True(Top == "FinalScoreActivity", Log);
		Assert.Contains("TxtPercentageScored TextView \"100 % \"", Screen);
		Assert.Contains("TxtFinalScoreRemarks TextView \"Good start: you already know the basics.\"", Screen);
		// The values are user 1, course 101, 100 percent and slide 7.
		WaitFor(() => Received("UpdateScorm", 1, 101, 100, 7) >= 0);
		Assert.True(Received("UpdateScorm", 1, 101, 100, 7) >= 0, Server.State());   // the percentage, at the score slide
		Run("back");
		Assert.Equal("TblofContentActivity", Top);
	}

	[Fact]
	public void PostAssessmentScoresTheRecordedAnswersAndShowsEachResult()
	{
		Download101();
		// Row 12 of the table of contents is the post assessment.
		Run("item ListTblOfContent 12");
		Assert.True(Top == "PostAssestActivity", Log);
		Assert.Contains("TxtTitlePostAssest TextView \"Final assessment\"", Screen);
		Run("tap BtnFinalEvaluation");
		Assert.Equal("CommanAssesmentClass", Top);
		Run("tap imgTrueFalsePagerTrue");                                 // wrong
		Assert.Contains("MMCQ_PagerQuestion_TxtView TextView \"What do you do?\"", Screen);
		Run("tap #2");   // right, in another order, one tapped twice
		Run("tap #0");
		Run("tap #2");
		// MMCQ_Pager_Yes submits the multi-choice answer; the options tapped were 2, 0 and 2.
		Run("tap MMCQ_Pager_Yes");
		Run("tap #1");   // right
		Run("tap btnMCQPager_Submit");
		Run("tap #0");   // wrong
		Run("tap Btn_Fillblankspager", "dialog 0", "wait 300");
		Assert.True(Top == "FinalScoreActivity", Log);
		var screen = Screen;
		// Each question is worth two marks. The four rows score 0, 2, 2 and 0, which is 4 of 8, or
		// 50 %.
		Assert.Contains("TxtPercentageScored TextView \"50 % \"", screen);
		Assert.Contains("TxtFinalScoreRemarks TextView \"You did not reach the pass mark. Review the course and try again.\"", screen);
		// The txtanswerScore lines appear in question order: true-false, multi-choice, single
		// choice, fill in the blanks.
		Assert.Equal(new[] { "0", "2", "2", "0" }, screen.Split('\n').Where(l => l.Contains("txtanswerScore")).Select(l => l.Split('"')[1]));
		// If UpdateScorm was never received its index is -1, and any plan call would end the wait.
		// The Assert on the next line catches that case.
		WaitFor(() => Received("GetTrainingPlan") > Received("UpdateScorm", 1, 101, 50, 27));
		Assert.True(Received("UpdateScorm", 1, 101, 50, 27) >= 0, Server.State());
		Assert.True(Received("GetTrainingPlan") > Received("UpdateScorm", 1, 101, 50, 27), Server.State());   // the plan reloaded after

		// The result rows are in question order, so #1 is the second question.
		Run("tap #1");   // the multi-choice row
		Assert.Equal("ResultDetailActivity", Top);
		Assert.Contains("UserAnswer TextView \"Switch on dipped headlights, Increase your gap\"", Screen);
		Assert.Contains("RightAsnwer TextView \"Switch on dipped headlights, Increase your gap\"", Screen);
		Assert.Contains("txtisright TextView \"Right\"", Screen);
		Run("back");
		Run("tap #3");   // the fill-in-the-blanks row
		Assert.Contains("UserAnswer TextView \"2\"", Screen);
		Assert.Contains("RightAsnwer TextView \"6\"", Screen);
		Assert.Contains("txtisright TextView \"Wrong\"", Screen);
		// The first back leaves the result detail and the second leaves the score screen.
		Run("back", "back");
		Assert.Equal("PostAssestActivity", Top);                          // the post assessment again
	}

	[Fact]
	public void SameQuestionInPreAndPostKeepsTwoRowsAndAnswersAgainReplaceOnlyTheirOwn()
	{
		Download101();
		var api = APIClient.getInstance();
		// The arguments are key, given answer, question text, course, 1, assessment name and
		// question type. The same text is used in both assessments on purpose.
		api.InsertScoreResult("2", "1", "Same text", 101, 1, "Pre Assessment", "True-False");
		api.InsertScoreResult("2", "1", "Same text", 101, 1, "Post Assessment", "True-False");
		api.InsertScoreResult("1,3", "1", "Same text", 101, 1, "Post Assessment", "MMCQ-Scenario");
		// The update names the assessment and the type as well as the text. Only the post
		// assessment's true-false row should change to 2, leaving the pre row at 2/1 and the post
		// MMCQ row with the same text at 1,3/1.
		SQLClient.getInstance().UpdatScoreResult(101, "Post Assessment", "True-False", "Same text", "2");
		Assert.Equal(new[] { "True-False 2/1" }, SQLClient.getInstance().GetAllScoreResultList(101, "Pre Assessment").Select(Row));
		Assert.Equal(new[] { "True-False 2/2", "MMCQ-Scenario 1,3/1" }, SQLClient.getInstance().GetAllScoreResultList(101, "Post Assessment").Select(Row));
	}

	[Fact]
	public void SelfEvaluationSlidesGiveFeedbackWithoutScoringThenMoveOn()
	{
		Download101();
		// Row 11 holds the self-evaluation slides.
		Run("item ListTblOfContent 11");                                  // "Check yourself"
		Assert.True(Top == "CommanAssesmentClass", Log);
		Assert.Contains("\"In rain you should double your following distance.\"", Screen);
		Run("tap imgTrueFalsePagerFalse");
		Assert.Contains("dialogTitle TextView \"Sorry,that's incorrect\"", Screen);
		Assert.EndsWith("tf-101-17-wrong.mp3", Log);
		Run("tap txtDissmiss", "tap LayoutCommanNextArrow", "tap LayoutCommanNextArrow");   // the next one is not answered yet: it stays
		// The counter still shows 14: the second arrow tap did not move past the unanswered
		// question.
		Assert.Contains("TxtCommanCurrentpgno TextView \"14 / 17\"", Screen);
		Run("tap #1");
		Run("tap Btn_Fillblankspager");
		Assert.Contains("dialogTitle TextView \"Congratulations, that's correct\"", Screen);
		Run("tap txtDissmiss", "tap LayoutCommanNextArrow");
		Run("tap #0");
		Run("tap #0");   // one right option twice is not both
		Run("tap MMCQ_Pager_Yes");
		Assert.Contains("dialogTitle TextView \"Sorry,that's incorrect\"", Screen);
		Run("tap txtDissmiss");
		Run("tap #1");
		Run("tap btnMCQPager_Submit");
		Assert.Contains("dialogTitle TextView \"Congratulations, that's correct\"", Screen);
		Run("tap txtDissmiss", "tap LayoutCommanNextArrow");
		// After the last question the next arrow opens the post assessment page.
		Assert.True(Top == "PostAssestActivity", Log);
		// Slide 21 belongs to the last question, so waiting for it covers the earlier slides.
		// Every question reports 0 percent.
		WaitFor(() => Received("UpdateScorm", 1, 101, 0, 21) >= 0);
		Assert.All(new[] { 18, 19, 20, 21 }, slide => Assert.True(Received("UpdateScorm", 1, 101, 0, slide) >= 0, Server.State()));   // each question's own slide
		Assert.DoesNotContain("exception", Log);
		// No score rows are stored under "Main", so these answers give feedback only.
		Assert.Empty(SQLClient.getInstance().GetAllScoreResultList(101, "Main"));
	}

	/// <summary>The final score for these post-assessment answers (type, key, given): percentage and statement.</summary>
	static string Score(params (string type, string key, string given)[] answers)
	{
		// Earlier rows are cleared so each call scores only its own answers. The GUID text gives
		// every question a distinct row, even when two entries have the same type and answers.
		SQLClient.getInstance().DeleteCourseResultDetail();
		foreach (var a in answers)
			APIClient.getInstance().InsertScoreResult(a.key, a.given, "Q" + Guid.NewGuid(), 101, 1, "Post Assessment", a.type);
		Util.fromPostAssessment = true;
		Util.submitScore = false;
		// FinalScoreActivity is started on the device's top activity, with no assessment screens
		// in between.
		Device.Do(() => Device.Top.StartActivity(new Intent(Device.Top, typeof(FinalScoreActivity))));
		// The two texts are joined, for example "100 % " followed by the pass statement.
		string score = Commands.Find<Android.Widget.TextView>("TxtPercentageScored").Text + Commands.Find<Android.Widget.TextView>("TxtFinalScoreRemarks").Text;
		// Closing the score screen returns to the same top activity, so the next call starts from
		// the same place.
		Device.Do(() => Device.Top.Finish());
		return score;
	}

	const string Pass = "Well done, you passed the course.";
	const string Fail = "You did not reach the pass mark. Review the course and try again.";

	[Fact]
	public void ScoringAllRightAllWrongAndThePassMarkExactlyMet()
	{
		Download101();
		// All four types answered right gives 8 of 8 marks.
		Assert.Equal("100 % " + Pass, Score(("True-False", "2", "2"), ("FillInTheBlanks", "0,1,0", "1"), ("MCQ-Scenario", "2", "2"), ("MMCQ-Scenario", "1,3", "1,3")));
		Assert.Equal("0 % " + Fail, Score(("True-False", "2", "1"), ("FillInTheBlanks", "0,1,0", "2"), ("MCQ-Scenario", "2", "3"), ("MMCQ-Scenario", "1,3", "2")));
		// pass mark 60: 6 of 10 marks passes, 5 of 10 does not
		Assert.Equal("60 % " + Pass, Score(("True-False", "2", "2"), ("MCQ-Scenario", "2", "2"), ("MMCQ-Scenario", "1,3", "3"), ("MMCQ-Scenario", "1,3", "1,2,3"), ("True-False", "1", "2")));
		// With five questions worth two marks each, the 60 % case adds up to 2+2+1+1+0, which is 6
		// of 10. This case adds up to 2+2+1+0+0, which is 5 of 10, one mark short.
		Assert.Equal("50 % " + Fail, Score(("True-False", "2", "2"), ("MCQ-Scenario", "2", "2"), ("MMCQ-Scenario", "1,3", "3"), ("True-False", "1", "2"), ("True-False", "1", "2")));
	}

	[Fact]
	public void ScoringEachQuestionType()
	{
		Download101();
		// A single question decides the whole percentage: 2 of 2 marks, or 0.
		Assert.StartsWith("100 % ", Score(("True-False", "1", "1")));
		Assert.StartsWith("0 % ", Score(("True-False", "1", "2")));
		Assert.StartsWith("100 % ", Score(("FillInTheBlanks", "0,0,1", "2")));   // 0-based: the third blank
		Assert.StartsWith("0 % ", Score(("FillInTheBlanks", "0,0,1", "3")));
		Assert.StartsWith("100 % ", Score(("MCQ-Scenario", "3", "3")));
		Assert.StartsWith("0 % ", Score(("MCQ-Scenario", "3", "1")));
		Assert.StartsWith("100 % ", Score(("MMCQ-Scenario", "1,3", "1,3")));
		Assert.StartsWith("50 % ", Score(("MMCQ-Scenario", "1,3", "1")));       // some right: partly
		Assert.StartsWith("50 % ", Score(("MMCQ-Scenario", "1,3", "1,2,3")));   // all right plus a wrong one: partly
		// None of the right options were chosen, so no partial mark is given.
		Assert.StartsWith("0 % ", Score(("MMCQ-Scenario", "1,3", "2,4")));
		Assert.StartsWith("0 % ", Score());                                       // nothing answered
	}
}
