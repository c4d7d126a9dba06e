/*
 * Gives the shared SQLite connection typed save, update and lookup helpers for course content,
 * bullet points, multiple-choice questions, news and assessments. Every method locks the same conn
 * object, so calls from different threads run one at a time on the connection. Lookups build a
 * LINQ query over conn.Table and read the result inside the lock. They hand back the first match
 * in table order, or null when nothing matches. The GetNext…Audio methods keep returning the same
 * row until the caller sets its isAudioDownloaded flag to true and saves it with the matching
 * Update method.
 */
using System;
using System.Linq;
using Android.Content;
using SQLite;
using System.Collections.Generic;
using ZALDEFEN.Models;


namespace ZALDEFEN.Core
{
	public partial class SQLClient
	{
        //----------------------------Clip Operations--------------------
        public BulletPointVideo GetBulletPointVideo(int BulletPointId)
        {
            // The lock on conn is taken here and in every other method, so reads cannot interleave
            // with inserts, updates or deletes running on another thread.
            lock (conn)
            {
                // FirstOrDefault runs the query inside the lock and yields null when no video row
                // has this BulletPointId; if several match, only the first is returned.
                return conn.Table<BulletPointVideo>().Where(c => c.BulletPointId == BulletPointId).FirstOrDefault();
            }
        }
       

        //----------------------------BulletPoint Operations--------------------
        public int UpdateBulletPoint(BulletPoint bulletPoint)
        {
            lock (conn)
            {
                // Update matches the row by the object's primary key and returns how many rows
                // changed, so 0 means no stored row had that key.
                return conn.Update(bulletPoint);
            }
        }

        public List<BulletPoint> GetAllBulletPointList(int LOListId)
        {
            lock (conn)
            {
                // ToList reads every matching row while the lock is held, so the caller gets a
                // finished list rather than a lazy query that would hit the connection later
                // outside the lock.
                return conn.Table<BulletPoint>().Where(c => c.LOListId == LOListId).ToList();
            }
        }

        public BulletPoint GetNextAudioBulletPoint()
        {
            lock (conn)
            {
                // All pending rows are loaded, but only the first is used, so which bullet point
                // comes next depends only on table order.
                var listType = conn.Table<BulletPoint>().Where(t => t.isAudioDownloaded == false).ToList();
                if (listType.Count > 0)
                {
                    return listType[0];
                }
            }
            
            return null;
        }

        //----------------------------Main Content Operations--------------------
        public int SaveMainContent(MainContent mainContent)
        {
            lock (conn)
            {
                // Insert returns the count of rows added, not the new row's key.
                return conn.Insert(mainContent);
            }
        }

        public int UpdatMainContent(MainContent mainContent)
        {
            lock (conn)
            {
                return conn.Update(mainContent);
            }
        }

        public List<MainContent> GetAllMainContentList(int courseId)
        {
            lock (conn)
            {
                return conn.Table<MainContent>().Where(c => c.courseId == courseId).ToList();
            }
        }

        public MainContent nextMainContent(int contentID,int courseId)
        {
            lock (conn)
            {
                // This matches IndexId exactly rather than looking for the following index, so the
                // caller must pass the index of the item it wants. For example, contentID 4 with
                // courseId 2 returns the course-2 item whose IndexId is 4, or null if none.
                var content = conn.Table<MainContent>().Where(c => c.IndexId == contentID && c.courseId == courseId).ToList();
               if (content.Count > 0)
                {
                    return content[0];
                }
            }
            return null;
        }
        //----------------------------MCQ Operations--------------------
        public MCQ SaveMCQ(MCQ mcq)
        {
            lock (conn)
            {
                // The row count from Insert is discarded; the method returns the same instance it
                // was given.
                conn.Insert(mcq);
                return mcq;
            }
        }

        public int UpdateMCQ(MCQ mcq)
        {
            lock (conn)
            {
                return conn.Update(mcq);
            }
        }

        public List<MCQ> GetAllMCQList()
        {
            lock (conn)
            {
                // Rows from every course are returned, with no course filter.
                return conn.Table<MCQ>().ToList();
            }
        }

        public MCQ GetNextAudioMCQ()
        {
            lock (conn)
            {
                // This works like GetNextAudioBulletPoint: the first MCQ still waiting for audio
                // is returned, or null once every row is marked downloaded.
                var listType = conn.Table<MCQ>().Where(t => t.isAudioDownloaded == false).ToList();
                if (listType.Count > 0)
                {
                    return listType[0];
                }
            }

            return null;
        }

