/*
 * Data access over the SQLite connection conn for program/course rows and for Score,
 * ScoreResultHistory, ScoreResult, Splash, SubContent, TableOfContents and ContentIndex rows. Each
 * method holds a lock on conn for its whole query or write, so threads sharing this client take
 * turns on the connection. Lookups by key load every matching row into a list and use only the
 * first, returning null (or 0 for updates) when the list is empty. Read-modify-write methods such
 * as UpdateCourseProgress, UpdatScoreResult and UpdateTotalCount do the read and the write under
 * one lock.
 */
using System;
 
using System.Collections.Generic;
 
using System.Linq;
 
 
 
using SQLite;
 
using ZALDEFEN.Models;
 
namespace ZALDEFEN.Core
 
{
    public partial class SQLClient
 
    {
 
        /// <summary>
        /// Deletes only the first row whose courseid matches, so any further rows with that
        /// courseid stay; no match leaves the table unchanged.
        /// </summary>
        public void DeleteProgram(string courseID)
        {
            lock (conn)
            {
                var data = conn.Table<Programms>().Where(v => v.courseid == courseID).ToList();
                if (data.Count > 0)
                {
                    conn.Delete(data[0]);
                }
            }
        }

        /// <summary>
        /// Clears the whole Programms table and returns the number of rows removed.
        /// </summary>
        public int DeleteAllPrograms()
        {
            lock (conn)
            {
                return conn.DeleteAll<Programms>();
            }
        }

