/*
 * Grades a learner's answer for four question types. Each overload decides correctness its own
 * way, then loads the stored feedback list by the question's ID and its runtime type name and
 * returns the first entry of type correct or wrong. List.Find returns null when no entry of that
 * type exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using Android.Database;
using Newtonsoft.Json.Linq;
using Android.Graphics.Drawables;

namespace ZALDEFEN
{
	public class SelfEvaluationHelper
	{
		/// <summary>
		/// True/false is correct only when the stored answer equals the chosen integer exactly.
		/// </summary>
		public static Feedback IsAnswerCorrect( TrueFalse truefalse , int Answer)
		{
			var isCorrect = truefalse.QuestionAnswer == Answer;
			var feedbackList = SQLClient.getInstance ().GetFeedbacksByObjectIDAndType (truefalse.TrueFalseId, truefalse.GetType ().Name);
			if (isCorrect) {
				return feedbackList.Find (X => X.Type == FeedBackType.correct);
			} else {
				return feedbackList.Find (X => X.Type == FeedBackType.wrong);
			}
		}

		public static Feedback IsAnswerCorrect(FillInBlanks fillInBlanks, string Answer)
		{
			// QuestionAnswer holds comma-separated flags, and the correct option is the index of
			// the first "1". For "0,1,0", index 1 is correct, so Answer "1" matches. Answer must
			// parse as Int16, or Convert throws.
			var QuestionAnswerArr = fillInBlanks.QuestionAnswer.Split(',');
			var correct = Array.IndexOf (QuestionAnswerArr, "1");
			var Option = Convert.ToInt16 (Answer);
			var isCorrect = correct == Option;
			var feedbackList = SQLClient.getInstance ().GetFeedbacksByObjectIDAndType (fillInBlanks.FillInBlanksId, fillInBlanks.GetType ().Name);
			if (isCorrect) {
				return feedbackList.Find (X => X.Type == FeedBackType.correct);
			} else {
				return feedbackList.Find (X => X.Type == FeedBackType.wrong);
			}
		}

		public static Feedback IsAnswerCorrect(MMCQ mMCQ, List<string> answerLst)
		{
			var isCorrect = false;

			// Correct only if the answer count equals the stored count and every answer string
			// occurs in the stored list. For stored "1,3", answers ["3","1"] pass, while ["1"]
			// fails on count; duplicates are not checked, so ["1","1"] also passes.
			var correctArr = mMCQ.QuestionAnswer.Split(',');
			if (answerLst.Count != correctArr.Length)
			{
				isCorrect = false;
			}
			else {
				isCorrect = true;
			}

			foreach (var answer in answerLst)
			{
				if (Array.IndexOf(correctArr, answer) == -1)
				{
					isCorrect = false;
				}
			}

			var feedbackList = SQLClient.getInstance().GetFeedbacksByObjectIDAndType(mMCQ.MMCQId, mMCQ.GetType().Name);

			if (isCorrect)
			{
				return feedbackList.Find(X => X.Type == FeedBackType.correct);
			}
			else {
				return feedbackList.Find(X => X.Type == FeedBackType.wrong);
			}

		}


		public static Feedback IsAnswerCorrect(MCQ mCQ, string Answer)
		{
			var correct = "";
			// An answer wrapped as JSON is unwrapped to the value of its "#cdata-section"
			// property; any other value is compared as stored, by exact string equality.
			if (mCQ.QuestionAnswer.Contains("#cdata-section")) {
				correct = JObject.Parse (mCQ.QuestionAnswer) ["#cdata-section"].ToString ();
			}
			else{
				correct = mCQ.QuestionAnswer;
			}
			var isCorrect = correct == Answer;


			var feedbackList = SQLClient.getInstance().GetFeedbacksByObjectIDAndType(mCQ.MCQId, mCQ.GetType().Name);

			if (isCorrect)
			{
				return feedbackList.Find(X => X.Type == FeedBackType.correct);
			}
			else {
				
				return feedbackList.Find(X => X.Type == FeedBackType.wrong);

			}

		}
	}
}