        public MCQ GetMCQ(int id)
        {
            lock (conn)
            {
                var mcq = conn.Table<MCQ>().Where(f => f.MCQId == id).ToList();
                if (mcq.Count > 0)
                {
                    return mcq[0];
                }
            }
            return null;
        }

      
        public MCQ GetMCQMainList(int id)
        {
            lock (conn)
            {
                // Slide numbers can repeat across courses, so this may find one row for each
                // course that uses the slide.
                var mcq = conn.Table<MCQ>().Where(f => f.currentSlideNumber == id).ToList();
                if (mcq.Count > 0)
                {
                    // The selected course is only checked when more than one row matches. A single
                    // match is returned even if it belongs to another course.
                    if (mcq.Count > 1)
                    {
                        foreach (var item in mcq)
                        {
                            // The int CourseId is turned into a string to compare it with
                            // Util.selectedCourseID. Suppose slide 3 has rows for courses 5 and 7
                            // in that order. A selectedCourseID of "7" returns the course-7 row.
                            if (string.Equals(item.CourseId.ToString(), Util.selectedCourseID))
                            {
                                return item;
                            }
                        }
                    }
                    // If no row matches the selected course, the first match is used instead. With
                    // rows for courses 5 and 7 and a selectedCourseID of "9", the course-5 row is
                    // returned.
                    return mcq[0];
                }
            }
            return null;
        }

        public MCQ GetMCQMainList(int courseId, int id)
        {
            lock (conn)
            {
                // Filtering on both slide number and course avoids depending on
                // Util.selectedCourseID. When nothing matches, null is returned instead of a row
                // from another course.
                var mcq = conn.Table<MCQ>().Where(f => f.currentSlideNumber == id && f.CourseId == courseId).ToList();
               if (mcq.Count > 0)
                {
                    return mcq[0];
                }
            }
            return null;
        }

        public MCQ GetMCQDetail(string questionText, string assessment, int courseId)
        {
            lock (conn)
            {
                // The question text and template mode must match exactly, case included, together
                // with the course. When duplicates exist, the first stored row wins.
                var mcq = conn.Table<MCQ>().Where(t => t.QuestionText == questionText && t.TemplateMode == assessment && t.CourseId== courseId).ToList();
                if (mcq.Count > 0)
                {
                    return mcq[0];
                }
            }
            return null;
        }

        //----------------------------MMCQ Operations--------------------
        public MMCQ SaveMMCQ(MMCQ mmcq)
        {
            lock (conn)
            {
                // As with SaveMCQ, the caller gets back the object it passed in.
                conn.Insert(mmcq);
                return mmcq;
            }
        }

        public int UpdateMMCQ(MMCQ mmcq)
        {
            lock (conn)
            {
                // Returns 0 when no stored MMCQ has this object's primary key.
                return conn.Update(mmcq);
            }
        }

        public List<MMCQ> GetAllMMCQList()
        {
            lock (conn)
            {
                return conn.Table<MMCQ>().ToList();
            }
        }

        public MMCQ GetNextAudioMMCQ()
        {
            lock (conn)
            {
                // The first MMCQ still waiting for audio is returned, or null when none are left.
                var listType = conn.Table<MMCQ>().Where(t => t.isAudioDownloaded == false).ToList();
                if (listType.Count > 0)
                {
                    return listType[0];
                }
            }

            return null;
        }

        public MMCQ GetMMCQ(int id)
        {
            lock (conn)
            {
                var mmcq = conn.Table<MMCQ>().Where(f => f.MMCQId == id).ToList();
                if (mmcq.Count > 0)
                {
                    return mmcq[0];
                }
            }
            return null;
        }

        public MMCQ GetMMCQMainList(int id)
        {
            lock (conn)
            {
                // Unlike the single-argument GetMCQMainList, this makes no choice by selected
                // course. It returns the first row with this slide number from any course.
                var mmcq = conn.Table<MMCQ>().Where(f => f.currentSlideNumber == id).ToList();
                if (mmcq.Count > 0)
                {
                    return mmcq[0];
                }
            }
            return null;
        }