        /// <summary>
        /// Returns every row whose ProgramRef matches, or an empty list rather than null when none
        /// do.
        /// </summary>
        public List<Programms> GetSubCourses(string programRefID)
        {
            lock (conn)
            {
                return conn.Table<Programms>().Where(v => v.ProgramRef == programRefID).ToList();
            }
        }
        /// <summary>
        /// A row must match both ProgramRef and courseid; the first match is returned, null when
        /// there is none.
        /// </summary>
        public Programms CheckProgram(string programRefID,string courseID)
        {
            lock (conn)
            {
                var data = conn.Table<Programms>().Where(v => v.ProgramRef == programRefID && v.courseid == courseID).ToList();
                if(data.Count > 0)
                {
                    return data[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Uses the same filter as DeleteProgram and returns the first match, or null when the
        /// course has no row.
        /// </summary>
        public Programms GetCourse(string courseID)
        {
            lock (conn)
            {
                var data = conn.Table<Programms>().Where(v => v.courseid == courseID).ToList();
                if (data.Count > 0)
                {
                    return data[0];
                }
                return null;
            }
        }

        public List<Programms> GetCourseList(string courseID)
        {
            lock (conn)
            {
                var data = conn.Table<Programms>().Where(v => v.courseid == courseID).ToList();
                // The shared Util.SelectedCourseList is assigned before the count check, so with
                // no match it holds an empty list while the caller receives null.
                Util.SelectedCourseList = data;
                if (data.Count > 0)
                {
                    return data;
                }
                return null;
            }
        }
        /// <summary>
        /// Progress is stored as text, so a progressValue of 75 is written as "75"; a courseID with
        /// no row changes nothing.
        /// </summary>
        public void UpdateCourseProgress(string courseID, int progressValue)
        {
            lock (conn)
            {
                var data = conn.Table<Programms>().Where(v => v.courseid == courseID).ToList();
                if (data.Count > 0)
                {
                    var updateLocal = data[0];
                    updateLocal.Progress = progressValue.ToString();
                    // UpdateProgram(Programms) locks conn again on the same thread; C# lock is
                    // reentrant for the thread that already holds it, so this nested lock does not
                    // block.
                    UpdateProgram(updateLocal);
                }
            }
        }

        public int SaveProgram(Programms program)
        {
            lock (conn)
            {
                return conn.Insert(program);
            }
        }

        public List<Programms> GetProgramms()
        {
            lock (conn)
            {
                // Keeps one row per ProgramName, the one with the lowest ProgramID. For rows (ID
                // 5, "A"), (ID 2, "A"), (ID 7, "B") the result is ID 2 and ID 7, in the order each
                // name first appears in GetAllProgramms. GetAllProgramms takes the same lock again
                // on this thread.
                return GetAllProgramms().GroupBy(m => m.ProgramName).Select(g => g.OrderBy(x => x.ProgramID).First()).ToList();
            }
        }

        public List<Programms> GetAllProgramms()
        {
            // string.Format with no arguments returns the text unchanged, so this is a plain
            // select of every Programms row.
            var query = string.Format("SELECT * FROM Programms");
            lock (conn)
            {
                return conn.Query<Programms>(query);
            }
        }

        /// <summary>
        /// The read and the update run under one lock, so another thread cannot change the row in
        /// between. Returns 0 when courseID has no row.
        /// </summary>
        public int UpdateProgram(string courseID, string notesMsg)
        {
            var userProgramms  =new List<Programms>();
            lock (conn)
            {
                userProgramms = conn.Table<Programms>()
               .Where(v => v.courseid == courseID).ToList();

                if (userProgramms.Count > 0)
                {
                    var program = userProgramms[0];
                    program.Notes = notesMsg;
                    return conn.Update(program);
                }
            }
            // Reached only after the lock is released, when no row has that courseID.
            return 0;
        }

        /// <summary>
        /// Writes every column of the given object back to the stored row and returns the count of
        /// rows updated.
        /// </summary>
        public int UpdateProgram(Programms programm)
        {
            lock (conn)
            {
                return conn.Update(programm);
            }
        }

        public int SaveScore(Score score)
        {
            lock (conn)
            {
                return conn.Insert(score);
            }
        }

        /// <summary>
        /// Writes the given Score back to the table and returns the count of rows updated, like the
        /// other Updat methods here.
        /// </summary>
        public int UpdatScore(Score score)
        {
            lock (conn)
            {
                return conn.Update(score);
            }
        }

        public List<Score> GetAllScoreList()
        {
            lock (conn)
            {
                return conn.Table<Score>().ToList();
            }
        }

        public int SaveScoreHistory(ScoreResultHistory score)
        {
            lock (conn)
            {
                return conn.Insert(score);
            }
        }

        /// <summary>
        /// Deletes history for all courses, not one course, and returns the number of rows removed.
        /// </summary>
        public int DeleteScoreHistory()
        {
            lock (conn)
            {
                return conn.DeleteAll<ScoreResultHistory>();
            }
        }

        public int UpdatScoreHistory(ScoreResultHistory score)
        {
            lock (conn)
            {
                return conn.Update(score);
            }
        }

        public List<ScoreResultHistory> GetAllScoreHistoryList(int courseID)
        {
            lock (conn)
            {
                // Rows for one course, ordered with the highest ScoreHistoryId first.
                return conn.Table<ScoreResultHistory>().Where(v => v.CourseId == courseID).OrderByDescending(i => i.ScoreHistoryId).ToList();
            }
        }

        public int SaveScoreResult(ScoreResult scoreResult)
        {
            lock (conn)
            {
                return conn.Insert(scoreResult);
            }
        }

        public Score GetScore(string assessment, int courseID)
        {
            lock (conn)
            {
                // A row must match both TemplateMode and CourseId; when several do, only the first
                // is returned.
                var scoreList = conn.Table<Score>()
                  .Where(v => (v.TemplateMode == assessment) && (v.CourseId == courseID)).ToList();
                if (scoreList.Count > 0)
                {
                    return scoreList[0];
                }
            }
            // Null is returned after the lock is released when no score matches.
            return null;
        }

        /// <summary>
        /// Matches on course, assessment type, question type and question text, as
        /// CheckScoreResultList does. Only the first match is updated, and the method returns 0
        /// when no row matches.
        /// </summary>
        public int UpdatScoreResult(int courseId, string assessment, string type, string questionText, string userAnswer)
        {
            lock (conn)
            {
                var output = conn.Table<ScoreResult>()
                .Where(v => (v.courseId == courseId) && (v.AssessmentType == assessment) && (v.Type == type) && (v.QuestionText == questionText)).ToList();

                if (output.Count > 0)
                {
                    var update = output[0];
                    update.UserAnswer = userAnswer;
                    return conn.Update(update);
                }

                // No row matched the four fields, so nothing was written.
                return 0;
            }
        }

        /// <summary>
        /// Every result for one course and assessment type, across all question types and texts.
        /// </summary>
        public List<ScoreResult> GetAllScoreResultList(int courseId, string assessment)
        {
            lock (conn)
            {
                return conn.Table<ScoreResult>()
                  .Where(c => (c.courseId == courseId) && (c.AssessmentType == assessment)).ToList();
            }
        }

        /// <summary>
        /// Returns every row matching all four fields; callers can test for an empty list to choose
        /// between SaveScoreResult and UpdatScoreResult.
        /// </summary>
        public List<ScoreResult> CheckScoreResultList(int courseId, string assessment, string type, string questionText)
        {
            lock (conn)
            {
                return conn.Table<ScoreResult>()
                  .Where(c => (c.courseId == courseId)&&(c.AssessmentType == assessment)&&(c.Type == type)&&(c.QuestionText == questionText)).ToList();
            }
        }

        public int SaveSplash(Splash splash)
        {
            lock (conn)
            {
                return conn.Insert(splash);
            }
        }

        public int UpdatSplash(Splash splash)
        {
            lock (conn)
            {
                return conn.Update(splash);
            }
        }

        public List<Splash> GetAllSplashList()
        {
            lock (conn)
            {
                return conn.Table<Splash>().ToList();
            }
        }
        /// <summary>
        /// All splash rows for the course, as a list that is empty when it has none.
        /// </summary>
        public List<Splash> GetSplashDetail(int courseID)
        {
            lock (conn)
            {
                return conn.Table<Splash>().Where(v => v.CourseId== courseID).ToList();
            }
        }

        public int SaveSubContent(SubContent subContent)
        {
            lock (conn)
            {
                return conn.Insert(subContent);
            }
        }

        public int UpdatSubContent(SubContent subContent)
        {
            lock (conn)
            {
                return conn.Update(subContent);
            }
        }

        /// <summary>
        /// Filters on both course and assessment type, the same pair GetAllScoreResultList uses.
        /// </summary>
        public List<SubContent> GetAllSubContentList(int courseId, string assessment)
        {
            lock (conn)
            {
                return conn.Table<SubContent>()
                  .Where(c => (c.courseId == courseId) && (c.AssessmentType == assessment)).ToList();
            }
        }

        public int SaveTableOfContents(TableOfContents tableOfContents)
        {
            lock (conn)
            {
                return conn.Insert(tableOfContents);
            }
        }

        public int UpdatTableOfContents(TableOfContents tableOfContents)
        {
            lock (conn)
            {
                return conn.Update(tableOfContents);
            }
        }

        public List<TableOfContents> GetAllTableOfContentsList()
        {
            lock (conn)
            {
               return conn.Table<TableOfContents>().ToList();
            }
        }
        /// <summary>
        /// First table-of-contents row for the course, or null when it has none.
        /// </summary>
        public TableOfContents GetTableOfContentsDetail(int courseID)
        {
            lock (conn)
            {
                var data = conn.Table<TableOfContents>().Where(v => v.CourseId == courseID).ToList();
                if (data.Count > 0)
                {
                    return data[0];
                }
                return null;
            }
        }
        public int UpdateTotalCount(int courseID, string totalCount)
        {
            lock (conn)
            {
                var data = conn.Table<TableOfContents>().Where(v => v.CourseId == courseID).ToList();

                if (data.Count > 0)
                {
                    var update = data[0];
                    // totalCount arrives as text, so "12" is stored as 12. Non-numeric text makes
                    // Convert.ToInt32 throw FormatException, and a value outside the int range
                    // throws OverflowException; in both cases the lock statement still releases
                    // conn.
                    update.totalCount = Convert.ToInt32(totalCount);
                    return conn.Update(update);
                }

                // No table-of-contents row exists for the course, so 0 rows were updated.
                return 0;
            }
        }

        public int SaveContentIndex(ContentIndex contentIndex)
        {
            lock (conn)
            {
                return conn.Insert(contentIndex);
            }
        }

        public int UpdateContentIndex(ContentIndex contentIndex)
        {
            lock (conn)
            {
                return conn.Update(contentIndex);
            }
        }

        /// <summary>
        /// All content index rows for the course, as a list that is empty when it has none.
        /// </summary>
        public List<ContentIndex> GetAllContentIndexList(int courseId)
        {
            lock (conn)
            {
                return conn.Table<ContentIndex>()
                  .Where(c => c.CourseId == courseId).ToList();
            }
        }
    }
}
