/*
 * Serves as a static helper for an Android course app: it plays course audio through one shared
 * MediaPlayer, downloads a course's audio files, deletes a course's stored records and folder, and
 * loads and reshapes bitmaps. Audio file names come from records fetched through SQLClient. Each
 * name plus Util.audioExtension is appended to a base URL to download and to documentsPath plus
 * the course ID to store locally, and PlaySound reads back from that same folder. Playback state
 * is shared through static fields, so PlaySound first awaits StopSound, which clears the
 * completion callback and stops the player, before it sets a new callback. Download progress goes
 * out through the UpdateProgress event, either from DownloadCourseAudios or from the chain of
 * Get*File steps that each hand off to the next.
 */
using System;
using System.Linq;
using System.Runtime;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Views.InputMethods;
using Android.Widget;
using Environment = Android.OS.Environment;
using Path = System.IO.Path;
using HttpResponseMessage = System.Net.Http.HttpResponseMessage;
using MediaPlayer = Android.Media.MediaPlayer;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using Android.Renderscripts;


using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZALDEFEN
{
	/// <summary>
	/// Has only static members apart from the constructor, so its player, callback, cached paths
	/// and scale values are process-wide and shared by every caller.
	/// </summary>
	public class Utility
	{
		#region Static variable and Properties

		/// <summary>
		/// A Json.NET contract resolver that keeps a member in the output only if reading it
		/// through reflection succeeds. Properties whose getters throw are dropped instead of
		/// making the whole serialization fail.
		/// </summary>
		private class CustomResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				// The getter is invoked here only as a test and its value is thrown away, so each
				// serialized property is read twice: once by this check and once by the
				// serializer.
				property.ShouldSerialize = instance =>
				{
					try
					{
						// For a member that is not a property, such as a field, this cast throws;
						// the empty catch then turns that into false, so such members are never
						// serialized.
						PropertyInfo pi = (PropertyInfo)member;
						if (pi.CanRead)
						{
							pi.GetValue(instance, null);
							return true;
						}
					}
					catch { }
					return false;
				};
				return property;
			}
		}
		/// <summary>
		/// The callback that runs when the shared player finishes a clip. PlaySound sets it and
		/// StopSound clears it. The player's Completion handler reads this field at the moment
		/// playback ends, so only the most recently set action runs.
		/// </summary>
		private static Action m_CompletionAction;
		public static MediaPlayer _player;
		/// <summary>
		/// Creates the MediaPlayer lazily on first access and never returns null, because it builds
		/// a new one whenever _player has been cleared. The catch block in PlaySound depends on
		/// that rebuild after it releases a failed player.
		/// </summary>
		public static MediaPlayer player
		{
			get
			{
				if (_player == null)
				{
					_player = new MediaPlayer();
					// Subscribing through the property does not create a second player, because
					// _player is already assigned and this inner access returns it. The handler is
					// attached once per instance, so a rebuilt player gets its own single
					// subscription.
					player.Completion += delegate
					{
                        if (m_CompletionAction != null)
						{
							m_CompletionAction();
						}
					};
				}
				return _player;
			}
		}
       /// <summary>
       /// StopSound cancels, disposes and nulls this source, so after any stop it is null until
       /// something assigns a new one.
       /// </summary>
       public static CancellationTokenSource m_CompletionActionCSource = null;
		private static string _documentsPath;
		/// <summary>
		/// Cached path of the app's personal folder. Course audio lives in subfolders named by
		/// course ID under it, for example documentsPath + "/12" for course 12.
		/// </summary>
		public static string documentsPath
		{
			get
			{
				// IsNullOrWhiteSpace already covers the empty case, so the lookup reruns only
				// while the cached value is null or blank.
				if (string.IsNullOrEmpty(_documentsPath) || String.IsNullOrWhiteSpace(_documentsPath))
				{
					_documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
				}
				return _documentsPath;
			}
		}

		/// <summary>
		/// The scale values have no backing field. They are stored in Util's cache under fixed
		/// keys, so any code that reads "BIG_SCALE" through Util sees the same value.
		/// </summary>
		public static float BIG_SCALE {
			get {
				return Util.GetCachedItemValue<float> ("BIG_SCALE");
			}
			set { Util.PutCachedItemValue ("BIG_SCALE", value);
			}
		}
		public static float SMALL_SCALE
		{
			get
			{
				return Util.GetCachedItemValue<float> ("SMALL_SCALE");
			}
			set
			{
				Util.PutCachedItemValue ("SMALL_SCALE", value);
			}
		}
		public static int FIRST_PAGE
		{
			get
			{
				return Util.GetCachedItemValue<int> ("FIRST_PAGE");
			}
			set
			{
				Util.PutCachedItemValue ("FIRST_PAGE", value);
			}
		}

		/// <summary>
		/// Shares Util's cache under the key "filename_f". PlaySound and ResumeSound take
		/// parameters with the same name, which hide this property inside those methods.
		/// </summary>
		private static string filename {
			get {
				return Util.GetCachedItemValue<string> ("filename_f");
			}
			set {
				Util.PutCachedItemValue ("filename_f", value);
			}
		}
		/// <summary>
		/// ResumeSound sets it to true and PauseSound sets it to false; neither checks whether the
		/// player actually started or paused.
		/// </summary>
		public static bool _isPlayerRunning = false;

		/// <summary>
		/// Each new instance rewrites the cached defaults: BIG_SCALE 1, SMALL_SCALE 0.8 and
		/// FIRST_PAGE 9. Constructing a Utility after those values were changed resets them for
		/// everyone.
		/// </summary>
		public Utility()
		{
			BIG_SCALE = 1f;
			SMALL_SCALE = 0.8f;
			FIRST_PAGE = 9;
		}

		/// <summary>
		/// Fire-and-forget: the method is async void, so callers cannot await it or catch its
		/// errors. It stops current playback, stores the new completion callback, then plays
		/// documentsPath/&lt;course&gt;/&lt;filename&gt;&lt;audioExtension&gt; on a background
		/// task. If the file is missing or Util.action_playSound is false, nothing plays and no
		/// error is raised.
		/// </summary>
		public static async void PlaySound(string filename, Action CompletionAction = null, bool retry = true)
		{
			await StopSound();
			// The course ID is read before the background task starts, so a course switch while
			// the task waits or runs cannot change which folder is used.
			var scid = Util.selectedCourseID;
            if (CompletionAction != null)
            {
                // Cloning a delegate gives a new delegate object that still invokes the same
                // targets, so the stored callback behaves exactly like the one passed in.
                m_CompletionAction = (Action)CompletionAction.Clone();
            }

			// Setting up the player and preparing the file run on a thread-pool task. The
			// synchronous Prepare call therefore blocks that task, not the caller.
			Task.Factory.StartNew(() => {
				// A global switch: when it is false the whole body is skipped, and the completion
				// callback stored above never runs because nothing starts.
				if (Util.action_playSound)
				{
					string fileNameStr = filename + Util.audioExtension;
					// Worked example: a documents path of "/files", a course ID of "12" and a file
					// name of "intro" give "/files/12/intro" followed by Util.audioExtension.
					string localPath1 = Path.Combine(documentsPath + "/" + scid, fileNameStr);
					if (File.Exists(localPath1))
					{
						try
						{
                                // MediaPlayer needs SetDataSource, then Prepare, then Start, in
                                // that order. StopSound's Reset is what returns a playing player
                                // to the idle state in which a new data source is accepted.
                                player.SetDataSource(localPath1);
                                player.Prepare();
                                player.Start();

						}
						catch (Exception exception)
						{
							Console.WriteLine("Error : " + exception.Message);
							// After a failure the player is released and cleared so the next
							// access to player builds a fresh instance, and playback is retried
							// once with it.
							if (_player != null) { _player.Release(); _player = null; }
							// The retry passes false, so each PlaySound call makes at most two
							// attempts. The retry goes through the full method again, including
							// StopSound and a fresh read of the selected course.
							if (retry) PlaySound(filename, CompletionAction, false);
						}
					}
				}
			});
		}

		/// <summary>
		/// Returns the outer task from StartNew. The delegate contains no await, so all of its work
		/// finishes before that outer task completes, and awaiting the result in PlaySound really
		/// waits for the stop. Errors are written to the console and not passed on.
		/// </summary>
		public static Task StopSound()
		{
			return Task.Factory.StartNew(async delegate
			{
				try
				{
					// Clearing the callback first means a later clip cannot fire the previous
					// caller's action.
					if (m_CompletionAction != null)
					{
						m_CompletionAction = null;
					}
					if (m_CompletionActionCSource != null) {
						m_CompletionActionCSource.Cancel ();
						m_CompletionActionCSource.Dispose ();
						m_CompletionActionCSource = null;
					}

					// Reading player here creates one if none exists. Stop and Reset run only
					// while it is playing, so a paused player keeps its data source.
					if (player.IsPlaying)
					{
						player.Stop();
						player.Reset();
					}
				}
				catch(Exception e) {
                    Console.WriteLine(e.Message);
				}
			});
		}

        private static void HandleEventHandler(object sender, EventArgs e)
        {
           
        }

		/// <summary>
		/// Start resumes a paused MediaPlayer from where it stopped. Because the player getter
		/// never yields null, this call goes to the existing or a newly built player.
		/// </summary>
		public static void ResumeSound(string filename)
		{
            _isPlayerRunning = true;
			if (player != null)
			{
				player.Start();
			}
			else
			{
				PlaySound(filename);
			}
		}

		/// <summary>
		/// Pause keeps the current position, so a later ResumeSound continues from the same point.
		/// </summary>
		public static void PauseSound()
		{
			_isPlayerRunning = false;
			if (player != null)
			{
				player.Pause();
			}
		}

		/// <summary>
		/// Sends a percentage from 0 to 100 and a label. DownloadCourseAudios sends an empty label,
		/// while the Get*File chain sends the name of its current step.
		/// </summary>
		public static event Action<int, string> UpdateProgress;
		#endregion

		#region Download the Course audios and Delete

		/// <summary>
		/// Downloads every missing audio file of one course, one file at a time, reporting progress
		/// after each. It returns at once if the course's IsMediaDownloaded flag is set or if the
		/// course has no audio categories at all. A course whose categories hold only blank names
		/// ends up with zero files, so the loop and the progress reports are skipped.
		/// </summary>
		public static async Task DownloadCourseAudios(string baseURL, int CourseID)
		{
			if (Util.GetCourseInfo(CourseID).IsMediaDownloaded) { return; }
			Dictionary<string, List<string>> AudioFileslst = GetAllCourseAudioFiles(CourseID);
			// This counts categories, not file names. A course with an empty category list still
			// goes on, and a zero file count simply skips the download loop.
			if (AudioFileslst.Count < 1) { return; }
			System.String pathForFiles = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/" + CourseID.ToString();
			// The course folder must exist before anything is written, because WebClient does not
			// create missing directories.
			if (!Directory.Exists(pathForFiles)) { Directory.CreateDirectory(pathForFiles); }

			List<string> FilestoDownload = new List<string>();
			// Maps each distinct file name to whether it was already on disk. A name found in two
			// categories is checked and queued only once, and blank names are skipped entirely.
			Dictionary<string, Boolean> AllGeneratedFiles = new Dictionary<string, Boolean>();
			try
			{
				foreach (var key in AudioFileslst.Keys)
				{
					foreach (var item in AudioFileslst[key])
					{
						if (!string.IsNullOrWhiteSpace(item) && !AllGeneratedFiles.ContainsKey(item))
						{
							string fileNameStr = item + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + CourseID.ToString(), fileNameStr);
							if (File.Exists(localPath1))
							{
								AllGeneratedFiles.Add(item, true);
							}
							else
							{
								AllGeneratedFiles.Add(item, false);
								FilestoDownload.Add(item);
							}
						}
					}
				}
			}
			catch (Exception e) { throw e; }

            string localurl;
            Uri url;
            int filecount = FilestoDownload.Count;
			// Processes only the queued missing files, in the order found. The file-count
			// denominator covers only these, so previously stored files do not count toward
			// progress.
			for (int i = 0; i <= filecount - 1; i++)
			{
				string localPath1 = Path.Combine(Utility.documentsPath + "/" + CourseID.ToString(), FilestoDownload[i] + Util.audioExtension);
				localurl = baseURL + FilestoDownload[i] + Util.audioExtension; 
				url = new Uri(localurl); 
				// Queued names were missing when collected, so this check only matters if a file
				// shows up in the meantime. In that case progress is still reported without a new
				// download.
				if (!File.Exists(localPath1))
				{
                    // Awaiting the continuation keeps the downloads sequential and makes the
                    // lambda see the current i. The continuation runs whether or not the download
                    // succeeded, because DownloadMe reports failure by returning false rather than
                    // throwing.
                    await DownloadMe(url, localPath1).ContinueWith(arg =>
                    {
                        if (UpdateProgress != null)
                        {
                            // Worked example with 3 files: i = 0 gives round(100 / 3) = 33, i = 1
                            // gives round(200 / 3) = 67, and i = 2 is reported as 100.
                            int percentage = (int)Math.Round((double)(100 * (i + 1)) / filecount);
                            if (i == filecount - 1) { percentage = 100; }
                            if (i.Equals(filecount - 1)) { UpdateProgress(100, string.Empty); } else { UpdateProgress(percentage, string.Empty); }
                            Console.WriteLine("FILE is ok" + localPath1);
                        }
                    });
				}
				else
				{
					int progressvalue = (int)Math.Round((double)(100 * (i + 1)) / filecount);
					if (i == filecount - 1) { progressvalue = 100; }
					if (i.Equals(filecount - 1)) { UpdateProgress(100, String.Empty); } else { UpdateProgress(progressvalue, String.Empty); }
				}
            }
		}

		/// <summary>
		/// Returns true when the file was written and false on any error. Either way the caller
		/// gets a result and no exception, and the WebClient is disposed when the block ends.
		/// </summary>
		public static async Task<bool> DownloadMe(Uri url, string localPath1)
		{
			using (var wc = new WebClient())  {
				try { await wc.DownloadFileTaskAsync(url, localPath1); }
				// A failed download leaves no partial file that would pass for a downloaded one.
				catch (Exception) { File.Delete(localPath1); return false; }
			}
			return true;
		}

		/// <summary>
		/// Builds a map from category name to the audio file names of one course, read from
		/// SQLClient. A null list leaves its category out, while an empty list adds the category
		/// with no names. Entries can be null or blank, and DownloadCourseAudios filters those out.
		/// </summary>
		private static Dictionary<string, List<string>> GetAllCourseAudioFiles(int CourseID) {
			Dictionary<string, List<string>> AudioFileslst = new Dictionary<string, List<string>>();
			// Each category key is added once with Add, which throws on a duplicate key. Only
			// BulletPoint and AudioNarator check ContainsKey first.
			PreAssessment PreAssessmentItm = SQLClient.getInstance().GetPreAssessmentDetail(CourseID);
			if (PreAssessmentItm != null)
			{
				AudioFileslst.Add("PreAssessment", new List<string>());
				AudioFileslst["PreAssessment"].Add(PreAssessmentItm.AudioFileName);
			}
			// For each comparison this collects the header and paragraph audio, then every item's
			// audio. Conversations below follow the same parent-then-children pattern with
			// persons.
			List<Comparision> clst = SQLClient.getInstance().GetComparisions((CourseID));
			if (clst != null)
			{
				AudioFileslst.Add("Comparision", new List<string>());
				foreach (var item in clst)
				{
					AudioFileslst["Comparision"].Add(item.HeaderAudioFile);
					AudioFileslst["Comparision"].Add(item.ParagraphAudioFile);
					List<ComparisionItem> complst = SQLClient.getInstance().GetComparisionItems(item.ID);
					if (complst != null) { 
						foreach (var item1 in complst)
						{
							AudioFileslst["Comparision"].Add(item1.Audio);
						}
					}
				}
			}

			List<Conversation> convlst = SQLClient.getInstance().GetConversations(CourseID);
			if (convlst != null)
			{
				AudioFileslst.Add("Conversations", new List<string>());
				foreach (var item in convlst)
				{
					AudioFileslst["Conversations"].Add(item.intro_Audio);
					AudioFileslst["Conversations"].Add(item.summary_Audio);
					List<ConversationPerson> conversationPersonslst = SQLClient.getInstance().GetConversationPersons(item.ID);
					if (conversationPersonslst != null)
					{
						foreach (var item1 in conversationPersonslst)
						{
							AudioFileslst["Conversations"].Add(item1.Audio);
						}
					}
				}
			}

			PostAssessment postAssessment = SQLClient.getInstance().GetPostAssessmentDetail(CourseID);
			if (postAssessment != null) {
				AudioFileslst.Add("PostAssessment", new List<string>());
				AudioFileslst["PostAssessment"].Add(postAssessment.AudioFileName);
			}

			List<TrueFalse> trueslsts = SQLClient.getInstance().GetTrueFalseByCourseID(CourseID);
			if (trueslsts != null) {
				AudioFileslst.Add("TrueFalse", new List<string>());
				foreach (var item in trueslsts) {
					AudioFileslst["TrueFalse"].Add(item.AudioFileName);
				}
			}

			List<FillInBlanks> fillInBlanks = SQLClient.getInstance().GetFillInBlanksByCourseID(CourseID);
			if (fillInBlanks != null)
			{
				AudioFileslst.Add("FillInBlanks", new List<string>());
				foreach (var item in fillInBlanks)
				{
					AudioFileslst["FillInBlanks"].Add(item.AudioFileName);
				}
			}

			List<MMCQ> mmcq = SQLClient.getInstance().GetMMCQByCourseID(CourseID);
			if (mmcq != null)
			{
				AudioFileslst.Add("MMCQ", new List<string>());
				foreach (var item in mmcq)
				{
					AudioFileslst["MMCQ"].Add(item.AudioFileName);
				}
			}

			List<MCQ> mcqslst = SQLClient.getInstance().GetMCQByCourseID(CourseID);
			if (mcqslst != null)
			{
				AudioFileslst.Add("MCQ", new List<string>());
				foreach (var item in mcqslst)
				{
					AudioFileslst["MCQ"].Add(item.AudioFileName);
				}
			}

			List<LOList> loListlst = SQLClient.getInstance().GetLOListByCourseID(CourseID);
			if (loListlst != null)
			{
				AudioFileslst.Add("LOList", new List<string>());
				foreach (var item in loListlst)
				{
					AudioFileslst["LOList"].Add(item.AudioFileName);
					List<BulletPoint> BulletPoints = SQLClient.getInstance().GetBulletPointByLOListId(item.LOListId);
					if (BulletPoints != null) { 
						// BulletPoint is created only when the first LOList entry returns bullet
						// points, because the key is added inside the loop. A course without
						// bullet points has no such key.
						if (!AudioFileslst.ContainsKey("BulletPoint")) { 
							AudioFileslst.Add("BulletPoint", new List<string>());
						}
						foreach (var item1 in BulletPoints)
						{
							AudioFileslst["BulletPoint"].Add(item1.AudioFileName);
						}
					}
				}
			}

			List<AudioNarator> audioNaratorlst = SQLClient.getInstance().GetAudioNaratorByCourseID(CourseID);
			if (audioNaratorlst != null)
			{
				// Expert intros and LO experts store their audio name in AudioFilePath and
				// PointsIntroAudioPath instead of AudioFileName. Those values are still treated as
				// bare names that get the extension appended.
				if (!AudioFileslst.ContainsKey("AudioNarator")) { AudioFileslst.Add("AudioNarator", new List<string>()); }
				foreach (var item in audioNaratorlst)
				{
					AudioFileslst["AudioNarator"].Add(item.AudioFileName);
				}
			}

			List<ExpertsIntro> expertsIntrolst = SQLClient.getInstance().GetExpertsIntroByCourseID(CourseID);
			if (expertsIntrolst != null)
			{
				AudioFileslst.Add("ExpertsIntro", new List<string>());
				foreach (var item in expertsIntrolst)
				{
					AudioFileslst["ExpertsIntro"].Add(item.AudioFilePath);
				}
			}

			List<LOExpert> loExpertlst = SQLClient.getInstance().GetLOExpertByCourseID(CourseID);
			if (loExpertlst != null)
			{
				AudioFileslst.Add("LOExpert", new List<string>());
				foreach (var item in loExpertlst)
				{
					AudioFileslst["LOExpert"].Add(item.PointsIntroAudioPath);
				}
			}

			List<Contents> contentsLst = SQLClient.getInstance().GetContentsByCourseID(CourseID);
			if (contentsLst != null)
			{
				AudioFileslst.Add("Contents", new List<string>());
				foreach (var item in contentsLst)
				{
					AudioFileslst["Contents"].Add(item.AudioFileName);
				}
			}

			List<Feedback> feedbacklst = SQLClient.getInstance().GetFeedbacksByCourseID(CourseID);
			if (feedbacklst != null)
			{
				AudioFileslst.Add("Feedbacks", new List<string>());
				foreach (var item in feedbacklst) {
					AudioFileslst["Feedbacks"].Add(item.Audiofile);
				}
			}

			List<TextWithMedia> textWithMedia = SQLClient.getInstance().GetTextWithMediaByCourseID(CourseID);
			if (textWithMedia != null)
			{
				AudioFileslst.Add("TextWithMedia", new List<string>());
				foreach (var item in textWithMedia) {
					AudioFileslst["TextWithMedia"].Add(item.AudioFileName);
				}
			}
			return AudioFileslst;
		}

		/// <summary>
		/// Deletes every stored record of a course and then its audio folder. It covers the
		/// audio-bearing categories plus table of contents, content index, flash cards, splashes,
		/// course info and main content. Returns true on success; any error is written out and
		/// rethrown.
		/// </summary>
		public static async Task<bool> DeleteAllCourseObjects(int CourseID) 
		{
			// All records are gathered before any delete. The child lookups, such as comparison
			// items by comparison ID, therefore run while their parents still exist.
			Dictionary<string, List<object>> AllCourseObjects = new Dictionary<string, List<object>>();
			try {
				PreAssessment PreAssessmentItm = SQLClient.getInstance().GetPreAssessmentDetail(CourseID);
				if (PreAssessmentItm != null)
				{
					AllCourseObjects.Add("PreAssessment", new List<object>());
					AllCourseObjects["PreAssessment"].Add(PreAssessmentItm);
				}
				List<Comparision> clst = SQLClient.getInstance().GetComparisions((CourseID));
				if (clst != null)
				{
					AllCourseObjects.Add("Comparision", new List<object>());
					foreach (var item in clst)
					{
						AllCourseObjects["Comparision"].Add(item);
						List<ComparisionItem> complst = SQLClient.getInstance().GetComparisionItems(item.ID);
						if (complst != null) { 
							foreach (var item1 in complst)
							{
								AllCourseObjects["Comparision"].Add(item1);
							}
						}
					}
				}
				List<Conversation> convlst = SQLClient.getInstance().GetConversations(CourseID);
				if (convlst != null)
				{
					AllCourseObjects.Add("Conversations", new List<object>());
					foreach (var item in convlst)
					{
						AllCourseObjects["Conversations"].Add(item);
						List<ConversationPerson> conversationPersonslst = SQLClient.getInstance().GetConversationPersons(item.ID);
						if (conversationPersonslst != null)
						{
							foreach (var item1 in conversationPersonslst)
							{
								AllCourseObjects["Conversations"].Add(item1);
							}
						}
					}
				}
				PostAssessment postAssessment = SQLClient.getInstance().GetPostAssessmentDetail(CourseID);
				if (postAssessment != null) {
					AllCourseObjects.Add("PostAssessment", new List<object>());
					AllCourseObjects["PostAssessment"].Add(postAssessment);
				}
				List<TrueFalse> trueslsts = SQLClient.getInstance().GetTrueFalseByCourseID(CourseID);
				if (trueslsts != null) {
					AllCourseObjects.Add("TrueFalse", new List<object>());
					foreach (var item in trueslsts) {
						AllCourseObjects["TrueFalse"].Add(item);
					}
				}
				List<FillInBlanks> fillInBlanks = SQLClient.getInstance().GetFillInBlanksByCourseID(CourseID);
				if (fillInBlanks != null)
				{
					AllCourseObjects.Add("FillInBlanks", new List<object>());
					foreach (var item in fillInBlanks)
					{
						AllCourseObjects["FillInBlanks"].Add(item);
					}
				}
				List<MMCQ> mmcq = SQLClient.getInstance().GetMMCQByCourseID(CourseID);
				if (mmcq != null)
				{
					AllCourseObjects.Add("MMCQ", new List<object>());
					foreach (var item in mmcq)
					{
						AllCourseObjects["MMCQ"].Add(item);
					}
				}
				List<MCQ> mcqslst = SQLClient.getInstance().GetMCQByCourseID(CourseID);
				if (mcqslst != null)
				{
					AllCourseObjects.Add("MCQ", new List<object>());
					foreach (var item in mcqslst)
					{
						AllCourseObjects["MCQ"].Add(item);
					}
				}
				List<LOList> loListlst = SQLClient.getInstance().GetLOListByCourseID(CourseID);
				if (loListlst != null)
				{
					AllCourseObjects.Add("LOList", new List<object>());
					foreach (var item in loListlst)
					{
						AllCourseObjects["LOList"].Add(item);
						List<BulletPoint> BulletPoints = SQLClient.getInstance().GetBulletPointByLOListId(item.LOListId);
						if (BulletPoints != null) { 
							if (!AllCourseObjects.ContainsKey("BulletPoint")) { 
								AllCourseObjects.Add("BulletPoint", new List<object>());
							}
							foreach (var item1 in BulletPoints)
							{
								AllCourseObjects["BulletPoint"].Add(item1);
							}
						}
					}
				}
				List<AudioNarator> audioNaratorlst = SQLClient.getInstance().GetAudioNaratorByCourseID(CourseID);
				if (audioNaratorlst != null)
				{
					if (!AllCourseObjects.ContainsKey("AudioNarator")) { AllCourseObjects.Add("AudioNarator", new List<object>()); }
					foreach (var item in audioNaratorlst)
					{
						AllCourseObjects["AudioNarator"].Add(item);
					}
				}
				List<ExpertsIntro> expertsIntrolst = SQLClient.getInstance().GetExpertsIntroByCourseID(CourseID);
				if (expertsIntrolst != null)
				{
					AllCourseObjects.Add("ExpertsIntro", new List<object>());
					foreach (var item in expertsIntrolst)
					{
						AllCourseObjects["ExpertsIntro"].Add(item);
					}
				}
				List<LOExpert> loExpertlst = SQLClient.getInstance().GetLOExpertByCourseID(CourseID);
				if (loExpertlst != null)
				{
					AllCourseObjects.Add("LOExpert", new List<object>());
					foreach (var item in loExpertlst)
					{
						AllCourseObjects["LOExpert"].Add(item);
					}
				}
				List<Contents> contentsLst = SQLClient.getInstance().GetContentsByCourseID(CourseID);
				if (contentsLst != null)
				{
					AllCourseObjects.Add("Contents", new List<object>());
					foreach (var item in contentsLst)
					{
						AllCourseObjects["Contents"].Add(item);
					}
				}
				List<Feedback> feedbacklst = SQLClient.getInstance().GetFeedbacksByCourseID(CourseID);
				if (feedbacklst != null)
				{
					AllCourseObjects.Add("Feedbacks", new List<object>());
					foreach (var item in feedbacklst) {
						AllCourseObjects["Feedbacks"].Add(item);
					}
				}
				List<TableOfContents> tableOfContents = SQLClient.getInstance().GetAllTableOfContentsBycourseID(CourseID);
				if (tableOfContents != null)
				{
					AllCourseObjects.Add("TableOfContents", new List<object>());
					foreach (var item in tableOfContents)
					{
						AllCourseObjects["TableOfContents"].Add(item);
					}
				}
				List<ContentIndex> contentIndex = SQLClient.getInstance().GetAllContentIndexBycourseID(CourseID);
				if (contentIndex != null)
				{
					AllCourseObjects.Add("ContentIndexs", new List<object>());
					foreach (var item in contentIndex)
					{
						AllCourseObjects["ContentIndexs"].Add(item);
					}
				}
				List<FlashCard> flashCard = SQLClient.getInstance().GetAllFlashCardBycourseID(CourseID);
				if (flashCard != null)
				{
					AllCourseObjects.Add("FlashCards", new List<object>());
					foreach (var item in flashCard)
					{
						AllCourseObjects["FlashCards"].Add(item);
					}
				}
				List<Splash> splashs = SQLClient.getInstance().GetAllSplashBycourseID(CourseID);
				if (splashs != null)
				{
					AllCourseObjects.Add("Splashs", new List<object>());
					foreach (var item in splashs)
					{
						AllCourseObjects["Splashs"].Add(item);
					}
				}
				CourseInfo courseInfo = SQLClient.getInstance().GetCourseInfo(CourseID);
				if (courseInfo != null)
				{
					AllCourseObjects.Add("CourseInfo", new List<object>());
					AllCourseObjects["CourseInfo"].Add(courseInfo);
				}
				List<MainContent> mainContents = SQLClient.getInstance().GetAllMainContentList(CourseID);
				if (mainContents != null)
				{
					AllCourseObjects.Add("AllMainContentList", new List<object>());
					foreach (var item in mainContents)
					{
						AllCourseObjects["AllMainContentList"].Add(item);
					}
				}
				List<TextWithMedia> textWithMedia = SQLClient.getInstance().GetTextWithMediaByCourseID(CourseID);
				if (textWithMedia != null)
				{
					AllCourseObjects.Add("TextWithMedia", new List<object>());
					foreach (var item in textWithMedia) {
						AllCourseObjects["TextWithMedia"].Add(item);
					}
				}

				// Records are deleted one at a time, each awaited in turn. A failure stops the
				// loop, leaves the remaining records and the folder in place, and reaches the
				// rethrow below.
				foreach (var item in AllCourseObjects.Keys)
				{
					foreach (var item1 in AllCourseObjects[item])
					{
						await SQLClient.getInstance().DeleteObject(item1);
                        
					}
				}
				// The recursive delete removes the course folder with every downloaded audio file
				// in it. It runs only after all the record deletions have succeeded.
				string deletefilepath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/" + CourseID.ToString();
				if (Directory.Exists(deletefilepath)) { Directory.Delete(deletefilepath, true); }
			}
			catch (Exception e) {
				Console.Write(e.ToString());
				throw e;
			}
			return true;
		}

		#endregion

		#region Get All Course Files Methods
		/// <summary>
		/// int.Parse throws if Util.selectedCourseID is not numeric. DownloadCourseAudios checks
		/// IsMediaDownloaded again for the parsed ID before doing any work.
		/// </summary>
		public static async Task GetPreAssessmentFile(string baseURL)
		{
			if (Util.GetCourseInfo().IsMediaDownloaded) { return; }
			await DownloadCourseAudios(baseURL, int.Parse(Util.selectedCourseID));
		}

		/// <summary>
		/// Each Get*File step downloads its own kind of audio and then calls the next step, with a
		/// fixed progress value and label, so one call runs the whole chain. Failed steps also
		/// await the next one, so the chain goes on and the caller waits for its end.
		/// </summary>
		public static async Task GetComparisionFile(string baseURL)
		{
			// Reports 5 percent before any work, and this report is the chain's first progress
			// value.
			if (UpdateProgress != null)
			{
				UpdateProgress(5, "PreAssessmentFile");
			} Console.WriteLine("5-GetComparisionFile");
			// WriteAllBytes does not create directories, so the course folder is created before
			// any file is saved.
			System.String pathForFiles = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/" + Util.selectedCourseID;
			if (!Directory.Exists(pathForFiles))
			{
				Directory.CreateDirectory(pathForFiles);
			}

			// Convert.ToInt32 throws on a non-numeric course ID. That call sits outside every try,
			// so such an error leaves the chain.
			List<Comparision> Comparisionlst = SQLClient.getInstance().GetComparisions(Convert.ToInt32(Util.selectedCourseID));
			if (Comparisionlst != null && Comparisionlst.Count > 0)
			{
				foreach (var Comparisiondata in Comparisionlst)
				{
					List<ComparisionItem> ComparisionItems = SQLClient.getInstance().GetComparisionItems(Comparisiondata.ID);
					List<String> fileNlst = new List<string>(); fileNlst.Add(Comparisiondata.HeaderAudioFile); fileNlst.Add(Comparisiondata.ParagraphAudioFile);
					foreach (var ComparisionItem in ComparisionItems)
					{
						fileNlst.Add(ComparisionItem.Audio);
					}
					try {
						foreach (var fielname in fileNlst)
						{
							var url = baseURL + fielname + Util.audioExtension;
							WebClient wc = new WebClient();
							var uri = new Uri(url);
							// The whole file is read into memory first. A file on disk is replaced
							// only after its bytes have arrived, so a failed download leaves the
							// existing file untouched.
							byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
							if (mediaAudio != null)
							{
								string fileNameStr = fielname + Util.audioExtension;
								string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
								if (File.Exists(localPath1)) { File.Delete(localPath1); }
								File.WriteAllBytes(localPath1, mediaAudio);
							}
						}
						// The flag is saved only after every file of this comparison has
						// downloaded. A failure in any one goes to the catch with the record left
						// unmarked.
						Comparisiondata.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateComparision(Comparisiondata);
						await GetConversationFile(baseURL);
					} catch (Exception ex) {
						Console.WriteLine("Download Error: " + ex.Message);
						await GetConversationFile(baseURL);
					}
				}
			}
			else { await GetConversationFile(baseURL); }
		}

		/// <summary>
		/// Reports 6 percent, then downloads each conversation's intro, summary and per-person
		/// audio the same way as comparisons. Unlike comparisons, blank file names are skipped.
		/// </summary>
		public static async Task GetConversationFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(6, "ConversationFile");
			} Console.WriteLine("6-GetConversationFile");
			System.String pathForFiles = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/" + Util.selectedCourseID;
			if (!Directory.Exists(pathForFiles))
			{
				Directory.CreateDirectory(pathForFiles);
			}

			List<Conversation> Conversationlst = SQLClient.getInstance().GetConversations(Convert.ToInt32(Util.selectedCourseID));
			if (Conversationlst != null && Conversationlst.Count > 0)
			{
				foreach (var Conversationdata in Conversationlst)
				{
					List<ConversationPerson> ConversationPersons = SQLClient.getInstance().GetConversationPersons(Conversationdata.ID);
					List<String> fileNlst = new List<string>(); fileNlst.Add(Conversationdata.intro_Audio); fileNlst.Add(Conversationdata.summary_Audio);
					foreach (var ConversationPerson in ConversationPersons)
					{
						fileNlst.Add(ConversationPerson.Audio);
					}

					try {
						foreach (var fielname in fileNlst)
						{
							// A blank name is skipped, so a conversation missing some audio can
							// still be marked as downloaded.
							if (!string.IsNullOrWhiteSpace(fielname)) {
								var url = baseURL + fielname + Util.audioExtension;
								WebClient wc = new WebClient();
								var uri = new Uri(url);
								byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
								if (mediaAudio != null)
								{
									string fileNameStr = fielname + Util.audioExtension;
									string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
									if (File.Exists(localPath1)) { File.Delete(localPath1); }
									File.WriteAllBytes(localPath1, mediaAudio);
								}
							}
						}

						Conversationdata.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateConversation(Conversationdata);
						await GetPostAssessmentFile(baseURL);
					} catch (Exception ex) {
						Console.WriteLine("Download Error: " + ex.Message);
						await GetPostAssessmentFile(baseURL);
					}
				}
			}
			else { await GetPostAssessmentFile(baseURL); }
		}
		/// <summary>
		/// Downloads an image to documentsPath/profilePic.png and points Util.profileImgPath at it.
		/// The path is assigned before the write, so after a failed write it names an old file or
		/// none. Errors are only written to the console, and this method is not part of the
		/// download chain.
		/// </summary>
		public static async Task GetProfilePicFile(string url)
		{
			try
			{
				WebClient wc = new WebClient();
				var uri = new Uri(url);

				byte[] imageBytes = await wc.DownloadDataTaskAsync(uri);

				if (imageBytes != null)
				{
					string fileNameStr = "profilePic.png";
					string localPath1 = Path.Combine(Utility.documentsPath, fileNameStr);
					ZALDEFEN.Core.Util.profileImgPath = localPath1;
					Console.WriteLine("localPath1" + localPath1);
					if (File.Exists(localPath1)) { File.Delete(localPath1); }
					File.WriteAllBytes(localPath1, imageBytes);
				}

			}
			catch (Exception ex)
			{
				Console.WriteLine("Download Error: " + ex.Message);
			}
		}

		/// <summary>
		/// Reports 10 percent and downloads the single post-assessment clip. The inner catch
		/// handles download and write errors, and the outer catch handles errors from building the
		/// client or the Uri. All paths, including "no record", continue with GetTrueFalseFile.
		/// </summary>
		public static async Task GetPostAssessmentFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(10, "PostAssessmentFile");
			} Console.WriteLine("10-GetPostAssessmentFile");

			PostAssessment postAssessmentdata = SQLClient.getInstance().GetPostAssessmentDetail(Convert.ToInt32(Util.selectedCourseID));

			if (postAssessmentdata != null)
			{
				string url = baseURL + postAssessmentdata.AudioFileName + Util.audioExtension;
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);
					try {
						byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
						if (mediaAudio != null)
						{
							string fileNameStr = postAssessmentdata.AudioFileName + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
							if (File.Exists(localPath1)) { File.Delete(localPath1); }
							File.WriteAllBytes(localPath1, mediaAudio);
						}
						// Marking and saving the record happens only after a successful write, so
						// a failed download leaves it unmarked.
						postAssessmentdata.isAudioDownloaded = true;
						SQLClient.getInstance().UpdatePostAssessment(postAssessmentdata);
						await GetTrueFalseFile(baseURL);
					} catch (Exception ex) {
						Console.Error.WriteLine("Class name: UtilityMethod Name: GetPostAssessmentFile DownloadDataCompleted Error:" + ex.Message);
						await GetTrueFalseFile(baseURL);
					}
				} catch (Exception e) {
					Console.Error.WriteLine("Download Error: " + e.Message);
					await GetTrueFalseFile(baseURL);
				}
			}
			else { await GetTrueFalseFile(baseURL); }
		}



		/// <summary>
		/// Handles one record per call: it downloads the clip, marks and saves the record, and then
		/// calls itself. This repeats while GetNextAudioTrueFalse returns a record, and each call
		/// reports 20 percent again. A null record or any error moves on to GetFillInBlanksFile.
		/// </summary>
		public static async Task GetTrueFalseFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(20, "TrueFalseFile");
			} Console.WriteLine("20-GetTrueFalseFile");

			TrueFalse trueFalse = SQLClient.getInstance().GetNextAudioTrueFalse();

			if (trueFalse != null)
			{
				string url = baseURL + trueFalse.AudioFileName + Util.audioExtension;
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);
					try {
						byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
						if (mediaAudio != null)
						{
							string fileNameStr = trueFalse.AudioFileName + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
							if (File.Exists(localPath1)) { File.Delete(localPath1); }
							File.WriteAllBytes(localPath1, mediaAudio);
						}
						trueFalse.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateTrueFalse(trueFalse);
						// The recursive call is awaited, so every later step of the chain finishes
						// before this call returns.
						await GetTrueFalseFile(baseURL);
					} catch (Exception ex) {
						Console.Error.WriteLine("Class name: UtilityMethod Name: GetTrueFalseFile DownloadDataCompleted Error:" + ex.Message);
						await GetFillInBlanksFile(baseURL);
					}
				} catch (Exception e) {
					Console.WriteLine("Download Error: " + e.Message);
					await GetFillInBlanksFile(baseURL);
				}
			}
			else { await GetFillInBlanksFile(baseURL); }
		}

		/// <summary>
		/// Same one-record-per-call loop as the true/false step: it reports 30 percent, keeps going
		/// while GetNextAudioFillInBlanks returns a record, and moves to GetMMCQFile on null or on
		/// error.
		/// </summary>
		public static async Task GetFillInBlanksFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(30, "FillInBlanksFile");
			} Console.WriteLine("30-GetFillInBlanksFile");

			FillInBlanks FillInBlanks = SQLClient.getInstance().GetNextAudioFillInBlanks();

			if (FillInBlanks != null)
			{
				string url = baseURL + FillInBlanks.AudioFileName + Util.audioExtension;
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);
					try {
						byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
						if (mediaAudio != null)
						{
							string fileNameStr = FillInBlanks.AudioFileName + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
							if (File.Exists(localPath1)) { File.Delete(localPath1); }
							File.WriteAllBytes(localPath1, mediaAudio);
						}
						FillInBlanks.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateFillInBlanks(FillInBlanks);
						await GetFillInBlanksFile(baseURL);
					} catch (Exception ex) {
						Console.Error.WriteLine("Class name: UtilityMethod Name: GetFillInBlanksFile DownloadDataCompleted Error:" + ex.Message);
						await GetMMCQFile(baseURL);
					}
				} catch (Exception e) {
					Console.WriteLine("Download Error: " + e.Message);
					await GetMMCQFile(baseURL);
				}
			}
			else { await GetMMCQFile(baseURL); }
		}

		/// <summary>
		/// One-record-per-call loop over GetNextAudioMMCQ that reports 40 percent and hands off to
		/// GetMCQFile on null or on any error.
		/// </summary>
		public static async Task GetMMCQFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(40, "MMCQFile");
			} Console.WriteLine("40-GetMMCQFile");

			MMCQ MMCQ = SQLClient.getInstance().GetNextAudioMMCQ();

			if (MMCQ != null)
			{
				string url = baseURL + MMCQ.AudioFileName + Util.audioExtension;
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);
					try {
						byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
						if (mediaAudio != null)
						{
							string fileNameStr = MMCQ.AudioFileName + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
							if (File.Exists(localPath1)) { File.Delete(localPath1); }
							File.WriteAllBytes(localPath1, mediaAudio);
						}
						MMCQ.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateMMCQ(MMCQ);
						await GetMMCQFile(baseURL);
					} catch (Exception ex) {
						Console.Error.WriteLine("Class name: UtilityMethod Name: GetMMCQFile DownloadDataCompleted Error:" + ex.Message);
						await GetMCQFile(baseURL);
					}
				} catch (Exception e) {
					Console.WriteLine("Download Error: " + e.Message);
					await GetMCQFile(baseURL);
				}
			}
			else { await GetMCQFile(baseURL); }
		}

		/// <summary>
		/// One-record-per-call loop over GetNextAudioMCQ that reports 50 percent and hands off to
		/// GetLOListFile on null or on any error.
		/// </summary>
		public static async Task GetMCQFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(50, "MCQFile");
			} Console.WriteLine("50-GetMCQFile");

			MCQ MCQ = SQLClient.getInstance().GetNextAudioMCQ();

			if (MCQ != null)
			{
				string url = baseURL + MCQ.AudioFileName + Util.audioExtension;
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);
					try {
						byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
						if (mediaAudio != null)
						{
							string fileNameStr = MCQ.AudioFileName + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
							if (File.Exists(localPath1)) { File.Delete(localPath1); }
							File.WriteAllBytes(localPath1, mediaAudio);
						}
						MCQ.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateMCQ(MCQ);
						await GetMCQFile(baseURL);
					} catch (Exception ex) {
						Console.Error.WriteLine("Class name: UtilityMethod Name: GetMCQFile DownloadDataCompleted Error:" + ex.Message);
						await GetLOListFile(baseURL);
					}
				} catch (Exception e) {
					Console.WriteLine("Download Error: " + e.Message);
					await GetLOListFile(baseURL);
				}
			}
			else { await GetLOListFile(baseURL); }
		}

		/// <summary>
		/// One-record-per-call loop over GetNextAudioLOList that reports 60 percent and hands off
		/// to GetBulletPointFile on null or on any error.
		/// </summary>
		public static async Task GetLOListFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(60, "LOListFile");
			} Console.WriteLine("60-GetLOListFile");

			LOList LOList = SQLClient.getInstance().GetNextAudioLOList();

			if (LOList != null)
			{
				string url = baseURL + LOList.AudioFileName + Util.audioExtension;
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);
					try {
						byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
						if (mediaAudio != null)
						{
							string fileNameStr = LOList.AudioFileName + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
							if (File.Exists(localPath1)) { File.Delete(localPath1); }
							File.WriteAllBytes(localPath1, mediaAudio);
						}
						LOList.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateLOList(LOList);
						await GetLOListFile(baseURL);
					} catch (Exception ex) {
						Console.Error.WriteLine("Class name: UtilityMethod Name: GetLOListFile DownloadDataCompleted Error:" + ex.Message);
						await GetBulletPointFile(baseURL);
					}

				} catch (Exception e) {
					Console.WriteLine("Download Error: " + e.Message);
					await GetBulletPointFile(baseURL);
				}
			}
			else { await GetBulletPointFile(baseURL); }
		}

		/// <summary>
		/// One-record-per-call loop over GetNextAudioBulletPoint that reports 65 percent and hands
		/// off to GetAudioNaratorFile on null or on any error.
		/// </summary>
		public static async Task GetBulletPointFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(65, "BulletPointFile");
			} Console.WriteLine("70-GetBulletPointFile");
			BulletPoint BulletPoint = SQLClient.getInstance().GetNextAudioBulletPoint();
			if (BulletPoint != null)
			{
				string url = baseURL + BulletPoint.AudioFileName + Util.audioExtension;
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);
					try {
						// This step uses the blocking DownloadData, so the thread running this
						// call waits for the whole transfer.
						byte[] mediaAudio = wc.DownloadData(uri);
						if (mediaAudio != null)
						{
							string fileNameStr = BulletPoint.AudioFileName + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
							if (File.Exists(localPath1)) { File.Delete(localPath1); }
							File.WriteAllBytes(localPath1, mediaAudio);
						}
						BulletPoint.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateBulletPoint(BulletPoint);
						await GetBulletPointFile(baseURL);
					} catch (Exception ex) {
						Console.Error.WriteLine("Class name: UtilityMethod Name: GetBulletPointFile DownloadDataCompleted Error:" + ex.Message);
						await GetAudioNaratorFile(baseURL);
					}
				} catch (Exception e) {
					Console.WriteLine("Download Error: " + e.Message);
					await GetAudioNaratorFile(baseURL);
				}
			}
			else { await GetAudioNaratorFile(baseURL); }
		}

		/// <summary>
		/// One-record-per-call loop over GetNextAudioAudioNarator that reports 70 percent and hands
		/// off to GetExpertsIntroFile on null or on any error.
		/// </summary>
		public static async Task GetAudioNaratorFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(70, "AudioNaratorFile");
			} Console.WriteLine("80-GetAudioNaratorFile");

			AudioNarator audioNarator = SQLClient.getInstance().GetNextAudioAudioNarator();

			if (audioNarator != null)
			{
				string url = baseURL + audioNarator.AudioFileName + Util.audioExtension;
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);
					try {
						byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
						if (mediaAudio != null)
						{
							string fileNameStr = audioNarator.AudioFileName + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
							if (File.Exists(localPath1)) { File.Delete(localPath1); }
							File.WriteAllBytes(localPath1, mediaAudio);
						}
						audioNarator.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateAudioNarator(audioNarator);
						await GetAudioNaratorFile(baseURL);
					} catch (Exception ex) {
						Console.Error.WriteLine("Class name: UtilityMethod Name: GetAudioNaratorFile DownloadDataCompleted Error:" + ex.Message);
						await GetExpertsIntroFile(baseURL);
					}
				} catch (Exception e) {
					Console.WriteLine("Download Error: " + e.Message);
					await GetExpertsIntroFile(baseURL);
				}
			}
			else { await GetExpertsIntroFile(baseURL); }
		}

		/// <summary>
		/// One-record-per-call loop over GetNextAudioExpertsIntro that reports 75 percent and hands
		/// off to GetLOExpertFile on null or on any error.
		/// </summary>
		public static async Task GetExpertsIntroFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(75, "ExpertsIntroFile");
			} Console.WriteLine("90-GetExpertsIntroFile");

			ExpertsIntro expertsIntro = SQLClient.getInstance().GetNextAudioExpertsIntro();

			if (expertsIntro != null)
			{
				// The file name comes from AudioFilePath, and the same value is used for both the
				// URL and the local file.
				string url = baseURL + expertsIntro.AudioFilePath + Util.audioExtension;
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);
					try {
						byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
						if (mediaAudio != null)
						{
							string fileNameStr = expertsIntro.AudioFilePath + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
							if (File.Exists(localPath1)) { File.Delete(localPath1); }
							File.WriteAllBytes(localPath1, mediaAudio);
						}
						expertsIntro.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateExpertsIntro(expertsIntro);
						await GetExpertsIntroFile(baseURL);
					} catch (Exception ex) {
						Console.Error.WriteLine("Class name: UtilityMethod Name: GetExpertsIntroFile DownloadDataCompleted Error:" + ex.Message);
						await GetLOExpertFile(baseURL);
					}
				} catch (Exception e) {
					Console.WriteLine("Download Error: " + e.Message);
					await GetLOExpertFile(baseURL);
				}
			}
			else { await GetLOExpertFile(baseURL); }
		}

		/// <summary>
		/// Reports 80 percent and loops over GetNextAudioLOExpert using PointsIntroAudioPath as the
		/// file name. A single try covers the client, the download and the write, and any error
		/// moves on to GetSlidesContentFile.
		/// </summary>
		public static async Task GetLOExpertFile(string baseURL)
		{
			if (UpdateProgress != null)
			{
				UpdateProgress(80, "LOExpertFile");
			} Console.WriteLine("100-GetLOExpertFile");
			LOExpert LOExpert = SQLClient.getInstance().GetNextAudioLOExpert();

			if (LOExpert != null)
			{
				string url = baseURL + LOExpert.PointsIntroAudioPath + Util.audioExtension;
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);

					byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
					if (mediaAudio != null)
					{
						string fileNameStr = LOExpert.PointsIntroAudioPath + Util.audioExtension;
						string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
						if (File.Exists(localPath1)) { File.Delete(localPath1); }
						File.WriteAllBytes(localPath1, mediaAudio);
					}
					LOExpert.isAudioDownloaded = true;
					SQLClient.getInstance().UpdateLOExpert(LOExpert);
					await GetLOExpertFile(baseURL);
				} catch (Exception ex) {
					Console.WriteLine("Download Error: " + ex.Message);
					await GetSlidesContentFile(baseURL);
				}
			}
			else { await GetSlidesContentFile(baseURL); }
		}


		/// <summary>
		/// The chain's last step. It loops over GetNextAudioContents for the selected course and
		/// reports 100 percent only once no record is left. On an error it logs and returns without
		/// that final report, so the progress stops at whatever value was last sent.
		/// </summary>
		public static async Task GetSlidesContentFile(string baseURL) {
			Contents contents = SQLClient.getInstance().GetNextAudioContents(Convert.ToInt32(Util.selectedCourseID));

			// A course with no pending contents reaches 100 percent at once. A course with pending
			// contents gets the 100 only from the recursive call that finds none left.
			if (contents == null && UpdateProgress != null) { UpdateProgress(100, "GetSlidesContentFile"); }
			if (contents != null)
			{
				string url = baseURL + contents.AudioFileName + Util.audioExtension;
				Console.WriteLine("GetSlidesContentFile : " + url + " SlidesId:" + contents.SlidesId);
				try {
					WebClient wc = new WebClient();
					var uri = new Uri(url);
					try {
						byte[] mediaAudio = await wc.DownloadDataTaskAsync(uri);
						if (mediaAudio != null)
						{
							string fileNameStr = contents.AudioFileName + Util.audioExtension;
							string localPath1 = Path.Combine(Utility.documentsPath + "/" + Util.selectedCourseID, fileNameStr);
							if (File.Exists(localPath1)) { File.Delete(localPath1); }
							File.WriteAllBytes(localPath1, mediaAudio);
						}
						contents.isAudioDownloaded = true;
						SQLClient.getInstance().UpdateContents(contents);
						// The recursion ends the chain on success, because there is no further
						// step to call.
						await GetSlidesContentFile(baseURL);
					} catch (Exception ex) {
						Console.WriteLine("Download Error: " + ex.Message);
					}
				} catch (Exception e) {
					Console.WriteLine("Download Error: " + e.Message);
				}
			}
		}
		#endregion

		#region Load Course Methods

        public static void SetStaticVariables(Context context) {

        }
		public static void GetStaticVariables(Context context)
		{
		}
		#endregion

		#region GetBitmap
		/// <summary>
		/// Decodes the app's userprofile drawable. This is the fallback image whenever a download
		/// is impossible or fails.
		/// </summary>
		private static Bitmap GetDefaultBitmap(Context context)
		{
			return BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.userprofile);
		}
		/// <summary>
		/// Downloads and decodes an image synchronously, blocking the calling thread. An explicit
		/// URL wins over the file name, which otherwise becomes Util.imagePath + filename +
		/// Util.imageExtension. Both values blank, or any error, gives the default bitmap. An empty
		/// response gives null.
		/// </summary>
		private static Bitmap GetBitmapimage(string filename, Context context, string UseThisURL)
		{
			// The default is returned only when both inputs are blank. A blank file name with a
			// URL, or a file name without a URL, still goes on to a download.
			if (string.IsNullOrWhiteSpace(filename) && string.IsNullOrWhiteSpace(UseThisURL)) { return GetDefaultBitmap(context); }
			Bitmap bitmap = null;
			try
			{
				var imgURL = string.Empty;
				// Example: a file name of "c1" with no URL gives Util.imagePath + "c1" +
				// Util.imageExtension.
				if (string.IsNullOrWhiteSpace(UseThisURL)) { imgURL = Util.imagePath + filename + Util.imageExtension; } else { imgURL = UseThisURL; }
				using (var webClient = new WebClient())
				{
					var imageBytes = webClient.DownloadData(imgURL);
					// An empty or null response skips decoding and leaves the result null.
					// DecodeByteArray can also return null for bytes it cannot decode.
					if (imageBytes != null && imageBytes.Length > 0)
					{
						bitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
					}
				}
			}
			catch (Exception)
			{
				// Any failure, including a bad URL or a network error, falls back to the default
				// image instead of propagating.
				bitmap = GetDefaultBitmap(context);
			}
			return bitmap;
		}

		/// <summary>
		/// Wraps the bitmap from GetBitmapimage in a BitmapDrawable, so it also blocks while
		/// downloading. A null bitmap from an empty response is passed straight into the drawable.
		/// </summary>
		public static Android.Graphics.Drawables.Drawable GetCourseDrawable(string filename, Context context, string OverridefilenameWithThisURL = "")
		{
			return new Android.Graphics.Drawables.BitmapDrawable(GetBitmapimage(filename, context, OverridefilenameWithThisURL));
		}
		public static Bitmap GetCourseBitmap(string filename, Context context, string OverridefilenameWithThisURL = "")
		{
			return GetBitmapimage(filename, context, OverridefilenameWithThisURL);
		}
		/// <summary>
		/// Neither async variant awaits anything, so both run the blocking download on the caller's
		/// thread and return an already-completed task.
		/// </summary>
		public static async Task<Android.Graphics.Drawables.Drawable> GetCourseDrawableAsync(string filename, Context context, string OverridefilenameWithThisURL = "")
		{
			return new Android.Graphics.Drawables.BitmapDrawable(GetBitmapimage(filename, context, OverridefilenameWithThisURL));
		}
		public static async Task<Bitmap> GetCourseBitmapAsync(string filename, Context context, string OverridefilenameWithThisURL = "")
		{
			return GetBitmapimage(filename, context, OverridefilenameWithThisURL);
		}

		#endregion

		#region helper methods

		/// <summary>
		/// Wraps RoundedCornerBitmap's output in a drawable. The radius is in pixels of the source
		/// bitmap.
		/// </summary>
		public static Android.Graphics.Drawables.Drawable RoundedCornerDrawable(Android.Graphics.Bitmap bitmap, int pixels)
		{
			return new Android.Graphics.Drawables.BitmapDrawable(RoundedCornerBitmap(bitmap, pixels));
		}

		/// <summary>
		/// Returns a new ARGB_8888 bitmap of the same size. The corners are cut away by first
		/// drawing a rounded mask and then painting the source only where the mask has coverage.
		/// The source bitmap itself is not changed.
		/// </summary>
		public static Bitmap RoundedCornerBitmap(Bitmap bitmap, int pixels)
		{
			Bitmap output = Bitmap.CreateBitmap(bitmap.Width,
								bitmap.Height, Bitmap.Config.Argb8888);
			Canvas canvas = new Canvas(output);

			var color = Color.Gray;
			var paint = new Paint();
			var rect = new Rect(0, 0, bitmap.Width, bitmap.Height);
			var rectF = new Android.Graphics.RectF(rect);
			float roundPx = pixels;

			paint.AntiAlias = true;
			// Fills the new bitmap with fully transparent pixels, so everything outside the
			// rounded rectangle stays transparent.
			canvas.DrawARGB(0, 0, 0, 0);
			paint.Color = color;
			// The gray color only supplies coverage for the mask; the SrcIn draw below replaces it
			// with the source pixels.
			canvas.DrawRoundRect(rectF, roundPx, roundPx, paint);


			// SrcIn keeps source pixels only where the destination already has alpha, so the image
			// is clipped to the rounded rectangle. For example, with pixels = 20 each corner is
			// cut on a 20 px radius.
			paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
			canvas.DrawBitmap(bitmap, rect, rect, paint);

			return output;
		}

		/// <summary>
		/// Uses Bitmap.CreateScaledBitmap with bilinear filtering turned on and returns a new
		/// bitmap of exactly the requested width and height.
		/// </summary>
		public static Bitmap ScaleBitmap(Bitmap unscaledBitmap, int wantedWidth, int wantedHeight, bool filter)
		{
			return Bitmap.CreateScaledBitmap(unscaledBitmap, wantedWidth, wantedHeight, true);
		}

		/// <summary>
		/// Blurs a copy of the bitmap with the RenderScript blur intrinsic, which accepts radii up
		/// to 25. A larger radius is applied in passes of at most 25 through recursion.
		/// </summary>
		public static Bitmap CreateBlurredImage(int radius, Bitmap originalBitmap, Context context)
		{
			int Additional = 0;
			// Worked example: radius 60 blurs once at 25 and recurses with 35. That call blurs at
			// 25 and recurses with 10, which blurs at 10 and ends.
			if (radius > 25) { Additional = (radius - 25); radius = 25; }
			// The blur result is copied into this separate bitmap, so originalBitmap keeps its
			// pixels.
			Bitmap blurredBitmap = Bitmap.CreateBitmap(originalBitmap);
			RenderScript rs = RenderScript.Create(context);
			// The allocation is built from the input bitmap. The output allocation reuses its
			// type, so the copy back matches the bitmap's size and format.
			Allocation overlayAlloc = Allocation.CreateFromBitmap(rs, originalBitmap, Allocation.MipmapControl.MipmapFull, AllocationUsage.Script);
			Allocation output = Allocation.CreateTyped(rs, overlayAlloc.Type);
			// U8_4 is the four-channel 8-bit element that matches ARGB_8888 bitmap data.
			ScriptIntrinsicBlur blur = ScriptIntrinsicBlur.Create(rs, Element.U8_4(rs));
			blur.SetInput(overlayAlloc);
			blur.SetRadius(radius);
			blur.ForEach(output);
			// Copies the blurred pixels into blurredBitmap, which then becomes the input of the
			// next pass, if one is needed.
			output.CopyTo(blurredBitmap);
			// Each further pass starts from the already blurred image, so passes accumulate
			// instead of restarting from the original.
			if (Additional > 0) { blurredBitmap = CreateBlurredImage(Additional, blurredBitmap, context); }
			return blurredBitmap;
		}

		#endregion
	}
}