        public MMCQ GetMMCQMainList(int courseId, int id)
        {
            lock (conn)
            {
                // Slide number and course must both match; null is returned when either one fails.
                var mmcq = conn.Table<MMCQ>().Where(f => f.currentSlideNumber == id && f.CourseId == courseId).ToList();
                if (mmcq.Count > 0)
                {
                    return mmcq[0];
                }
            }
            return null;
        }

        public MMCQ GetMMCQDetail(string questionText, string assessment, int courseId)
        {
            lock (conn)
            {
                // This uses the same exact three-field match as GetMCQDetail, applied to the MMCQ
                // table.
                var mmcq = conn.Table<MMCQ>().Where(t => t.QuestionText == questionText && t.TemplateMode == assessment && t.CourseId == courseId).ToList();
                if (mmcq.Count > 0)
                {
                    return mmcq[0];
                }
                
            }
            return null;
        }

        //----------------------------NewsHeader Operations--------------------
        public int SaveNewsHeader(News newsHeader)
        {
            lock (conn)
            {
                // Each call adds a new row; nothing here stops the same news item from being
                // stored twice.
                return conn.Insert(newsHeader);
            }
        }
        public int UpdateNewsHeader(News newsHeader)
        {
            lock (conn)
            {
                return conn.Update(newsHeader);
            }
        }

        public void DeleteAllNewsHeader()
        {
            lock (conn)
            {
                // Every News row is removed; afterwards GetAllNewsHeader returns an empty list.
                conn.DeleteAll<News>();
            }
        }

        public List<News> GetAllNewsHeader()
        {
            lock (conn)
            {
                // The News table is read in full in table order, with no filter.
                return conn.Table<News>().ToList();
            }
        }

        //----------------------------PostAssessment Operations--------------------
        public int SavePostAssessment(PostAssessment postAssessment)
        {
            lock (conn)
            {
                return conn.Insert(postAssessment);
            }
        }

        public int UpdatePostAssessment(PostAssessment postAssessment)
        {
            lock (conn)
            {
                // Returns the number of rows changed, which is 0 if the assessment's key is not
                // already stored.
                return conn.Update(postAssessment);
            }
        }

        public List<PostAssessment> GetAllPostAssessmentList()
        {
            lock (conn)
            {
                return conn.Table<PostAssessment>().ToList(); 
            }
        }

        public PostAssessment GetPostAssessmentDetail(int courseId)
        {
            lock (conn)
            {
                // Only the first assessment for the course is used; a course with no row gives
                // null.
                var postAssessment = conn.Table<PostAssessment>().Where(c => c.CourseId == courseId).ToList();
                if (postAssessment.Count > 0)
                {
                    return postAssessment[0];
                }
                return null;
            }
            
        }

        //----------------------------PreAssessment Operations--------------------
        public int SavePreAssessment(PreAssessment preAssessment)
        {
            lock (conn)
            {
                return conn.Insert(preAssessment);
            }
        }

        public int UpdatePreAssessment(PreAssessment preAssessment)
        {
            lock (conn)
            {
                return conn.Update(preAssessment);
            }
        }

        public List<PreAssessment> GetAllPreAssessmentList()
        {
            lock (conn)
            {
                return conn.Table<PreAssessment>().ToList();
            }
        }

        public PreAssessment GetPreAssessmentDetail(int courseID)
        {
            lock (conn)
            {
               // Matching rows for the course are collected, and the first one is returned below.
               var preAssessment= conn.Table<PreAssessment>().Where(v => v.CourseId == courseID).ToList();
                if (preAssessment.Count > 0)
                {
                    return preAssessment[0];
                }
            }
            return null;
        }

        //------------------------Programs------------------------------------
        public List<Programms> GetAllSubCourses()
        {
            lock (conn)
            {
                // Every stored program row is returned, across all courses.
                return conn.Table<Programms>().ToList();
            }
        }

        public  List<string> GetAllCoursesId()
        {
            lock (conn)
            {
                // Rows are read in table order, so the ID list keeps that order and any repeated
                // courseid values.
                List<Programms> subCoursesList = conn.Table<Programms>().ToList();
                List<string> IDList = new List<string>();
                // With an empty table the loop is skipped, and an empty list is returned rather
                // than null.
                if (subCoursesList.Count > 0)
                {
                    foreach (Programms p in subCoursesList)
                    {
                        IDList.Add(p.courseid);
                    }
                }
                // The list is built inside the lock from a finished read, so it is safe to use
                // after the lock is released.
                return IDList;
            }
        }
        }
}
