/*
 * Enums giving numeric codes to assessment kinds, subtypes and marking results; only
 * AssessmentSubType has a zero member, Unknown.
 */
using Android.OS;
using Java.Interop;

namespace ZALDEFEN.Models
{
	public enum AssessmentType
	{
		Knowledge=1,
		Activity
	}

	public enum AssessmentSubType
	{
		Unknown=0,
		CheckedBox=1,
		MultipleChoice,
		TrueFalse,
		DragAndDrop,
		Numeric,
		DragAndDrop_CashBack,
		Sequence,
		FillTheBlank,
		DateClick

	}

	public enum MarkingType
	{
		Right=1,
		Wrong,
		Redo1,
		Redo2,
		UnKnown
	}

}
