/*
 * Reads rows tied to one course from the class's SQLite connection. Each method filters a single
 * table on an id and returns the matches as a list, and bullet points are looked up by LOList id
 * instead of course id.
 */
using SQLite;
using Android.Content;
using System.Collections.Generic;
using ZALDEFEN.Models;
using Android.App;
using Xamarin.Mobile;
using System.Linq;

namespace ZALDEFEN.Core
{
	public partial class SQLClient
	{
        public List<MCQ> GetMCQByCourseID(int CourseID)
        {
            // sqlite-net turns the predicate into a SQL WHERE clause that runs when ToList is
            // called, and an unmatched id gives an empty list.
            return conn.Table<MCQ>().Where(t => t.CourseId == CourseID).ToList();
        }

        public List<LOList> GetLOListByCourseID(int CourseID)
        {
            return conn.Table<LOList>().Where(t => t.CourseId == CourseID).ToList();
        }

        public List<BulletPoint> GetBulletPointByLOListId(int LOListId)
        {
            // Pass the id of an LOList row, for example one returned by GetLOListByCourseID.
            return conn.Table<BulletPoint>().Where(t => t.LOListId == LOListId).ToList();
        }

        public List<AudioNarator> GetAudioNaratorByCourseID(int CourseID)
        {
            return conn.Table<AudioNarator>().Where(t => t.CourseId == CourseID).ToList();
        }

        public List<ExpertsIntro> GetExpertsIntroByCourseID(int CourseID)
        {
            return conn.Table<ExpertsIntro>().Where(t => t.CourseId == CourseID).ToList();
        }

        public List<LOExpert> GetLOExpertByCourseID(int CourseID)
        {
            return conn.Table<LOExpert>().Where(t => t.CourseId == CourseID).ToList();
        }
        public List<Contents> GetContentsByCourseID(int CourseID)
        {
            // Uses the same exact CourseId match and loads every matching row at once.
            return conn.Table<Contents>().Where(t => t.CourseId == CourseID).ToList();
        }
    }
}
