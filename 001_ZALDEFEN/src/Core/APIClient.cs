using System;
using System.Collections.Generic;
using System.Linq;
using Android.Util;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using ZALDEFEN.Models;
using System.Net.Http.Headers;
using System.Net;
using Newtonsoft.Json.Linq;
using Android.Content;
using Android.Graphics;
using Android.Provider;
using SQLite;
using Android.Content.Res;
using System.IO;
using System.Threading;
using Android.Media;
using System.Net.Mail;
using System.Net.Sockets;

namespace ZALDEFEN.Core
{
    /// <summary>
    /// Process-wide access object: getInstance hands back one shared APIClient, and every instance
    /// holds the shared SQLClient. Request methods create a fresh HttpClient per call. The only
    /// client kept across calls is httpClientScore, so concurrent calls share no HTTP state except
    /// through UpdateScorm.
    /// </summary>
    public class APIClient
    {	
		/// <summary>
		/// Set from SQLClient.getInstance() in the constructor, so it is the same database object
		/// that the Insert methods reach through SQLClient.getInstance(). Both paths write to the
		/// same local store.
		/// </summary>
		public SQLClient _sqlClient;
        /// <summary>
        /// Created on the first getInstance call and returned by every later call. The constructor
        /// is public as well, so a directly constructed instance is separate from this one, though
        /// it still shares the SQLClient singleton.
        /// </summary>
        private static APIClient Instance = null;
        
		/// <summary>
		/// Root for most service calls. Each endpoint is appended as "/Name(args)", with arguments
		/// either bare or wrapped in braces depending on the method. Example: GetVideos("12")
		/// requests the root followed by "/GetVideos({12})".
		/// </summary>
		public const string RestServiceBaseAddress = "http://learning-portal.example/smart-training/mobileappservice";
		/// <summary>
		/// The {0} placeholder takes the number of articles to fetch. GetLatestNews fills it with
		/// string.Format and then appends a $select clause. With count 5, the query ends in
		/// "$top=5&amp;$select=NewsArticleId,Title,Description,PublishedOn,ThumbnailUrl".
		/// </summary>
		public const string NewsAPIAddress = "http://articles.example/odata/newsarticles?$orderby=PublishedOn%20desc&$top={0}";
		/// <summary>
		/// The {0} placeholder takes the numeric article id. The query already limits the reply to
		/// the id and the article body, which are the only two fields GetNewsById reads.
		/// </summary>
		public const string NewsItemAPIAddress = "http://articles.example/odata/newsarticles({0})?$select=NewsArticleId,Article";
		/// <summary>
		/// Target of the JSON POST made by SaveSubscrption, which sends the user id, the platform
		/// type as an integer and the token.
		/// </summary>
		public const string NotificationSubscriptionURL = "http://articles.example/odata/subscribertokens";
		public const string GoogleNotificationSENDER_ID = "YOUR_SENDER_ID";
		/// <summary>
		/// Queried by ForceApplicationUpdate. The reply must be a JSON object with an "AppVersion"
		/// field.
		/// </summary>
		public const string AppVersionAPI = "http://articles.example/api/AppSupport/getapplicationversion";
		/// <summary>
		/// Compared as a plain string against the server's "AppVersion". Any difference, not only a
		/// higher server value, counts as needing an update: a server reply of "2.4" or "2.2" both
		/// force it, and only an exact "2.3" does not.
		/// </summary>
		public const string AppVersion = "2.3";

		/// <summary>
		/// Kept between UpdateScorm calls so that a new progress update can cancel requests still
		/// pending on the previous client before it replaces it.
		/// </summary>
		HttpClient httpClientScore;
        public APIClient()
        {            
            _sqlClient = SQLClient.getInstance();
        }

        /// <summary>
        /// Lazily creates the shared instance on first use and returns that same object afterwards.
        /// The first call also triggers SQLClient.getInstance() through the constructor.
        /// </summary>
        public static APIClient getInstance()
        {
            if (Instance == null)
            {
                Instance = new APIClient();
            }
            return Instance;
        }
        /// <summary>
        /// Returns true only when the version endpoint answers and its AppVersion text differs from
        /// AppVersion. Any failure (no network, non-JSON body, missing key) is caught and yields
        /// false, so an unreachable server never forces an update.
        /// </summary>
        public async Task<Boolean> ForceApplicationUpdate()
        {
            bool ForceUpdate = false;
            try
            {
                var httpclient = new HttpClient();
                // Reads the body as a string whatever the HTTP status is. An error page that is
                // not JSON makes JObject.Parse throw, and the catch then returns false.
                var response = await httpclient.GetAsync(AppVersionAPI).Result.Content.ReadAsStringAsync().ConfigureAwait(false);
                var jObj = JObject.Parse(response);
                // jObj["AppVersion"] is read without a null check. If the key is absent, ToString
                // throws a NullReferenceException, which the catch turns into false.
                ForceUpdate = ((jObj["AppVersion"].ToString() != AppVersion));
                return ForceUpdate;
            }
            catch (Exception)
            {
                return ForceUpdate;
            }
        }

		#region Get API Methods .........
		// Getting course versions
		public async Task<string> GetCourseVerstion(int CourseID)
		{
            string version = "4.2.5";
            return version;
        }
		/// <summary>
		/// Validates credentials against the service and, on success, maps the reply into a
		/// UserInfo, caches the token, saves the user, syncs the training plan through loadData and
		/// seeds lookup data when needed. Returns "success" on that path, the server's errorMsg
		/// text on a rejected login, and on an exception the Result field if one was parsed, or
		/// null.
		/// </summary>
		public async Task<string> Login(String username, String password, string env)
		{
            JObject jObj = null;
			try
			{
                var httpclient = new HttpClient();



                // Username and password are URL-escaped and each argument is wrapped in braces
                // inside the parentheses. env is inserted unescaped, so it must already be
                // URL-safe. Example: user "a b" becomes "{a%20b}".
                var response = await httpclient.GetAsync("http://learning-portal.example/smart-training/mobileappservice/ValidateUser({"+ Uri.EscapeDataString(username) + "},{"+ Uri.EscapeDataString(password) + "},{"+ env + "})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);

				// Parsing happens outside any status check. A non-JSON body throws here while jObj
				// is still null, so the catch returns null.
				jObj = JObject.Parse(response);
                // The comparison is case-sensitive, unlike UpdateScorm's. If "Result" is absent,
                // ToString throws and the catch returns null, because jObj["Result"] is null there
                // too.
                if (jObj["Result"].ToString() == "success")
                {
					UserInfo userInfo = new UserInfo();
					// _UserId is read without a null check and must hold an integer string. A
					// missing or non-numeric value throws into the catch, which then returns the
					// already-parsed Result text.
					userInfo.UserId = Convert.ToInt32(jObj["_UserId"].ToString());
					// Profile text fields from here to NationalityAR follow one rule: a key absent
					// from the reply becomes an empty string. A key present with a JSON null
					// becomes the empty text of that token rather than null.
					userInfo.LoginName = jObj["_LoginName"] != null ? jObj["_LoginName"].ToString() : string.Empty;
					userInfo.Password = jObj["_Password"] != null ? jObj["_Password"].ToString() : string.Empty;
					userInfo.FirstName = jObj["_FirstName"] != null ? jObj["_FirstName"].ToString() : string.Empty;
					userInfo.LastName = jObj["_LastName"] != null ? jObj["_LastName"].ToString() : string.Empty;
					userInfo.Email = jObj["_Email"] != null ? jObj["_Email"].ToString() : string.Empty;
					userInfo.ValidFrom = jObj["_ValidFrom"] != null ? jObj["_ValidFrom"].ToString() : string.Empty;
					userInfo.ValidTo = jObj["_ValidTo"] != null ? jObj["_ValidTo"].ToString() : string.Empty;
					userInfo.MiddleName = jObj["_MiddleName"] != null ? jObj["_MiddleName"].ToString() : string.Empty;
					userInfo.LastAccess = jObj["_LastAccess"] != null ? jObj["_LastAccess"].ToString() : string.Empty;
					userInfo.FirstNameAR = jObj["_FirstNameAR"] != null ? jObj["_FirstNameAR"].ToString() : string.Empty;
					userInfo.LastNameAR = jObj["_LastNameAR"] != null ? jObj["_LastNameAR"].ToString() : string.Empty;
					userInfo.MiddleNameAR = jObj["_MiddleNameAR"] != null ? jObj["_MiddleNameAR"].ToString() : string.Empty;
					userInfo.PreferedLang = jObj["_PreferedLang"] != null ? jObj["_PreferedLang"].ToString() : string.Empty;
					userInfo.LastLogin = jObj["_LastLogin"] != null ? jObj["_LastLogin"].ToString() : string.Empty;
					userInfo.Title = jObj["Title"] != null ? jObj["Title"].ToString() : string.Empty;
					userInfo.BirthDate = jObj["BirthDate"] != null ? jObj["BirthDate"].ToString() : string.Empty;
					userInfo.StreetAddress = jObj["StreetAddress"] != null ? jObj["StreetAddress"].ToString() : string.Empty;
					userInfo.City = jObj["City"] != null ? jObj["City"].ToString() : string.Empty;
					userInfo.CountryRef = jObj["CountryRef"] != null ? jObj["CountryRef"].ToString() : string.Empty;
					userInfo.POBox = jObj["POBox"] != null ? jObj["POBox"].ToString() : string.Empty;
					userInfo.Mobile = jObj["Mobile"] != null ? jObj["Mobile"].ToString() : string.Empty;
					userInfo.OfficePhone = jObj["OfficePhone"] != null ? jObj["OfficePhone"].ToString() : string.Empty;
					userInfo.WorkPhone = jObj["WorkPhone"] != null ? jObj["WorkPhone"].ToString() : string.Empty;
					userInfo.Fax = jObj["Fax"] != null ? jObj["Fax"].ToString() : string.Empty;
					userInfo.NationalityRef = jObj["NationalityRef"] != null ? jObj["NationalityRef"].ToString() : string.Empty;
					userInfo.Gender = jObj["Gender"] != null ? jObj["Gender"].ToString() : string.Empty;
					userInfo.LanguageRef = jObj["LanguageRef"] != null ? jObj["LanguageRef"].ToString() : string.Empty;
					userInfo.Thumbnail = jObj["Thumbnail"] != null ? jObj["Thumbnail"].ToString() : string.Empty;
					userInfo.DepartmentId = jObj["DepartmentID"] != null ? jObj["DepartmentID"].ToString() : string.Empty;
					userInfo.JobTitleId = jObj["JobTitleID"] != null ? jObj["JobTitleID"].ToString() : string.Empty;
					userInfo.CompanyName = jObj["CompanyName"] != null ? jObj["CompanyName"].ToString() : string.Empty;
					userInfo.StateName = jObj["StateName"] != null ? jObj["StateName"].ToString() : string.Empty;
					// The driver and permit fields from here on default to "-" instead of an empty
					// string when their key is missing. Screens showing them therefore get a
					// visible placeholder.
					userInfo.DriverProfileID = jObj["DriverProfileID"] != null ? jObj["DriverProfileID"].ToString() : "-";
					userInfo.DriverPermitID = jObj["DriverPermitID"] != null ? jObj["DriverPermitID"].ToString() : "-";
					userInfo.CERT_DRIVER_ID = jObj["CERT_DRIVER_ID"] != null ? jObj["CERT_DRIVER_ID"].ToString() : "-";
					userInfo.Operator = jObj["Operator"] != null ? jObj["Operator"].ToString() : "-";
					userInfo.PERMIT_ISSUE_DATE = jObj["PERMIT_ISSUE_DATE"] != null ? jObj["PERMIT_ISSUE_DATE"].ToString() : "-";
					userInfo.PERMIT_LAST_RENEW_DATE = jObj["PERMIT_LAST_RENEW_DATE"] != null ? jObj["PERMIT_LAST_RENEW_DATE"].ToString() : "-";
					userInfo.PERMIT_EXPIRY_DATE = jObj["PERMIT_EXPIRY_DATE"] != null ? jObj["PERMIT_EXPIRY_DATE"].ToString() : "-";
					userInfo.LICENSE_SOURCE_ID = jObj["LICENSE_SOURCE_ID"] != null ? jObj["LICENSE_SOURCE_ID"].ToString() : "-";
					userInfo.LICENSE_NO = jObj["LICENSE_NO"] != null ? jObj["LICENSE_NO"].ToString() : "-";
					userInfo.LICENSE_EXP_DATE = jObj["LICENSE_EXP_DATE"] != null ? jObj["LICENSE_EXP_DATE"].ToString() : "-";
					userInfo.TCF_NUMBER = jObj["TCF_NUMBER"] != null ? jObj["TCF_NUMBER"].ToString() : "-";
					userInfo.PROFILE_STATUS = jObj["PROFILE_STATUS"] != null ? jObj["PROFILE_STATUS"].ToString() : "-";
					userInfo.DRIVER_STATUS_ID = jObj["DRIVER_STATUS_ID"] != null ? jObj["DRIVER_STATUS_ID"].ToString() : "-";
					userInfo.PERMIT_STATUS_ID = jObj["PERMIT_STATUS_ID"] != null ? jObj["PERMIT_STATUS_ID"].ToString() : "-";
					userInfo.FRANCHISE_NAME_ID = jObj["FRANCHISE_NAME_ID"] != null ? jObj["FRANCHISE_NAME_ID"].ToString() : "-";
					userInfo.FRANCHISE_TYPE_ID = jObj["FRANCHISE_TYPE_ID"] != null ? jObj["FRANCHISE_TYPE_ID"].ToString() : "-";
					userInfo.PROFILE_CREATED_DATE = jObj["PROFILE_CREATED_DATE"] != null ? jObj["PROFILE_CREATED_DATE"].ToString() : "-";
					userInfo.PROFILE_MODIFY_DATE = jObj["PROFILE_MODIFY_DATE"] != null ? jObj["PROFILE_MODIFY_DATE"].ToString() : "-";
					userInfo.EMIRATES_ID_NO = jObj["EMIRATES_ID_NO"] != null ? jObj["EMIRATES_ID_NO"].ToString() : "-";
					userInfo.EMIRATES_ID_EXP_DATE = jObj["EMIRATES_ID_EXP_DATE"] != null ? jObj["EMIRATES_ID_EXP_DATE"].ToString() : "-";
					userInfo.DRIVER_PHOTO = jObj["DRIVER_PHOTO"] != null ? jObj["DRIVER_PHOTO"].ToString() : "-";
					userInfo.OPERATING_REGION_ID = jObj["OPERATING_REGION_ID"] != null ? jObj["OPERATING_REGION_ID"].ToString() : "-";
					userInfo.NATIONALITY_EN = jObj["NATIONALITY_EN"] != null ? jObj["NATIONALITY_EN"].ToString() : "-";
					userInfo.NATIONALITY_AR = jObj["NATIONALITY_AR"] != null ? jObj["NATIONALITY_AR"].ToString() : "-";
					userInfo.RELIGION_EN = jObj["RELIGION_EN"] != null ? jObj["RELIGION_EN"].ToString() : "-";
					userInfo.RELIGION_AR = jObj["RELIGION_AR"] != null ? jObj["RELIGION_AR"].ToString() : "-";

					// The token is cached only when the reply carries one. GetUserToken later
					// reads it back under the same "Usertoken" key, so the key string must stay
					// the same in both places.
					if (jObj["token"] != null)
					{
						Util.PutCachedItemValue("Usertoken", jObj["token"].ToString());
					}
					// The user must be saved before loadData runs, because loadData finds the
					// current user through GetAllUserInfo. Reversing the two lines would sync the
					// plan for a stale user or for none.
					_sqlClient.SaveUserInfo(userInfo);
					await loadData();
					// Lookup data is seeded only when the local country table is empty. This
					// avoids reloading it on every login, but a partly filled table is never
					// refreshed here.
					if (SQLClient.getInstance().GetAllCountriesList().Count == 0)
					{
						Util.ServicesData();
					}
					return jObj["Result"].ToString();
				}
				else
				{                 
					// A non-success reply must carry "errorMsg". Without it ToString throws and
					// the catch returns the Result text, for example "failed", in place of a
					// message.
					return jObj["errorMsg"].ToString();					
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Login Error : " + ex.Message);
				// Returns the server's Result when the failure came after a successful parse;
				// otherwise null. Callers therefore see either a status word, an error message or
				// null.
				return jObj != null && jObj["Result"] != null ? jObj["Result"].ToString() : null;
			}
		}

		/// <summary>
		/// Reports a score and slide position for a course and, when the server accepts it, stores
		/// the returned ProgressValue locally through UpdateCourseProgress. The return rules match
		/// Login's: "success", errorMsg, Result, or null.
		/// </summary>
		public async Task<string> UpdateScorm(int userID, int courseID, int score, int currentSlideNumber)
		{
            JObject jObj = null;
            try
            {
                // Any earlier request still running on the shared client is cancelled before a new
                // client replaces it. Rapid repeated calls therefore let the newest update go
                // through while older pending ones are abandoned.
                if(httpClientScore != null)
                {
                    httpClientScore.CancelPendingRequests();
                    httpClientScore = null;
                }

                httpClientScore = new HttpClient();
                // Arguments are bare integers without braces. Example: user 5, course 12, score
                // 80, slide 3 gives "/UpdateScorm(5,12,80,3)".
                var response = await httpClientScore.GetAsync(RestServiceBaseAddress + "/UpdateScorm(" + userID + "," + courseID + "," + score + "," + currentSlideNumber + ")").Result.Content.ReadAsStringAsync().ConfigureAwait(false);

                jObj = JObject.Parse(response);
                // Compared after ToLower, so "Success" and "SUCCESS" are both accepted here,
                // unlike in Login.
                if (jObj["Result"].ToString().ToLower() == "success")
                {
                    // ProgressValue must be an integer string. A missing or non-numeric value
                    // throws before the local course progress is written, and the catch returns
                    // the Result text.
                    int progressValue = Convert.ToInt32(jObj["ProgressValue"].ToString());
                    SQLClient.getInstance().UpdateCourseProgress(courseID.ToString(), progressValue);
                    return jObj["Result"].ToString();
                }
                else
                {

                    return jObj["errorMsg"].ToString();

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Update Score Error : " + ex.Message);
                return jObj != null && jObj["Result"] != null ? jObj["Result"].ToString() : null;
            }
        }

		/// <summary>
		/// Sends the score, current slide and the list of visited slides in one call. It returns
		/// the server's Result on success and errorMsg otherwise; when an exception is caught it
		/// returns the parsed Result, or null if nothing was parsed.
		/// </summary>
		public async Task<string> UpdateScormNew(int userID, int courseID, int score, int currentSlideNumber, List<int> visitedSlides)
		{
			JObject jObj = null;
			try
			{
				var httpClient = new HttpClient();


				// Removes duplicate slide numbers while keeping first-seen order. Example:
				// [1,2,2,5,1] becomes [1,2,5]. A null list throws a NullReferenceException, which
				// the catch turns into null.
				visitedSlides = visitedSlides.Distinct().ToList();
				// The visited slides become extra comma-separated arguments. Example: user 5,
				// course 12, score 80, slide 3, visited [1,2,5] gives
				// "/UpdateScormnew(5,12,80,3,1,2,5)". An empty list leaves a trailing comma:
				// "(5,12,80,3,)".
				string requestString = string.Format("/UpdateScormnew({0},{1},{2},{3},{4})",userID,courseID,score,currentSlideNumber,string.Join(",", visitedSlides));				
				var response = await httpClient.GetAsync(RestServiceBaseAddress+ requestString).Result.Content.ReadAsStringAsync().ConfigureAwait(false);

				jObj = JObject.Parse(response);
				if (jObj["Result"].ToString().ToLower() == "success")
				{
					int progressValue = Convert.ToInt32(jObj["ProgressValue"].ToString());
					return jObj["Result"].ToString();
				}
				else
				{

					return jObj["errorMsg"].ToString();

				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Update Score Error : " + ex.Message);
				return jObj != null && jObj["Result"] != null ? jObj["Result"].ToString() : null;
			}
		}

		/// <summary>
		/// Synchronously POSTs the raw bytes of a local file as image/jpeg to the given URL and
		/// only logs the status and body. A missing file, a network error or a non-success HTTP
		/// status (which GetResponse raises as a WebException) is caught and written to standard
		/// error. Nothing is returned, so callers cannot tell whether the upload worked.
		/// </summary>
		public void uploadPhoto(string path, string url)
		{
			try
			{
				WebRequest request = WebRequest.Create(url);

				request.Method = "POST";
				byte[] byteArray;

				// Reads the whole file into memory before sending, so the upload size is bounded
				// by the memory available for one byte array.
				byteArray = System.IO.File.ReadAllBytes(path);

				request.ContentType = "image/jpeg";
				// ContentLength has to be set before GetRequestStream is opened, because the
				// request body length is fixed once writing starts.
				request.ContentLength = byteArray.Length;

				Stream requestStream = request.GetRequestStream();
				requestStream.Write(byteArray, 0, byteArray.Length);
				requestStream.Close();

				// The request stream must be closed before this call, which is why Close comes
				// first. GetResponse sends the request and blocks until the server answers.
				WebResponse response = request.GetResponse();
				Console.WriteLine(((HttpWebResponse)response).StatusDescription);

				Stream responseStream = response.GetResponseStream();
				StreamReader responseReader = new StreamReader(responseStream);

				Console.WriteLine(responseReader.ReadToEnd());

				responseReader.Close();
				responseStream.Close();
				response.Close();
			}
			catch (Exception e)
			{				
				Console.Error.WriteLine("Image Upload Error : " + e.Message);
			}
		}

		/// <summary>
		/// Posts a new-account JSON document and returns the raw response body for the caller to
		/// interpret, or null if an exception is caught. This method does no success check of its
		/// own.
		/// </summary>
		public async Task<string> UserRegistration(String firstname, String lastname, String emailid,
			String password, String confirmpassword, String gender, String language, String countryId, String mobilenumber, bool quoteCheck)
		{
			try
			{
				var httpClient = new HttpClient();




				// Key names mirror the ones Login reads back (underscored account fields plus
				// plain profile fields), so the server receives and returns the same shape.
				JObject request = new JObject();
				request.Add("BirthDate", "");
				request.Add("City", "");
				request.Add("CountryRef", countryId);
				request.Add("DepartmentID", 3);
				request.Add("Fax", "");
				request.Add("Gender", gender);


				request.Add("JobTitleID", 4);
				request.Add("Mobile", mobilenumber);
				request.Add("NationalityRef", 3);
				request.Add("OfficePhone", "");
				request.Add("POBox", "");
				request.Add("Result", "");
				request.Add("StreetAddress", "");
				request.Add("Thumbnail", "");
				request.Add("Title", "");
				request.Add("WorkPhone", "");
				request.Add("_Deleted", true);
				request.Add("_Email", emailid);
				// quoteCheck becomes the account's _Enabled flag.
				request.Add("_Enabled", quoteCheck);
				request.Add("_FirstName", firstname);
				request.Add("_FirstNameAR", firstname);
				request.Add("_LastName", lastname);
				request.Add("_LastNameAR", lastname);
				// The email address doubles as the login name, so a later Login must use the email
				// as username.
				request.Add("_LoginName", emailid);
				request.Add("_MiddleName", " ");
				request.Add("_MiddleNameAR", " ");
				request.Add("_Password", password);
				request.Add("_PreferedLang", 1);
				request.Add("_ValidFrom", "15-10-2017");
				request.Add("_ValidTo", "15-11-2019");


				// The body is the indented JSON text of the object. The content type is then
				// replaced with application/json because StringContent defaults to text/plain.
				HttpContent content = new StringContent(request.ToString());
				content.Headers.ContentType = new MediaTypeHeaderValue("application/json");


				var response = await httpClient.PostAsync(RestServiceBaseAddress+ "/UserRegisterationPost", content).Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				Console.WriteLine("response : " + response);
				
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("Registration Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Posts a full user record built from the passed values merged with fields already stored
		/// locally for that user: city, department, fax, PO box, title and validity dates. Returns
		/// the raw body, or null if an exception is caught.
		/// </summary>
		public async Task<string> UserUpdateInfo(String userId, string middleName, string streetAddress, string birthdate, string jobTitleId, String firstname, String lastname, String emailid, String password,
			String confirmpassword, String gender, String language, String countryId, String mobilenumber, string thumbnail, string firstnameAr, string lastnameAr, string middlenameAr, string username)
		{
			try
			{
				var httpClient = new HttpClient();

				// userId must parse as an integer, and the user must already exist locally. A null
				// result makes the user.City access below throw, and the catch returns null.
				UserInfo user = SQLClient.getInstance().GetUserDetail(Convert.ToInt32(userId));
				JObject request = new JObject();
				request.Add("BirthDate", birthdate);
				request.Add("City", user.City);
				request.Add("CountryRef", countryId);
				request.Add("DepartmentID", user.DepartmentId);
				request.Add("Fax", user.Fax);
				request.Add("Gender", gender);
				request.Add("JobTitleID", jobTitleId);
				request.Add("Mobile", mobilenumber);
				// countryId is sent as both CountryRef and NationalityRef, and mobilenumber fills
				// Mobile, OfficePhone and WorkPhone, so those server fields end up equal after an
				// update.
				request.Add("NationalityRef", countryId);
				request.Add("OfficePhone", mobilenumber);
				request.Add("POBox", user.POBox);
				request.Add("Result", "32");
				request.Add("StreetAddress", streetAddress);
				request.Add("Thumbnail", thumbnail);
				request.Add("Title", user.Title);
				request.Add("WorkPhone", mobilenumber);
				request.Add("_Deleted", true);
				request.Add("_Email", emailid);
				request.Add("_Enabled", true);
				request.Add("_FirstName", firstname);
				request.Add("_FirstNameAR", firstnameAr);
				request.Add("_LastName", lastname);
				request.Add("_LastNameAR", lastnameAr);
				request.Add("_LoginName", username);
				request.Add("_MiddleName", middleName);
				request.Add("_MiddleNameAR", middlenameAr);
				request.Add("_Password", password);
				request.Add("_UserId", userId);
				request.Add("_PreferedLang", language);
				request.Add("_ValidFrom", user.ValidFrom);
				request.Add("_ValidTo", user.ValidTo);


				HttpContent content = new StringContent(request.ToString());
				content.Headers.ContentType = new MediaTypeHeaderValue("application/json");


				var response = await httpClient.PostAsync(RestServiceBaseAddress + "/UpdateUserInfoPost", content).Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("Registration Post Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Sends a support message and returns the raw body, or null if an exception is caught.
		/// Subject, enquiry type and message are escaped. userId and env are inserted as given, so
		/// they must already be URL-safe.
		/// </summary>
		public async Task<string> SupportMessage(string userId, string subject, string enquiryType, string message, string env)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(RestServiceBaseAddress + "/SupportMsg({"+ userId + "},{"+ Uri.EscapeDataString(subject)+"},{"+ Uri.EscapeDataString(enquiryType)+"},{"+ Uri.EscapeDataString(message)+"},{"+ env+"})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch(Exception ex)
			{
				Console.WriteLine("SupportMessage Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Fetches an arbitrary URL and returns its body unparsed. Turning glossary JSON into rows
		/// is InsertGlossary's job, which takes an already-parsed object.
		/// </summary>
		public async Task<string> GetGlossary(string url)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(url).Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("SupportMessage Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Asks the service to recover the password for an email address and returns the raw reply,
		/// or null if an exception is caught. Only the email is escaped.
		/// </summary>
		public async Task<string> RecoverPassword(string email,string env)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(RestServiceBaseAddress + "/RecoverPassword({"+ Uri.EscapeDataString(email)+"},{"+ env+"})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("RecoverPassword Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Returns the raw video list for a course, or null if an exception is caught. courseId
		/// goes into the URL unescaped inside braces.
		/// </summary>
		public async Task<string> GetVideos(string courseId)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(RestServiceBaseAddress+ "/GetVideos({" + courseId + "})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetVideos Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Returns the raw notes for a course and user, or null if an exception is caught. Both ids
		/// go in unescaped, wrapped in braces.
		/// </summary>
		public async Task<string> GetNotes(string courseId, string userID)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(RestServiceBaseAddress + "/getnotes({" + courseId + "},{"+ userID +"})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetNotes Error : " + ex.Message);
			}
			return null;
		}
		/// <summary>
		/// Stores a note for a course and user and returns the raw reply, or null if an exception
		/// is caught. Unlike GetNotes, the arguments here are not wrapped in braces.
		/// </summary>
		public async Task<string> SetNotes(string courseId, string userID, string noteMsg, string env)
		{

			try
			{
				var httpclient = new HttpClient();

				// Logs the unescaped note text. The request itself uses the escaped form built on
				// the next line, so the logged URL differs from the one sent.
				Console.WriteLine("URL : "+RestServiceBaseAddress + "/SetNotes("+ courseId + "," + userID + ","+ noteMsg +"," + env + ")");

				// An empty or null note is replaced by a single space before escaping, so the
				// argument is never blank. Example: course 12, user 5, empty note gives
				// "/SetNotes(12,5,%20,env )", including the space before the closing parenthesis.
				var response = await httpclient.GetAsync(RestServiceBaseAddress + "/SetNotes(" + courseId + "," + userID + ","+ Uri.EscapeDataString(string.IsNullOrEmpty(noteMsg)?" ":noteMsg) + "," + env  + " )").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetVideos Error : " + ex.Message);
			}
			return null;
		}
		/// <summary>
		/// Downloads a course's screen JSON and imports it into the local database: each screen is
		/// dispatched by name to an Insert method, slide numbers are assigned, and main-content and
		/// content-index links are recorded. Finally a CourseInfo row stamps the download. Returns
		/// the altered JSON text on success and null on any failure.
		/// </summary>
		public async Task<string> GetScreens(string URL)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(URL).Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				// Every "@" in the whole body becomes "-", so a key written as @name is found as
				// -name. That dashed form is what all Insert methods look up ("-name",
				// "-TemplateID", "-FileName", "-screenIndex"). Any "@" inside text values is
				// changed as well.
				response = response.Replace("@", "-");
				JObject jObj = JObject.Parse(response);
				if (jObj != null)
				{
					// The body must contain "screens" holding a "screen" array. If either is
					// missing, ToString or JArray.Parse throws, and the outer catch returns null
					// before anything is saved.
					jObj = JObject.Parse(jObj["screens"].ToString());
					JArray screensData = JArray.Parse(jObj["screen"].ToString());
					// The parsed array is published on Util for other code, and the shared
					// dictionary is reset to empty each time a course is imported.
					Util.screensData = screensData;
					Util.dictionary = new Dictionary<string, List<Object>>();
					// count is the running 1-based main-slide number. It grows only for screens
					// that become main content, so it differs from the raw position i. ind (i + 1)
					// is the 1-based position in the raw array and is stored separately as
					// currentIndex.
					int count = 0;
					// These flags mark the span between an assessment header screen and the next
					// score screen. Question screens inside that span become sub-content of the
					// assessment instead of taking a slide number.
					bool isPreAssessment = false, isPostAssessment = false;
					 

					for (int i = 0; i < screensData.Count; i++)
					{
						Console.WriteLine("I" + i + screensData[i]["-name"].ToString().ToLower().Trim());

						// Names are matched lower-cased and trimmed, so "True-False " and
						// "true-false" land in the same case. Names not listed are skipped
						// silently and neither advance count nor store anything.
						switch (screensData[i]["-name"].ToString().ToLower().Trim())
						{
							// A splash screen gets no slide number and no main-content row; only
							// its raw position is kept.
							case "splash":
								try
								{									
									InsertSplash(screensData[i], i + 1);
								}
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									// Each case logs and rethrows, which stops the whole loop. The
									// outer catch then returns null, while rows already saved for
									// earlier screens stay in the database and no CourseInfo is
									// written.
									throw e;
								}
								break;
							case "content table":
							case "tableofcontents":
								try
								{
                                    count++;
                                    InsertContentTable(screensData[i], count, i + 1);
                                    // The table of contents takes a slide number and a
                                    // main-content row but no UpdateContentIndex call, unlike most
                                    // other slide types below.
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "content table");

                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "pre assessment":
								try
								{
									// Sets the pre-assessment flag after taking a slide number.
									// Example sequence: table of contents (count 1), pre
									// assessment (count 2), true-false, true-false, score, video.
									// The two question screens become pre-assessment sub-content,
									// count stays 2, the score clears the flag, and the video gets
									// count 3.
									count++;
									isPreAssessment = true;
									InsertPreAssessment(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "Pre Assessment");
                                    // UpdateContentIndex receives the 0-based raw index i and the
                                    // slide number count. This differs from the 1-based i + 1
                                    // stored on the screen row itself.
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "Pre Assessment", count);

                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "true-false":
								try
								{
									// Self-evaluation is tested first, so such a question becomes
									// a main slide even inside a pre- or post-assessment span.
									// Only the remaining questions fall through to the assessment
									// flags.
									if (IsSelfEvaluation(screensData[i]))
									{
										count++;
										InsertTrueFalse(screensData[i], "Main", i + 1, count);
                                        InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "True-False");
                                        SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "True-False", count);
                                    }
									else if (isPreAssessment)
									{
										// Sub-content questions are saved without a slide number
										// (mainCount defaults to 0), and count is not advanced.
										InsertTrueFalse(screensData[i], "Pre Assessment", i + 1);
									}
									else if (isPostAssessment)
									{
										InsertTrueFalse(screensData[i], "Post Assessment", i + 1);
									}
									else
									{
										// A question outside any assessment span is treated the
										// same as a self-evaluation: it takes the next slide
										// number and gets main-content and content-index rows.
										count++;
										InsertTrueFalse(screensData[i], "Main", i + 1, count);
                                        InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "True-False");
                                        SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "True-False", count);
                                    }
								}
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "fillintheblanks":
								try
								{
									if (IsSelfEvaluation(screensData[i]))
									{
										count++;
										InsertFillInBlanks(screensData[i], "Main", i + 1, count);
                                        InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "FillInTheBlanks");
                                        SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "FillInTheBlanks", count);
                                    }
									else if (isPreAssessment)
									{
										InsertFillInBlanks(screensData[i], "Pre Assessment", i + 1);
									}
									else if (isPostAssessment)
									{
										InsertFillInBlanks(screensData[i], "Post Assessment", i + 1);
									}
									else
									{
										count++;
										InsertFillInBlanks(screensData[i], "Main", i + 1, count);
                                        InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "FillInTheBlanks");
                                        SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "FillInTheBlanks", count);
                                    }
								}
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "lo list":
								try
								{
									count++;
									InsertLoList(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "LO List");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "LO List", count);

                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "audionarator":
								try
								{
									count++;
									InsertAudioNarrator(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "AudioNarator");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "AudioNarator", count);

                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "video":
								try
								{
									count++;
									InsertVideo(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "Video");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "Video", count);

                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "expertsintro":
								try
								{
									count++;
									InsertExpertIntro(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "ExpertsIntro");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "ExpertsIntro", count);
                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "post assessment":
								try
								{
									count++;
									// Sets the post-assessment flag after taking a slide number.
									// If a pre-assessment span was never closed by a score screen,
									// both flags are true and the pre-assessment branch wins for
									// later questions.
									isPostAssessment = true;
									InsertPostAssessment(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "Post Assessment");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "Post Assessment", count);

                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "mmcq-scenario":
							   
								try
								{
									if (IsSelfEvaluation(screensData[i]))
									{
										count++;
										// The main-content type here is "MMCQ", while InsertMMCQ
										// records sub-content under "MMCQ-Scenario". The same
										// screen kind therefore carries two different type strings
										// depending on where it lands.
										InsertMMCQ(screensData[i], "Main", i + 1, count);
                                        InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "MMCQ");
                                        SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "MMCQ", count);
                                    }
									else if (isPreAssessment)
									{
										InsertMMCQ(screensData[i], "Pre Assessment", i + 1);
									}
									else if (isPostAssessment)
									{
										InsertMMCQ(screensData[i], "Post Assessment", i + 1);
									}
									else
									{
										count++;
										InsertMMCQ(screensData[i], "Main", i + 1, count);
                                        InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "MMCQ");
                                        SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "MMCQ", count);

                                    }
								}
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "mcq-scenario":
								try
								{
									if (IsSelfEvaluation(screensData[i]))
									{
										count++;
										// As with MMCQ, main content uses "MCQ" while the
										// sub-content rows written inside InsertMCQ use
										// "MCQ-Scenario".
										InsertMCQ(screensData[i], "Main", i + 1, count);
                                        InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "MCQ");
                                        SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "MCQ", count);
                                    }
									else if (isPreAssessment)
									{
										InsertMCQ(screensData[i], "Pre Assessment", i + 1);
									}
									else if (isPostAssessment)
									{
										InsertMCQ(screensData[i], "Post Assessment", i + 1);
									}
									else
									{
										count++;
										InsertMCQ(screensData[i], "Main", i + 1, count);
                                        InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "MCQ");
                                        SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "MCQ", count);

                                    }
								}
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "flash card":
								try
								{
									count++;
									InsertFlashCards(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "Flash Card");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "Flash Card", count);

                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							// The parentheses around the label have no effect; it matches the
							// lower-cased name "loexpert_v2".
							case ("loexpert_v2"):
								try
								{
									count++;
									InsertLOExpert(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "LOExpert_v2");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "LOExpert_v2", count);

                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "textwithmedia":
								try
								{
									count++;
									InsertTextWithMedia(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "TextWithMedia");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "TextWithMedia", count);

                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "score":
								try
								{
									// A score screen closes any open assessment span by clearing
									// both flags, so later questions become main slides again. It
									// takes no slide number itself.
									isPreAssessment = false;
									isPostAssessment = false;
									InsertScore(screensData[i], i + 1);
								}
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "full animation":
								try
								{
									count++;
									InsertFullAnimation(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "Full Animation");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "Full Animation", count);
                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							// The label is spelled as in the course data, so it matches only that
							// exact screen name.
							case "comparision":
								try
								{
									count++;
									InsertComparision(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "Comparision");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "Comparision", count);

                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
							case "conversation":
								try
								{
									count++;
									InsertConversation(screensData[i], count, i + 1);
                                    InsertMainContent(Convert.ToInt32(Util.selectedCourseID), count, "Conversation");
                                    SQLClient.getInstance().UpdateContentIndex(Convert.ToInt32(Util.selectedCourseID), i, "Conversation", count);
                                }
								catch (Exception e)
								{
									Console.WriteLine("Parsing JSON Error:" + e.ToString());
									throw e;
								}
								break;
						}
					}
					Console.WriteLine("screensData : " + screensData.Count);
					// Written only after every screen is imported. Util.selectedCourseID must
					// parse as an integer or int.Parse throws into the outer catch. Version holds
					// the current local date-time text, so it reflects download time rather than
					// any version from the server.
					CourseInfo courseinfo = new CourseInfo();
					courseinfo.CourseID = int.Parse(Util.selectedCourseID);
					courseinfo.DownloadDate = DateTime.Now;
					courseinfo.Version = System.DateTime.Now.ToString();
					SQLClient.getInstance().SaveCourseInfo(courseinfo);
					// Returns the body after the "@" replacement, not the original text.
					return response;
				}			
				

				return null;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetScreens Error : " + ex.Message);
				return null;
			}
		}
		/// <summary>
		/// Returns raw course details, or null if an exception is caught. courseId is inserted
		/// unescaped, in braces.
		/// </summary>
		public async Task<string> GetCourseDetails(string courseId)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(RestServiceBaseAddress + "/GetCourseDetails({" + courseId + "})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetCourseDetails Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Returns raw user details for the id, or null if an exception is caught.
		/// </summary>
		public async Task<string> GetUserDetails(string userId)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(RestServiceBaseAddress + "/GetUserDetails({" + userId + "})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetUserDetails Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Returns the raw list of course contents, or null if an exception is caught.
		/// </summary>
		public async Task<string> GetCourseContents(string courseId)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(RestServiceBaseAddress+ "/GetCourseContents({" + courseId + "})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetCourseContents Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Returns raw progress for a user and course, or null if an exception is caught. Both ids
		/// are wrapped in braces.
		/// </summary>
		public async Task<string> GetProgress(string userId, string courseId)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(RestServiceBaseAddress + "/GetProgress({" + userId + "},{" + courseId + "})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetProgress Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Fetches the user's training plan, which loadData turns into program rows. Returns null
		/// if an exception is caught, including a timeout.
		/// </summary>
		public async Task<string> GetTrainingPlan(string userId)
		{
			try
			{
				var httpclient = new HttpClient();
				// The only request given an explicit 30-second limit. Other calls keep
				// HttpClient's default 100-second timeout.
				httpclient.Timeout = TimeSpan.FromMilliseconds(30000);
				var response = await httpclient.GetAsync(RestServiceBaseAddress + "/GetTrainingPlan({" + userId + "})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetTrainingPlan Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Returns the raw score history; converting it to rows is InsertScoreHistory's job.
		/// Returns null if an exception is caught.
		/// </summary>
		public async Task<string> GetUserScoresHistory(string userId, string courseID)
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(RestServiceBaseAddress+ "/GetUserScoresHistory({" + userId + "},{" + courseID + "})").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				return response;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetUserScoresHistory Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Loads the country list and inserts entries not already stored. The return value is null
		/// on success and on failure alike, so the work is the side effect on the local table.
		/// </summary>
		public async Task<string> GetAllCountries()
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync("http://learning-portal.example/smart-training/mobileappservice/GetCountries()").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				Console.WriteLine("Countries : " + response);
				// The body must be a JSON array. Any parse error, or a missing ID inside
				// InsertCountry, is caught here and stops the remaining inserts.
				JArray jArray = JArray.Parse(response);
				InsertCountry(jArray);				
			}
			catch (Exception ex)
			{
				Console.WriteLine("Getting Countries Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Unlike the other lookup loaders, this expects a single JSON object and saves exactly one
		/// quote row per call. It returns null on success and on failure alike.
		/// </summary>
		public async Task<string> GetAllQuotes()
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync("http://learning-portal.example/smart-training/mobileappservice/GetQutes()").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				Console.WriteLine("GetQutes : " + response);
				JObject jObj = JObject.Parse(response);
				InsertQuotes(jObj);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Getting GetAllQuotes Error : " + ex.Message);
			}
			return null;
		}
		/// <summary>
		/// Loads job titles and inserts only IDs not yet stored. It returns null on success and on
		/// failure alike.
		/// </summary>
		public async Task<string> GetAllJobTitles()
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync("http://learning-portal.example/smart-training/mobileappservice/GetJobTitles()").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				Console.WriteLine("JobTitles : " + response);
				JArray jArray = JArray.Parse(response);
				InsertJobTitle(jArray);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Getting JobTitles Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Loads personal titles and inserts only new IDs. It returns null on success and on
		/// failure alike.
		/// </summary>
		public async Task<string> GetAllTitles()
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync("http://learning-portal.example/smart-training/mobileappservice/GetTitles()").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				Console.WriteLine("Titles : " + response);
				JArray jArray = JArray.Parse(response);
				InsertTitle(jArray);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Getting Titles Error : " + ex.Message);
			}
			return null;
		}
		/// <summary>
		/// Loads departments and inserts only new IDs. It returns null on success and on failure
		/// alike.
		/// </summary>
		public async Task<string> GetAllDepartments()
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync("http://learning-portal.example/smart-training/mobileappservice/GetDepartments()").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				Console.WriteLine("Departments : " + response);
				JArray jArray = JArray.Parse(response);
				InsertDepartment(jArray);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Getting Departments Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Loads enquiry types from the service and stores only IDs not yet present locally. It
		/// returns null on success and on failure alike.
		/// </summary>
		public async Task<string> GetAllInquiries()
		{
			try
			{
				var httpclient = new HttpClient();
				var response = await httpclient.GetAsync(RestServiceBaseAddress + "/GetEnquiry()").Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				Console.WriteLine("Inquiry : " + response);
				JArray jArray = JArray.Parse(response);
				InsertInquiry(jArray);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Getting Inquiry Error : " + ex.Message);
			}
			return null;
		}

		#endregion
		#region Insert Methods..........

		/// <summary>
		/// Copies four optional text fields into one Quotes row, defaulting each missing one to an
		/// empty string, and saves it. No lookup for an existing row is done, so each call adds a
		/// row.
		/// </summary>
		public void InsertQuotes(JObject resTable)
		{
			Quotes quoteData = new Quotes();			            
			quoteData.QuotesText = resTable["QuoteText"] != null ? resTable["QuoteText"].ToString() : string.Empty;
			quoteData.QuotesTextAr = resTable["QuoteTextAr"] != null ? resTable["QuoteTextAr"].ToString() : string.Empty;
			quoteData.QuotesAuthor = resTable["QuoteAuthor"] != null ? resTable["QuoteAuthor"].ToString() : string.Empty;
			quoteData.QuotesAuthorAr = resTable["QuoteAuthorAr"] != null ? resTable["QuoteAuthorAr"].ToString() : string.Empty;
			
			_sqlClient.SaveQuotes(quoteData);
		}
		/// <summary>
		/// Insert-if-absent by ID: existing countries are never updated, only new ones added. The
		/// ID is read without a null check for the lookup, so an entry without "ID" throws and the
		/// caller's catch ends the loop.
		/// </summary>
		public void InsertCountry(JArray resTable)
		{
			for(int i = 0; i < resTable.Count; i++)
			{
				Country countryData = SQLClient.getInstance().GetCountry(resTable[i]["ID"].ToString());

				if(countryData == null)
				{
					countryData = new Country();

					countryData.CountryId = resTable[i]["ID"] != null ? resTable[i]["ID"].ToString() : string.Empty;
					countryData.Name = resTable[i]["Name"] != null ? resTable[i]["Name"].ToString() : string.Empty;
					countryData.NameAr = resTable[i]["NameAr"] != null ? resTable[i]["NameAr"].ToString() : string.Empty;

					_sqlClient.SaveCountry(countryData);
				}
			}
		}
		/// <summary>
		/// Same insert-if-absent rule as InsertCountry, keyed on job ID. Existing rows keep their
		/// old names even if the server renamed them.
		/// </summary>
		public void InsertJobTitle(JArray resTable)
		{
			for (int i = 0; i < resTable.Count; i++)
			{
				JobTitle jobData = SQLClient.getInstance().GetJobProfile(resTable[i]["ID"].ToString());

				if (jobData == null)
				{
					jobData = new JobTitle();

					jobData.JobId = resTable[i]["ID"] != null ? resTable[i]["ID"].ToString() : string.Empty;
					jobData.Name = resTable[i]["Name"] != null ? resTable[i]["Name"].ToString() : string.Empty;
					jobData.NameAr = resTable[i]["NameAr"] != null ? resTable[i]["NameAr"].ToString() : string.Empty;

					_sqlClient.SaveJobTitle(jobData);
				}
			}
			}
		/// <summary>
		/// Insert-if-absent for titles keyed on ID, with name fields defaulting to empty strings.
		/// </summary>
		public void InsertTitle(JArray resTable)
		{
			for (int i = 0; i < resTable.Count; i++)
			{
				Title titleData = SQLClient.getInstance().GetTitle(resTable[i]["ID"].ToString());

				if (titleData == null)
				{
					titleData = new Title();

					titleData.Id = resTable[i]["ID"] != null ? resTable[i]["ID"].ToString() : string.Empty;
					titleData.Name = resTable[i]["Name"] != null ? resTable[i]["Name"].ToString() : string.Empty;
					titleData.NameAr = resTable[i]["NameAr"] != null ? resTable[i]["NameAr"].ToString() : string.Empty;

					_sqlClient.SaveTitle(titleData);
				}
			}
		}
		/// <summary>
		/// Insert-if-absent for departments keyed on ID.
		/// </summary>
		public void InsertDepartment(JArray resTable)
		{
			for (int i = 0; i < resTable.Count; i++)
			{
				Department departmentData = SQLClient.getInstance().GetDepartment(resTable[i]["ID"].ToString());

				if (departmentData == null)
				{
					departmentData = new Department();

					departmentData.DepartmentId = resTable[i]["ID"] != null ? resTable[i]["ID"].ToString() : string.Empty;
					departmentData.Name = resTable[i]["Name"] != null ? resTable[i]["Name"].ToString() : string.Empty;
					departmentData.NameAr = resTable[i]["NameAr"] != null ? resTable[i]["NameAr"].ToString() : string.Empty;

					_sqlClient.SaveDepartment(departmentData);
				}
			}
		}
		/// <summary>
		/// Insert-if-absent for enquiry types keyed on ID. The name keys here are InquiryName and
		/// InquiryNameAR rather than Name and NameAr.
		/// </summary>
		public void InsertInquiry(JArray resTable)
		{
			for (int i = 0; i < resTable.Count; i++)
			{
				Inquiry inquiryData = SQLClient.getInstance().GetInquiry(resTable[i]["ID"].ToString());

				if (inquiryData == null)
				{
					inquiryData = new Inquiry();

					inquiryData.InquiryId = resTable[i]["ID"] != null ? resTable[i]["ID"].ToString() : string.Empty;
					inquiryData.InquiryName = resTable[i]["InquiryName"] != null ? resTable[i]["InquiryName"].ToString() : string.Empty;
					inquiryData.InquiryNameAR = resTable[i]["InquiryNameAR"] != null ? resTable[i]["InquiryNameAR"].ToString() : string.Empty;

					_sqlClient.SaveInquiry(inquiryData);
				}
			}
		}

		/// <summary>
		/// Stores a splash screen's template id, path label and video asset. Each missing level
		/// falls back to an empty JObject, so an absent asset yields empty strings rather than an
		/// exception.
		/// </summary>
		public void InsertSplash(JToken resData,int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject Asset = resData["Assets"] != null ? JObject.Parse(resData["Assets"].ToString()) : new JObject();
			// Asset is narrowed from the Assets object to its Video child. Image assets on a
			// splash screen are therefore not read.
			Asset = Asset["Video"] != null ? JObject.Parse(Asset["Video"].ToString()) : new JObject();

			Splash splashData = new Splash();
			splashData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			splashData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			// The label must be an integer string when present; a non-numeric label throws
			// FormatException, which GetScreens rethrows.
			splashData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			// The same file name is stored twice, in FileName and AssetFileName.
			splashData.FileName = Asset["-FileName"] != null ? Asset["-FileName"].ToString() : string.Empty;
			splashData.AssetFileName = Asset["-FileName"] != null ? Asset["-FileName"].ToString() : string.Empty;
			splashData.AssetType = Asset["-FileType"] != null ? Asset["-FileType"].ToString() : string.Empty;
			splashData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			splashData.currentIndex = ind;
			SQLClient.getInstance().SaveSplash(splashData);
		}
		/// <summary>
		/// Stores a full-animation slide, taking its file name and type from data.media, with
		/// images preferred over video.
		/// </summary>
		public void InsertFullAnimation(JToken resData, int mainCount, int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			data = data["media"] != null ? JObject.Parse(data["media"].ToString()) : new JObject();
			// If media has Images, that object is used and any video is ignored. Only when Images
			// is absent is video read. If neither exists, the fields end up empty.
			if (data["Images"] != null)
			{
				data = data["Images"] != null ? JObject.Parse(data["Images"].ToString()) : new JObject();
			}
			else
			{
				data = data["video"] != null ? JObject.Parse(data["video"].ToString()) : new JObject();
			}
			

			FullAnimation fullAnimationData = new FullAnimation();
			fullAnimationData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			fullAnimationData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			fullAnimationData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			fullAnimationData.FileName = data["-FileName"] != null ? data["-FileName"].ToString() : string.Empty;
			fullAnimationData.AssetFileName = data["-FileName"] != null ? data["-FileName"].ToString() : string.Empty;
			fullAnimationData.AssetType = data["-FileType"] != null ? data["-FileType"].ToString() : string.Empty;
			fullAnimationData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			fullAnimationData.currentSlideNumber = mainCount;
			fullAnimationData.currentIndex = ind;
			SQLClient.getInstance().SaveFullAnimation(fullAnimationData);
		}
		/// <summary>
		/// Saves a conversation slide and then one person row per speaker. Title and the intro
		/// audio, image and paragraph paths are read without null checks, so the course data must
		/// contain them or the exception reaches GetScreens.
		/// </summary>
		public void InsertConversation(JToken resData, int mainCount, int ind)
		{
			Conversation conversationData = new Conversation();
			conversationData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			conversationData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			conversationData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			conversationData.currentSlideNumber = mainCount;
			conversationData.currentIndex = ind;

			string title = resData["data"]["conversation"]["title"].ToString();
			string intro_Audio = resData["data"]["conversation"]["intro"]["Audio"]["-FileName"].ToString();
			string intro_Image = resData["data"]["conversation"]["intro"]["Images"]["-FileName"].ToString();
			string intro_paragraph = resData["data"]["conversation"]["intro"]["paragraph"].ToString();
			// The summary block is optional; without it the summary fields are left unset on the
			// saved row.
			if (resData["data"]["conversation"]["summary"] != null)
			{
				string summary_Audio = resData["data"]["conversation"]["summary"]["Audio"]["-FileName"].ToString();
				string summary_Image = resData["data"]["conversation"]["summary"]["Images"]["-FileName"].ToString();
				string summary_paragraph = resData["data"]["conversation"]["summary"]["paragraph"].ToString();
				conversationData.summary_Audio = summary_Audio;
				conversationData.summary_paragraph = summary_paragraph;
				conversationData.summary_Image = summary_Image;
			}
			

			JToken coversationPerson = resData["data"]["conversation"]["persons"]["person"];
			
			conversationData.title = title;
			conversationData.intro_Audio = intro_Audio;
			conversationData.intro_paragraph = intro_paragraph;
			conversationData.intro_Image = intro_Image;
			// The conversation row is saved before the persons because each person is linked
			// through conversationData.ID. This relies on SaveConversation filling that ID on the
			// same object.
			SQLClient.getInstance().SaveConversation(conversationData);
			// "person" must be a JSON array. A single person given as an object makes JArray.Parse
			// throw, and that exception is not caught here.
			JArray converrsationPersonArray = coversationPerson != null?JArray.Parse(coversationPerson.ToString()):new JArray();
			if(converrsationPersonArray!=null && converrsationPersonArray.Count > 0)
			{
				foreach(JObject person in converrsationPersonArray)
				{
					ConversationPerson conversationPersonData = new ConversationPerson();
					conversationPersonData.ConversationID = conversationData.ID;
					// Errors are caught per person: one speaker missing Audio, Images, paragraph
					// or Name is skipped, and the others are still saved.
					try
					{
						string audio = person["Audio"]["-FileName"].ToString();
						string image = person["Images"]["-FileName"].ToString();
						string paragraph = person["paragraph"].ToString();
						string name = person["Name"].ToString();
						conversationPersonData.Audio = audio;
						conversationPersonData.paragraph = paragraph;
						conversationPersonData.Name = name;
						conversationPersonData.Image = image;
						SQLClient.getInstance().SaveConversationPerson(conversationPersonData);
					}
					catch (Exception)
					{
						continue;
					}
				}
			}
		}
		/// <summary>
		/// Saves a comparison slide and its bullet items. The header text, header audio, paragraph
		/// text and paragraph audio are read through fixed paths without null checks, so each must
		/// exist.
		/// </summary>
		public void InsertComparision(JToken resData, int mainCount, int ind)
		{
			

			Comparision comparisionData = new Comparision();
			comparisionData.HeaderText = resData["data"]["Headings"]["MainHeader"]["#cdata-section"].ToString();
			comparisionData.HeaderAudioFile = resData["data"]["Headings"]["MainHeader"]["Assets"]["Audio"]["-FileName"].ToString();
			comparisionData.ParagraphText = resData["data"]["Paragraphs"]["#cdata-section"].ToString();
			comparisionData.ParagraphAudioFile = resData["data"]["Paragraphs"]["Assets"]["Audio"]["-FileName"].ToString();
			comparisionData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			comparisionData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			comparisionData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			comparisionData.currentSlideNumber = mainCount;
			comparisionData.currentIndex = ind;

			

			
			// Saved before its items so that comparisionData.ID can link them. This relies on
			// SaveComparision setting the ID.
			SQLClient.getInstance().SaveComparision(comparisionData);
		
		
			
			string jsonStr = resData["data"]["bulletPoints"]["bulletPoint"].ToString();
			// Blank text gives an empty array, so no items are saved. A single bullet object
			// rather than an array makes JArray.Parse throw.
			JArray jsonArr = string.IsNullOrWhiteSpace(jsonStr) ? new JArray() : JArray.Parse(jsonStr);
			if(jsonArr!=null && jsonArr.Count>0)
			{
				foreach(JObject bullet in jsonArr)
				{
					// Bullets without a BulletType anywhere in their text are skipped entirely.
					if (bullet.ToString().Contains("BulletType"))
					{
						ComparisionItem compItem = new ComparisionItem();
						compItem.ComparisionID = comparisionData.ID;
						// Label, type and header are read from their #cdata-section child when
						// BulletType is wrapped that way, and read directly otherwise. The choice
						// is made once, from BulletType alone.
						if (bullet["BulletType"].ToString().Contains("#cdata-section"))
						{
							compItem.Lable = bullet["BulletLabel"] != null ? bullet["BulletLabel"]["#cdata-section"].ToString() : string.Empty;
							compItem.Type = bullet["BulletType"] != null ? bullet["BulletType"]["#cdata-section"].ToString() : string.Empty;
							compItem.Header = bullet["BulletHeader"] != null ? bullet["BulletHeader"]["#cdata-section"].ToString() : string.Empty;
						}
						else
						{
							compItem.Lable = bullet["BulletLabel"] != null ? bullet["BulletLabel"].ToString() : string.Empty;
							compItem.Type = bullet["BulletType"] != null ? bullet["BulletType"].ToString() : string.Empty;
							compItem.Header = bullet["BulletHeader"] != null ? bullet["BulletHeader"].ToString() : string.Empty;
						}
						// random color generation
						Random random = new Random();
						System.Drawing.KnownColor[] allColors = (System.Drawing.KnownColor[])(Enum.GetValues(typeof(
						System.Drawing.KnownColor)));
						System.Drawing.Color randomColor = System.Drawing.Color.FromKnownColor(allColors[random.Next(allColors.Length)]);
						compItem.Color = "#" + randomColor.R.ToString("X2") + randomColor.G.ToString("X2") + randomColor.B.ToString("X2"); 
						// Audio is taken only when the Audio text mentions FileName, so an empty
						// Audio node leaves the field unset.
						if (bullet["Assets"] != null && bullet["Assets"]["Audio"] != null && bullet["Assets"]["Audio"].ToString().Contains("FileName"))
						{
							compItem.Audio = bullet["Assets"]["Audio"]["-FileName"].ToString();
						}
						if (bullet["Assets"] != null && bullet["Assets"]["Images"] != null && bullet["Assets"]["Images"].ToString().Contains("FileName"))
						{
							// Builds a local image path from Util.imagePath, a slash, the file
							// name and a fixed ".jpg" suffix. Example: imagePath "/img" and file
							// "b1" give "/img/b1.jpg".
							compItem.ComparisionImage = Util.imagePath +"/"+ bullet["Assets"]["Images"]["-FileName"].ToString()+".jpg";
						}
						SQLClient.getInstance().SaveComparisionItem(compItem);
					}
				}
			}
			
		}
		/// <summary>
		/// Saves a table-of-contents slide with its colours, heading assets and navigation targets,
		/// then one ContentIndex row per bullet and one per sub-point linked to its parent bullet.
		/// </summary>
		public void InsertContentTable(JToken resData, int mainCount, int ind)
	{
			// Each nested object falls back to an empty JObject, so any missing level produces an
			// empty string or 0 further down instead of an exception. Only non-numeric index or
			// label values throw.
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject bulletPoints = data["bulletPoints"] != null ? JObject.Parse(data["bulletPoints"].ToString()) : new JObject();
			JObject headingText = data["headingText"] != null ? JObject.Parse(data["headingText"].ToString()) : new JObject();
			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();


			JObject Assets = headingText["Assets"] != null ? JObject.Parse(headingText["Assets"].ToString()) : new JObject();
			JObject Audio = Assets["Audio"] != null ? JObject.Parse(Assets["Audio"].ToString()) : new JObject();
			JObject Images = Assets["Images"] != null ? JObject.Parse(Assets["Images"].ToString()) : new JObject();

			JObject designData = resData["designData"] != null ? JObject.Parse(resData["designData"].ToString()) : new JObject();
			JObject template = designData["template"] != null ? JObject.Parse(designData["template"].ToString()) : new JObject();
			template = template["Background"] != null ? JObject.Parse(template["Background"].ToString()) : new JObject();
			JObject Points = designData["Points"] != null ? JObject.Parse(designData["Points"].ToString()) : new JObject();
			// point and points both start from designData.Points.points: one takes its "point"
			// child for PointColor, the other its "pointOver" child for PointOverColor.
			JObject point = Points["points"] != null ? JObject.Parse(Points["points"].ToString()) : new JObject();
			point = point["point"] != null ? JObject.Parse(point["point"].ToString()) : new JObject();

			JObject PointsHeader = Points["PointsHeader"] != null ? JObject.Parse(Points["PointsHeader"].ToString()) : new JObject();
			PointsHeader = PointsHeader["Background"] != null ? JObject.Parse(PointsHeader["Background"].ToString()) : new JObject();
			JObject points = Points["points"] != null ? JObject.Parse(Points["points"].ToString()) : new JObject();
			points = points["pointOver"] != null ? JObject.Parse(points["pointOver"].ToString()) : new JObject();
			

			TableOfContents tableOfContentsData = new TableOfContents();
			tableOfContentsData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			tableOfContentsData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			tableOfContentsData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			tableOfContentsData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;
			tableOfContentsData.BgColor = template["Color"] != null ? template["Color"].ToString() : string.Empty;
			// The raw JSON text of the bulletPoints node is stored as is, alongside the rows
			// created from it below.
			tableOfContentsData.BulletPointArr = data["bulletPoints"] != null ? data["bulletPoints"].ToString() : string.Empty;
			tableOfContentsData.PointColor = point["Color"] != null ? point["Color"].ToString() : string.Empty;
			tableOfContentsData.PointHeaderBgColor = PointsHeader["Color"] != null ? PointsHeader["Color"].ToString() : string.Empty;
			tableOfContentsData.PointOverColor = points["Color"] != null ? points["Color"].ToString() : string.Empty;
			tableOfContentsData.HeadingText = headingText["Heading"] != null ? headingText["Heading"].ToString() : string.Empty;
			tableOfContentsData.AudioFileName = Audio["-FileName"] != null ? Audio["-FileName"].ToString() : string.Empty;
			tableOfContentsData.ImageFileName = Images["-FileName"] != null ? Images["-FileName"].ToString() : string.Empty;
			tableOfContentsData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			tableOfContentsData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			tableOfContentsData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			// totalCount is set to 0 here; the import code does not change it afterwards.
			tableOfContentsData.totalCount = 0;
			tableOfContentsData.currentSlideNumber = mainCount;
			tableOfContentsData.currentIndex = ind;
			SQLClient.getInstance().SaveTableOfContents(tableOfContentsData);
			
			// bulletPoint must be an array. Unlike InsertLoList, there is no fallback for a single
			// bullet object, so that shape throws up to GetScreens.
			JArray bulletArr = bulletPoints["bulletPoint"]!=null?JArray.Parse(bulletPoints["bulletPoint"].ToString()):new JArray();
			if(bulletArr.Count > 0)
			{
				for(int i = 0; i < bulletArr.Count; i++)
				{
					JObject bullet = JObject.Parse(bulletArr[i].ToString());
					ContentIndex index = new ContentIndex();
					JObject bulletLable = bullet["BulletLabel"] != null ? JObject.Parse(bullet["BulletLabel"].ToString()) : new JObject();
					ParseTableOfContents(bulletLable, index);
					// The parent is saved before its sub-points because each sub-point stores
					// index.IndexId. This relies on SaveContentIndex filling IndexId.
					SQLClient.getInstance().SaveContentIndex(index);


					JArray subPointsArr = bullet["sub_point"] != null ? JArray.Parse(bullet["sub_point"].ToString()) : new JArray();
					if(subPointsArr!=null && subPointsArr.Count > 0)
					{
						foreach(JObject subPoints in subPointsArr)
						{
							ContentIndex subContentIndex = new ContentIndex();
							// Each element of the sub_point array is expected to hold its own
							// nested "sub_point" object with the label and target index. Without
							// it the row is saved with an empty label and number 0.
							JObject subBulletLable = subPoints["sub_point"] != null ? JObject.Parse(subPoints["sub_point"].ToString()) : new JObject();
							ParseTableOfContents(subBulletLable, subContentIndex);
							subContentIndex.ParentIndexId = index.IndexId;
							SQLClient.getInstance().SaveContentIndex(subContentIndex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills a ContentIndex from one bullet label: the text from #cdata-section, the target
		/// slide from nextTragetIndex.-screenIndex, and the current course. Type is left empty.
		/// Missing parts give "" or 0, while a non-numeric index throws.
		/// </summary>
		private void ParseTableOfContents(JObject bulletLabel, ContentIndex ci)
		{
			JObject nextTargetIndex = bulletLabel["nextTragetIndex"] != null ? JObject.Parse(bulletLabel["nextTragetIndex"].ToString()) : new JObject();
			ci.LabelName = bulletLabel["#cdata-section"] != null ? bulletLabel["#cdata-section"].ToString() : string.Empty; 
			ci.number = nextTargetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTargetIndex["-screenIndex"].ToString()) : 0; 
			ci.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			ci.Type = string.Empty;
		}
		/// <summary>
		/// Stores a pre-assessment header slide with its headings, sub-screen counts, intro audio,
		/// navigation names and four target screen indexes. The "traget" key spellings are as they
		/// appear in the course data.
		/// </summary>
		public void InsertPreAssessment(JToken resData, int mainCount, int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject subScreen = resData["subscreen"] != null ? JObject.Parse(resData["subscreen"].ToString()) : new JObject();
			JObject headings = data["Headings"] != null ? JObject.Parse(data["Headings"].ToString()) : new JObject();
			JObject text1 = data["Text1"] != null ? JObject.Parse(data["Text1"].ToString()) : new JObject();
			JObject assets = text1["Assets"] != null ? JObject.Parse(text1["Assets"].ToString()) : new JObject();
			JObject audio = assets["Audio"] != null ? JObject.Parse(assets["Audio"].ToString()) : new JObject();
			JObject navigation = data["Navigation"] != null ? JObject.Parse(data["Navigation"].ToString()) : new JObject();
			JObject nextTargetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTargeteIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();
			JObject target2Index = data["traget2Index"] != null ? JObject.Parse(data["traget2Index"].ToString()) : new JObject();
			JObject target1Index = data["traget1Index"] != null ? JObject.Parse(data["traget1Index"].ToString()) : new JObject();


			PreAssessment preAssessmentData = new PreAssessment();
			preAssessmentData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			preAssessmentData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			preAssessmentData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			preAssessmentData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;
			preAssessmentData.MainHeader = headings["MainHeader"] != null ? headings["MainHeader"].ToString() : string.Empty;
			preAssessmentData.SubScreenShowSlideNumber = subScreen["-showSlideNum"] != null ? Convert.ToInt32(subScreen["-showSlideNum"].ToString()) : 0;
			preAssessmentData.SubScreenTotalSubSlide = subScreen["-totalSubSlide"] != null ? Convert.ToInt32(subScreen["-totalSubSlide"].ToString()) : 0;
			preAssessmentData.SubTitle = text1["#cdata-section"] != null ? text1["#cdata-section"].ToString() : string.Empty;
			preAssessmentData.AudioFileName = audio["-FileName"] != null ? audio["-FileName"].ToString() : string.Empty;
			preAssessmentData.NavigationNextSlideName = navigation["NextSlide"] != null ? navigation["NextSlide"].ToString() : string.Empty;
			preAssessmentData.NavigationPrevSlideName = navigation["PrevSlide"] != null ? navigation["PrevSlide"].ToString() : string.Empty;
			preAssessmentData.NextTargetIndex = nextTargetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTargetIndex["-screenIndex"].ToString()) : 0;
			preAssessmentData.PrevTargetIndex = prevTargeteIndex["-screenIndex"] != null ? Convert.ToInt32(prevTargeteIndex["-screenIndex"].ToString()) : 0;
			preAssessmentData.Target1Screen = target1Index["-screenIndex"] != null ? Convert.ToInt32(target1Index["-screenIndex"].ToString()) : 0;
			preAssessmentData.Target2Screen = target2Index["-screenIndex"] != null ? Convert.ToInt32(target2Index["-screenIndex"].ToString()) : 0;
			preAssessmentData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			preAssessmentData.currentSlideNumber = mainCount;
			preAssessmentData.currentIndex = ind;
			SQLClient.getInstance().SavePreAssessment(preAssessmentData);
		}
		/// <summary>
		/// Does a case-insensitive substring search for Util.SelfEvaluationTemplateMode over the
		/// entire serialized screen. A match anywhere, in any key or text value, counts, not only
		/// in templateMode.
		/// </summary>
		public Boolean IsSelfEvaluation(JToken resData)
		{
			if(resData.ToString().ToLower().Contains(Util.SelfEvaluationTemplateMode.ToLower()))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Saves one true/false question, its parsed feedback rows and, inside an assessment span,
		/// a sub-content link. mainCount is left at 0 for sub-content questions.
		/// </summary>
		public void InsertTrueFalse(JToken resData, string assessmentType, int ind, int mainCount = 0)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject headings = data["Headings"] != null ? JObject.Parse(data["Headings"].ToString()) : new JObject();
			JObject questionText = data["questionText"] != null ? JObject.Parse(data["questionText"].ToString()) : new JObject();
			JObject Assets = questionText["Assets"] != null ? JObject.Parse(questionText["Assets"].ToString()) : new JObject();
			JObject Audio = Assets["Audio"] != null ? JObject.Parse(Assets["Audio"].ToString()) : new JObject();
			JObject timer = data["timer"] != null ? JObject.Parse(data["timer"].ToString()) : new JObject();
			JObject Feedbacks = data["Feedbacks"] != null ? JObject.Parse(data["Feedbacks"].ToString()) : new JObject();
			JObject OptionsName = data["OptionsName"] != null ? JObject.Parse(data["OptionsName"].ToString()) : new JObject();
			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();
			JObject subScreen = resData["subscreen"] != null ? JObject.Parse(resData["subscreen"].ToString()) : new JObject();

			TrueFalse trueFalseData = new TrueFalse();
			trueFalseData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			trueFalseData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			trueFalseData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			trueFalseData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;

			string mainHeader = string.Empty;
			// MainHeader may be plain text or an object wrapping #cdata-section. The else branch
			// reads it unconditionally, so the key must exist or a NullReferenceException ends the
			// import.
			if(headings["MainHeader"]!=null && headings["MainHeader"].ToString().Contains("#cdata-section"))
			{
				mainHeader = headings["MainHeader"]["#cdata-section"].ToString();
			}
			else
			{
				mainHeader = headings["MainHeader"].ToString();
			}
			trueFalseData.MainHeader = mainHeader;

			string paragraph = string.Empty;
			// TemplateParagraphs uses the same two-shape rule and must also be present.
			if(data["TemplateParagraphs"]!=null && data["TemplateParagraphs"].ToString().Contains("#cdata-section"))
			{
				paragraph = data["TemplateParagraphs"]["#cdata-section"].ToString();
			}
			else
			{
				paragraph = data["TemplateParagraphs"].ToString();
			}
			
			trueFalseData.TemplatePara = paragraph;
			trueFalseData.QuestionText = questionText["#cdata-section"] != null ? questionText["#cdata-section"].ToString() : string.Empty;
			trueFalseData.AudioFileName = Audio["-FileName"] != null ? Audio["-FileName"].ToString() : string.Empty;

			string tMode = string.Empty;
			// templateMode follows the same rule. This value is what IsSelfEvaluation effectively
			// looks for.
			if(data["templateMode"]!=null && data["templateMode"].ToString().Contains("#cdata-section"))
			{
				tMode = data["templateMode"]["#cdata-section"].ToString();
			}
			else
			{
				tMode = data["templateMode"].ToString();
			}
			trueFalseData.TemplateMode = tMode;
			trueFalseData.TimerValue = timer["-value"] != null ? Convert.ToInt32(timer["-value"].ToString()) : 0;
			trueFalseData.Feedback = Feedbacks["Feedback"] != null ? Feedbacks["Feedback"].ToString() : string.Empty;
			trueFalseData.Options = OptionsName["Option"] != null ? OptionsName["Option"].ToString() : string.Empty;
			// Option must be a JSON array with at least two entries. Option1 and Option2 take
			// elements 0 and 1, and a shorter array throws ArgumentOutOfRangeException.
			trueFalseData.Option1 = OptionsName["Option"] != null ? JArray.Parse(OptionsName["Option"].ToString()).ElementAt(0).ToString() : string.Empty;
			trueFalseData.Option2 = OptionsName["Option"] != null ? JArray.Parse(OptionsName["Option"].ToString()).ElementAt(1).ToString() : string.Empty;

			// The answer is stored as an integer, default 0 when absent. A non-numeric answer
			// throws FormatException.
			int questionAnswer = 0;
			if(data["QuestionAnswer"]!=null)
			{
				if(data["QuestionAnswer"].ToString().Contains("#cdata-section"))
				{
					questionAnswer = Convert.ToInt32(data["QuestionAnswer"]["#cdata-section"].ToString());
				}
				else
				{
					questionAnswer = Convert.ToInt32(data["QuestionAnswer"].ToString());
				}
			}
			trueFalseData.QuestionAnswer = questionAnswer;

			trueFalseData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			trueFalseData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			trueFalseData.ParentIndex = subScreen["-indexParent"] != null ? Convert.ToInt32(subScreen["-indexParent"].ToString()) : 0;
			trueFalseData.index = subScreen["-index"] != null ? Convert.ToInt32(subScreen["-index"].ToString()) : 0;
			trueFalseData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			trueFalseData.currentSlideNumber = mainCount;
			trueFalseData.currentIndex = ind;
			// The saved object returned by SaveTrueFalse supplies TrueFalseId, which both the
			// feedback rows and the sub-content link need.
			trueFalseData = SQLClient.getInstance().SaveTrueFalse(trueFalseData);
			if (!string.IsNullOrWhiteSpace(trueFalseData.Feedback))
			{
				// Feedback JSON text is split into rows tagged with the model's class name
				// ("TrueFalse"), its id and course. No rows are created when the text is blank.
				List<Feedback> feedbacks = ZALDEFEN.Models.Feedbacks.Parse(trueFalseData.Feedback, trueFalseData.GetType().Name, trueFalseData.TrueFalseId, trueFalseData.CourseId);
				foreach (Feedback f in feedbacks)
				{
					SQLClient.getInstance().SaveFeedback(f);
				}
			}
			// Only assessment questions get a SubContent row here. "Main" questions get their
			// main-content row from GetScreens instead.
			if (assessmentType == "Pre Assessment")
			{
                InsertSubContent(trueFalseData.TrueFalseId, "True-False", "Pre Assessment");
			}
			else if (assessmentType == "Post Assessment")
			{
				InsertSubContent(trueFalseData.TrueFalseId, "True-False", "Post Assessment");
			}
		}
		/// <summary>
		/// Saves a fill-in-the-blanks question with its drag items, option titles and numbers,
		/// answer and tries, plus feedback rows and a sub-content link when inside an assessment.
		/// </summary>
		public void InsertFillInBlanks(JToken resData, string assessmentType, int ind, int mainCount = 0)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject headings = data["Headings"] != null ? JObject.Parse(data["Headings"].ToString()) : new JObject();
			JObject questionText = data["questionText"] != null ? JObject.Parse(data["questionText"].ToString()) : new JObject();
			JObject Assets = questionText["Assets"] != null ? JObject.Parse(questionText["Assets"].ToString()) : new JObject();
			JObject Audio = Assets["Audio"] != null ? JObject.Parse(Assets["Audio"].ToString()) : new JObject();
			JObject MaxTries = data["MaxTries"] != null ? JObject.Parse(data["MaxTries"].ToString()) : new JObject();
			JObject timer = data["timer"] != null ? JObject.Parse(data["timer"].ToString()) : new JObject();
			JObject Feedbacks = data["Feedbacks"] != null ? JObject.Parse(data["Feedbacks"].ToString()) : new JObject();
			JObject OptionsName = data["OptionsName"] != null ? JObject.Parse(data["OptionsName"].ToString()) : new JObject();
			JObject drag = data["drag"] != null ? JObject.Parse(data["drag"].ToString()) : new JObject();
			// OptionsNumber is nested inside OptionsName, so without OptionsName it is empty and
			// the unconditional read of its Option below throws.
			JObject OptionsNumber = OptionsName["OptionsNumber"] != null ? JObject.Parse(OptionsName["OptionsNumber"].ToString()) : new JObject();
			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();
			JObject subScreen = resData["subscreen"] != null ? JObject.Parse(resData["subscreen"].ToString()) : new JObject();

			FillInBlanks fillInBlanksData = new FillInBlanks();
			fillInBlanksData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			fillInBlanksData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			fillInBlanksData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			fillInBlanksData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;
			fillInBlanksData.MainHeader = headings["MainHeader"] != null ? headings["MainHeader"].ToString() : string.Empty;
			fillInBlanksData.QuestionText = questionText["#cdata-section"] != null ? questionText["#cdata-section"].ToString() : string.Empty;
			fillInBlanksData.AudioFileName = Audio["-FileName"] != null ? Audio["-FileName"].ToString() : string.Empty;

			string tMode = string.Empty;
			if (data["templateMode"] != null && data["templateMode"].ToString().Contains("#cdata-section"))
			{
				tMode = data["templateMode"]["#cdata-section"].ToString();
			}
			else
			{
				tMode = data["templateMode"].ToString();
			}
			fillInBlanksData.TemplateMode = tMode;

			fillInBlanksData.TimerValue = timer["-value"] != null ? Convert.ToInt32(timer["-value"].ToString()) : 0;
			fillInBlanksData.Feedback = Feedbacks["Feedback"] != null ? Feedbacks["Feedback"].ToString() : string.Empty;
			fillInBlanksData.DragItem = drag["dragItem"] != null ? drag["dragItem"].ToString() : string.Empty;
			
			string oTitle = string.Empty;
			// Option and OptionsNumber.Option each accept plain text or a #cdata-section wrapper.
			// Both must be present, because the else branches read them without a null check.
			if(OptionsName["Option"]!=null && OptionsName["Option"].ToString().Contains("#cdata-section"))
			{
				 oTitle = OptionsName["Option"]["#cdata-section"].ToString();
			}
			else
			{
				oTitle = OptionsName["Option"].ToString();
			}		 
			
			fillInBlanksData.OptionsTitle = oTitle;

			string oNumber = string.Empty;
			if(OptionsNumber["Option"]!=null && OptionsNumber["Option"].ToString().Contains("#cdata-section"))
			{
				oNumber = OptionsNumber["Option"]["#cdata-section"].ToString();
			}
			else
			{
				oNumber = OptionsNumber["Option"].ToString();
			}			 
			fillInBlanksData.OptionsNumber = oNumber;

			string questionAnswer = string.Empty;
			// Unlike TrueFalse, the answer is kept as text, not converted to an integer. It is
			// required here because the else branch reads it directly.
			if(data["QuestionAnswer"]!=null && data["QuestionAnswer"].ToString().Contains("#cdata-section"))
			{
				questionAnswer = data["QuestionAnswer"]["#cdata-section"].ToString();
			}
			else
			{
				questionAnswer = data["QuestionAnswer"].ToString();
			}			 
			fillInBlanksData.QuestionAnswer = questionAnswer;
			fillInBlanksData.MaxTries = MaxTries["-value"] != null ? Convert.ToInt32(MaxTries["-value"].ToString()) : 0;
			fillInBlanksData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			fillInBlanksData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			fillInBlanksData.ParentIndex = subScreen["-indexParent"] != null ? Convert.ToInt32(subScreen["-indexParent"].ToString()) : 0;
			fillInBlanksData.index = subScreen["-index"] != null ? Convert.ToInt32(subScreen["-index"].ToString()) : 0;
			fillInBlanksData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			fillInBlanksData.currentSlideNumber = mainCount;
			fillInBlanksData.currentIndex = ind;
			fillInBlanksData = SQLClient.getInstance().SaveFillInBlanks(fillInBlanksData);

			if (!string.IsNullOrWhiteSpace(fillInBlanksData.Feedback))
			{
				List<Feedback> feedbacks = ZALDEFEN.Models.Feedbacks.Parse(fillInBlanksData.Feedback, fillInBlanksData.GetType().Name, fillInBlanksData.FillInBlanksId, fillInBlanksData.CourseId);
				foreach (Feedback f in feedbacks)
				{
					SQLClient.getInstance().SaveFeedback(f);
				}
			}
			if (assessmentType == "Pre Assessment")
			{
                InsertSubContent(fillInBlanksData.FillInBlanksId, "FillInTheBlanks", "Pre Assessment");
            }
			else if (assessmentType == "Post Assessment")
			{
				InsertSubContent(fillInBlanksData.FillInBlanksId, "FillInTheBlanks", "Post Assessment");
			}
		}

		/// <summary>
		/// Saves a learning-objective list slide, then one BulletPoint row per bullet and, where a
		/// bullet has an embedded video screen, a BulletPointVideo row.
		/// </summary>
		public void InsertLoList(JToken resData, int mainCount, int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject headingText = data["headingText"] != null ? JObject.Parse(data["headingText"].ToString()) : new JObject();
			JObject bulletPoints = data["bulletPoints"] != null ? JObject.Parse(data["bulletPoints"].ToString()) : new JObject();
			JObject Assets = headingText["Assets"] != null ? JObject.Parse(headingText["Assets"].ToString()) : new JObject();
			JObject Audio = Assets["Audio"] != null ? JObject.Parse(Assets["Audio"].ToString()) : new JObject();
			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();


			LOList loData = new LOList();
			loData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			loData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			loData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			loData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;

			string mainHeader = string.Empty;
			// The heading accepts a plain value or a #cdata-section wrapper. When Heading is
			// absent, MainHeader stays an empty string.
			if (headingText["Heading"] != null)
			{
				if (headingText["Heading"].ToString().Contains("#cdata-section"))
				{
					mainHeader = (headingText["Heading"] != null ? JObject.Parse(headingText["Heading"].ToString()) : new JObject())["#cdata-section"].ToString();
				}
				else if (headingText["Heading"] != null)
				{
					mainHeader = headingText["Heading"].ToString();
				}
				else
				{
					mainHeader = string.Empty;
				}
			}
			
			loData.MainHeader = mainHeader;
			loData.AudioFileName = Audio["-FileName"] != null ? Audio["-FileName"].ToString() : string.Empty;
			loData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			loData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			loData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			loData.currentSlideNumber = mainCount;
			loData.currentIndex = ind;
			// The returned row carries LOListId, which every bullet saved below is linked to.
			loData = SQLClient.getInstance().SaveLOList(loData);

            // The usual shape is an array of bullets. If bulletPoint is a single object,
            // JArray.Parse throws and the catch saves that one object as a bullet without a video.
            // An absent bulletPoint gives an empty array and saves nothing.
            try
            {
                JArray bulletArr = bulletPoints["bulletPoint"] != null ? JArray.Parse(bulletPoints["bulletPoint"].ToString()) : new JArray();
                if (bulletArr.Count > 0)
                {
                    for (int i = 0; i < bulletArr.Count; i++)
                    {
                        JObject bulletData = JObject.Parse(bulletArr[i].ToString());
                        Assets = bulletData["Assets"] != null ? JObject.Parse(bulletData["Assets"].ToString()) : new JObject();
                        Audio = Assets["Audio"] != null ? JObject.Parse(Assets["Audio"].ToString()) : new JObject();
                        BulletPoint bulletPointData = new BulletPoint();

                        string label = string.Empty;
                        if (bulletData["BulletLabel"] != null)
                        {
                            if (bulletData["BulletLabel"].ToString().Contains("#cdata-section"))
                            {
                                label = (bulletData["BulletLabel"] != null ? JObject.Parse(bulletData["BulletLabel"].ToString()) : new JObject())["#cdata-section"].ToString();
                            }
                            else if (bulletData["BulletLabel"] != null)
                            {
                                label = bulletData["BulletLabel"].ToString();
                            }
                            else
                            {
                                label = string.Empty;
                            }
                        }
                        bulletPointData.label = label;

                        bulletPointData.AudioFileName = Audio["-FileName"] != null ? Audio["-FileName"].ToString() : string.Empty;
                        bulletPointData.LOListId = loData.LOListId;
                        SQLClient.getInstance().SaveBulletPoint(bulletPointData);
                        // A video row is added only when the bullet's screen data has both a
                        // -vdoPath and a video -link.
                        if (bulletData["screen"] != null && bulletData["screen"]["data"] != null && bulletData["screen"]["data"]["-vdoPath"] != null)
                        {
                            string videoPath = bulletData["screen"]["data"]["-vdoPath"].ToString();
                            if (bulletData["screen"]["data"]["video"] != null && bulletData["screen"]["data"]["video"]["-link"] != null)
                            {
                                string videoSubPath = bulletData["screen"]["data"]["video"]["-link"].ToString();
                                // The path and link are joined without a separator. Example:
                                // "media/videos/" plus "intro.mp4" gives "media/videos/intro.mp4",
                                // so the path must already end with a slash. InsertLOExpert adds
                                // one itself.
                                string finalVideo = videoPath + videoSubPath;
                                BulletPointVideo bulletVideo = new BulletPointVideo();
                                bulletVideo.BulletPointId = bulletPointData.BulletPointId;
                                bulletVideo.VideoURL = finalVideo;
                                SQLClient.getInstance().SaveBulletPointVideo(bulletVideo);
                            }
                        }

                    }
                }
            }
            catch
            {
                JObject bulletData = JObject.Parse(bulletPoints["bulletPoint"].ToString());
                Assets = bulletData["Assets"] != null ? JObject.Parse(bulletData["Assets"].ToString()) : new JObject();
                Audio = Assets["Audio"] != null ? JObject.Parse(Assets["Audio"].ToString()) : new JObject();
                BulletPoint bulletPointData = new BulletPoint();

                string label = string.Empty;
                if (bulletData["BulletLabel"] != null)
                {
                    if (bulletData["BulletLabel"].ToString().Contains("#cdata-section"))
                    {
                        label = (bulletData["BulletLabel"] != null ? JObject.Parse(bulletData["BulletLabel"].ToString()) : new JObject())["#cdata-section"].ToString();
                    }
                    else if (bulletData["BulletLabel"] != null)
                    {
                        label = bulletData["BulletLabel"].ToString();
                    }
                    else
                    {
                        label = string.Empty;
                    }
                }
                bulletPointData.label = label;

                bulletPointData.AudioFileName = Audio["-FileName"] != null ? Audio["-FileName"].ToString() : string.Empty;
                bulletPointData.LOListId = loData.LOListId;
                SQLClient.getInstance().SaveBulletPoint(bulletPointData);
            }
           
		}

		/// <summary>
		/// Syncs the current user's training plan into program rows. Existing programs are updated,
		/// new ones added, and courses no longer in the plan deleted. Nothing happens when no user
		/// is stored or the plan request returns null.
		/// </summary>
		public async Task loadData()
		{
			UserInfo userInfo = SQLClient.getInstance().GetAllUserInfo();
			Console.WriteLine("userdata " + userInfo);
			if (userInfo != null)
			{
				// The continuation runs after GetTrainingPlan completes, and awaiting it keeps
				// callers such as Login waiting until the plan is stored. GetTrainingPlan returns
				// null on its own errors, which skips the sync.
				await GetTrainingPlan(userInfo.UserId.ToString()).ContinueWith(r =>
				{
					Console.WriteLine("response : " + r.Result);
					if (r.Result != null)
					{
						JArray jsonArray = JArray.Parse(r.Result);
						// An empty plan array changes nothing locally, so programs are not removed
						// when the server returns no courses.
						if (jsonArray.Count > 0)
						{
							bool isNewProgramAdd = false;
							SQLClient.getInstance().DeleteAllPrograms();
							// Starts with every stored course id. Each id matched by the plan is
							// removed from this list, and whatever remains after the loop is
							// deleted as no longer assigned.
							List<string> courseIds = SQLClient.getInstance().GetAllCoursesId();
							for (int i = 0; i < jsonArray.Count; i++)
							{
								// ProgramRef and courseid are read without null checks for the
								// lookup, so every plan entry must have them or the continuation
								// faults.
								Programms tagData = SQLClient.getInstance().CheckProgram(jsonArray[i]["ProgramRef"].ToString(), jsonArray[i]["courseid"].ToString());
								if (tagData == null)
								{
									tagData = new Programms();
									isNewProgramAdd = true;
								}
								else
								{
									courseIds.Remove(tagData.courseid);
								}
								tagData.ProgramRef = jsonArray[i]["ProgramRef"] != null ? jsonArray[i]["ProgramRef"].ToString() : string.Empty;
								tagData.ProgramName = jsonArray[i]["ProgramName"] != null ? jsonArray[i]["ProgramName"].ToString() : string.Empty;
								tagData.ProgramName_En = jsonArray[i]["ProgramName_En"] != null ? jsonArray[i]["ProgramName_En"].ToString() : string.Empty;
								tagData.ProgramLanguage = jsonArray[i]["ProgramLanguage"] != null ? jsonArray[i]["ProgramLanguage"].ToString() : string.Empty;
								tagData.courseid = jsonArray[i]["courseid"] != null ? jsonArray[i]["courseid"].ToString() : string.Empty;
								tagData.ValidFrom = jsonArray[i]["ValidFrom"] != null ? jsonArray[i]["ValidFrom"].ToString() : string.Empty;
								tagData.ValidTo = jsonArray[i]["ValidTo"] != null ? jsonArray[i]["ValidTo"].ToString() : string.Empty;
								tagData.UserId = jsonArray[i]["UserId"] != null ? jsonArray[i]["UserId"].ToString() : string.Empty;
								tagData.ParentCourseID = jsonArray[i]["ParentCourseID"] != null ? jsonArray[i]["ParentCourseID"].ToString() : string.Empty;
								tagData.Title = jsonArray[i]["Title"] != null ? jsonArray[i]["Title"].ToString() : string.Empty;
								tagData.Description = jsonArray[i]["Description"] != null ? jsonArray[i]["Description"].ToString() : string.Empty;
								tagData.Ar_Title = jsonArray[i]["Ar_Title"] != null ? jsonArray[i]["Ar_Title"].ToString() : string.Empty;
								tagData.Ar_Description = jsonArray[i]["Ar_Description"] != null ? jsonArray[i]["Ar_Description"].ToString() : string.Empty;
								tagData.Duration = jsonArray[i]["Duration"] != null ? jsonArray[i]["Duration"].ToString() : string.Empty;
								tagData.ThumbnailPath = jsonArray[i]["ThumbnailPath"] != null ? jsonArray[i]["ThumbnailPath"].ToString() : string.Empty;
								tagData.BrochuresPth = jsonArray[i]["BrochuresPth"] != null ? jsonArray[i]["BrochuresPth"].ToString() : string.Empty;
								tagData.JobaidsPath = jsonArray[i]["JobaidsPath"] != null ? jsonArray[i]["JobaidsPath"].ToString() : string.Empty;
								tagData.WorkbookPath = jsonArray[i]["WorkbookPath"] != null ? jsonArray[i]["WorkbookPath"].ToString() : string.Empty;
								tagData.CertificatePath = jsonArray[i]["CertificatePath"] != null ? jsonArray[i]["CertificatePath"].ToString() : string.Empty;
								tagData.CourseLang = jsonArray[i]["CourseLang"] != null ? jsonArray[i]["CourseLang"].ToString() : string.Empty;
								tagData.Price = jsonArray[i]["Price"] != null ? jsonArray[i]["Price"].ToString() : string.Empty;
								tagData.MaxScore = jsonArray[i]["MaxScore"] != null ? jsonArray[i]["MaxScore"].ToString() : string.Empty;
								tagData.MinScore = jsonArray[i]["MinScore"] != null ? jsonArray[i]["MinScore"].ToString() : string.Empty;
								tagData.Progress = jsonArray[i]["Progress"] != null ? jsonArray[i]["Progress"].ToString() : string.Empty;
								// Spaces in the path fields become %20 so the stored values can be
								// used directly in URLs. Example: "Course 1/data.json" becomes
								// "Course%201/data.json".
								tagData.JsonPath = jsonArray[i]["JsonPath"] != null ? jsonArray[i]["JsonPath"].ToString().Replace(" ", "%20") : string.Empty;
								tagData.AudiosPath = jsonArray[i]["AudiosPath"] != null ? jsonArray[i]["AudiosPath"].ToString().Replace(" ", "%20") : string.Empty;
								tagData.ImagesPath = jsonArray[i]["ImagesPath"] != null ? jsonArray[i]["ImagesPath"].ToString().Replace(" ", "%20") : string.Empty;
								tagData.VideoPath = jsonArray[i]["VideoPath"] != null ? jsonArray[i]["VideoPath"].ToString().Replace(" ", "%20") : string.Empty;
								tagData.Tag = jsonArray[i]["Tag"] != null ? jsonArray[i]["Tag"].ToString() : string.Empty;
								tagData.FlashCard = jsonArray[i]["FlashCard"] != null ? jsonArray[i]["FlashCard"].ToString() : string.Empty;
								tagData.Glossary = jsonArray[i]["Glossary"] != null ? jsonArray[i]["Glossary"].ToString() : string.Empty;
								tagData.Notes = string.Empty;
								if (isNewProgramAdd)
								{
									SQLClient.getInstance().SaveProgram(tagData);
								}
								else
								{
									SQLClient.getInstance().UpdateProgram(tagData);
								}

							}
							// Deletes programs for stored course ids that no plan entry matched.
							if (courseIds.Count > 0)
							{
								Console.WriteLine(" PROGRAMM " + courseIds.Count);
								foreach (string ci in courseIds)
								{
									SQLClient.getInstance().DeleteProgram(ci);
								}
							}
							Console.WriteLine("COUNT OF PLAN : " + jsonArray.Count);

						}
					}
				});
			}
			
		}

    /// <summary>
    /// Stores an audio-narrator slide: the subtitle as header, the narration file, navigation
    /// targets and sub-screen counts. Missing parts give empty strings or 0.
    /// </summary>
    public void InsertAudioNarrator(JToken resData, int mainCount, int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject Assets = data["Assets"] != null ? JObject.Parse(data["Assets"].ToString()) : new JObject();
			JObject Audio = Assets["Audio"] != null ? JObject.Parse(Assets["Audio"].ToString()) : new JObject();
			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();
			JObject subScreen = resData["subscreen"] != null ? JObject.Parse(resData["subscreen"].ToString()) : new JObject();

			AudioNarator audioNarratorData = new AudioNarator();
			audioNarratorData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			audioNarratorData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			audioNarratorData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			audioNarratorData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;
			
			string mainHeader = string.Empty;
			// The subtitle is plain text or wrapped in #cdata-section. When absent, the header
			// stays empty.
			if(data["subtitle"]!=null)
			{
				if(data["subtitle"].ToString().Contains("#cdata-section"))
				{
					mainHeader = (data["subtitle"] != null ? JObject.Parse(data["subtitle"].ToString()) : new JObject())["#cdata-section"].ToString();

				}
				else if(data["subtitle"]!=null)
				{
					mainHeader = data["subtitle"].ToString();
				}
				else
				{
					mainHeader = string.Empty;
				}
			}			
			audioNarratorData.MainHeader = mainHeader;
			audioNarratorData.AudioFileName = Audio["-FileName"] != null ? Audio["-FileName"].ToString() : string.Empty;
			audioNarratorData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			audioNarratorData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			audioNarratorData.SubScreenShowSlide = subScreen["-showSlideNum"] != null ? Convert.ToInt32(subScreen["-showSlideNum"].ToString()) : 0;
			audioNarratorData.SubScreenTotalSlide = subScreen["-totalSubSlide"] != null ? Convert.ToInt32(subScreen["-totalSubSlide"].ToString()) : 0;
			audioNarratorData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			audioNarratorData.currentSlideNumber = mainCount;
			audioNarratorData.currentIndex = ind;
			SQLClient.getInstance().SaveAudioNarator(audioNarratorData);
		}

		/// <summary>
		/// Stores a video slide: stream type, base path, subtitle path, link and subtitle file read
		/// from data and data.video, plus navigation targets. Missing values become empty strings.
		/// </summary>
		public void InsertVideo(JToken resData, int mainCount, int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject video = data["video"] != null ? JObject.Parse(data["video"].ToString()) : new JObject();
			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();

			Videos videoData = new Videos();
			videoData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			videoData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			videoData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			videoData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;
			videoData.StreamType = data["-streamType"] != null ? data["-streamType"].ToString() : string.Empty;
			videoData.VideoPath = data["-vdoPath"] != null ? data["-vdoPath"].ToString() : string.Empty;
			videoData.SubTitlePath = data["-subTitlePath"] != null ? data["-subTitlePath"].ToString() : string.Empty;
			videoData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			videoData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			videoData.Type = data["-type"] != null ? data["-type"].ToString() : string.Empty;
			videoData.VideoLink = video["-link"] != null ? video["-link"].ToString() : string.Empty;
			videoData.VideoSubTitleFile = video["-subTitleFile"] != null ? video["-subTitleFile"].ToString() : string.Empty;
			videoData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			videoData.currentSlideNumber = mainCount;
			videoData.currentIndex = ind;
			SQLClient.getInstance().SaveVideos(videoData);
		}
		
		/// <summary>
		/// Saves an experts-intro slide and one LOSlides row per expert in Chars.info, linked by
		/// ExpertsIntroId. The intro audio comes from data.Audio.
		/// </summary>
		public void InsertExpertIntro(JToken resData, int mainCount,int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();
			JObject Chars = data["Chars"] != null ? JObject.Parse(data["Chars"].ToString()) : new JObject();

			data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject Assets = data["Audio"] != null ? JObject.Parse(data["Audio"].ToString()) : new JObject();

			ExpertsIntro expertsIntroData = new ExpertsIntro();
			expertsIntroData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			expertsIntroData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			expertsIntroData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			expertsIntroData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;
			expertsIntroData.AudioFilePath = Assets["-FileName"] != null ? Assets["-FileName"].ToString() : string.Empty;
			expertsIntroData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			expertsIntroData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			expertsIntroData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			expertsIntroData.currentSlideNumber = mainCount;
			expertsIntroData.currentIndex = ind;
			// Saved first so that ExpertsIntroId is available for the slide rows below. This
			// relies on SaveExpertsIntro setting it on the same object.
			SQLClient.getInstance().SaveExpertsIntro(expertsIntroData);

            // info is normally an array of experts. A single expert object makes JArray.Parse
            // throw, and the catch saves that one object instead.
            try
            {
                JArray infoArr = Chars["info"] != null ? JArray.Parse(Chars["info"].ToString()) : new JArray();


                if (infoArr.Count > 0)
				{                    
                    for (int i = 0; i < infoArr.Count; i++)
					{
						JObject Images = infoArr[i]["Images"] != null ? JObject.Parse(infoArr[i]["Images"].ToString()) : new JObject();
						LOSlides slidesData = new LOSlides();
						slidesData.ImagePath = Images["-FileName"] != null ? Images["-FileName"].ToString() :string.Empty;
						slidesData.Title = infoArr[i]["title"] != null ? infoArr[i]["title"].ToString() : string.Empty;
						slidesData.Description = infoArr[i]["desc"] != null ? infoArr[i]["desc"].ToString() : string.Empty ;
						slidesData.ExpertsIntroId = expertsIntroData.ExpertsIntroId;
						SQLClient.getInstance().SaveLOSlides(slidesData);
					}
				}
			}
			catch
			{
				JObject infoObj = Chars["info"] != null ? JObject.Parse(Chars["info"].ToString()) : new JObject();
				JObject Images = infoObj["Images"] != null ? JObject.Parse(infoObj["Images"].ToString()) : new JObject();
				LOSlides slidesData = new LOSlides();
				slidesData.ImagePath = Images["-FileName"] != null ? Images["-FileName"].ToString() : string.Empty;
				slidesData.Title = infoObj["title"] != null ? infoObj["title"].ToString() : string.Empty;
				slidesData.Description = infoObj["desc"] != null ? infoObj["desc"].ToString() : string.Empty;
				slidesData.ExpertsIntroId = expertsIntroData.ExpertsIntroId;
				SQLClient.getInstance().SaveLOSlides(slidesData);
			}
		}
		/// <summary>
		/// Saves a learning-objective expert slide: colours from designData, intro text and media
		/// from Chars.info.points.intro, then each slide in points.contents and each content item
		/// within it, with video paths built from embedded screens.
		/// </summary>
		public void InsertLOExpert(JToken resData, int mainCount, int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject Chars = data["Chars"] != null ? JObject.Parse(data["Chars"].ToString()) : new JObject();
			// Chars is narrowed to the info object. The title, desc and points below are read from
			// there, so info must be a single object here, not an array.
			Chars = Chars["info"] != null ? JObject.Parse(Chars["info"].ToString()) : new JObject();
			JObject designData = resData["designData"] != null ? JObject.Parse(resData["designData"].ToString()) : new JObject();
			JObject template = designData["template"] != null ? JObject.Parse(designData["template"].ToString()) : new JObject();
			template = template["Background"] != null ? JObject.Parse(template["Background"].ToString()) : new JObject();
			JObject Intro = designData["Intro"] != null ? JObject.Parse(designData["Intro"].ToString()) : new JObject();
			JObject introHeader = Intro["introHeader"] != null ? JObject.Parse(Intro["introHeader"].ToString()) : new JObject();
			introHeader = introHeader["Background"] != null ? JObject.Parse(introHeader["Background"].ToString()) : new JObject();
			JObject paragraph = Intro["paragraph"] != null ? JObject.Parse(Intro["paragraph"].ToString()) : new JObject();
			JObject Background = paragraph["Background"] != null ? JObject.Parse(paragraph["Background"].ToString()) : new JObject();
			JObject Text = paragraph["Text"] != null ? JObject.Parse(paragraph["Text"].ToString()) : new JObject();

			JObject points = Chars["points"] != null ? JObject.Parse(Chars["points"].ToString()) : new JObject();
			JObject intro = points["intro"] != null ? JObject.Parse(points["intro"].ToString()) : new JObject();
			JObject contents = points["contents"] != null ? JObject.Parse(points["contents"].ToString()) : new JObject();
			JArray slidesArr = new JArray();
			// slides may be an array or one object. The catch wraps a single object in a
			// one-element array so the loop below treats both shapes alike.
			if (contents["slides"] != null)
			{
				try
				{
					slidesArr = JArray.Parse(contents["slides"].ToString());
				}
				catch
				{
					JObject slidesObj = JObject.Parse(contents["slides"].ToString());
					slidesArr.Add(slidesObj);
				}
			}
			JObject Audio = intro["Audio"] != null ? JObject.Parse(intro["Audio"].ToString()) : new JObject();
			JObject Images = intro["Images"] != null ? JObject.Parse(intro["Images"].ToString()) : new JObject();


			LOExpert loData = new LOExpert();
			loData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			loData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			loData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			loData.SectionName = path["#text"] != null ? path["#text"].ToString() : string.Empty;
			loData.BgColor = template["Color"] != null ? template["Color"].ToString() : string.Empty;
			loData.IntroHeaderBgColor = introHeader["Color"] != null ? introHeader["Color"].ToString() : string.Empty;
			// introSkip and visible must be "True" or "False" text when present; other text makes
			// Convert.ToBoolean throw.
			loData.IntroSkip = Intro["introSkip"] != null ? Convert.ToBoolean(Intro["introSkip"].ToString()) : false;
			loData.ParaBGColor = Background["Color"] != null ? Background["Color"].ToString() : string.Empty;
			loData.ParaTextColor = Text["Color"] != null ? Text["Color"].ToString() : string.Empty;
			loData.ParaVisisble = paragraph["visible"] != null ? Convert.ToBoolean(paragraph["visible"].ToString()) : false;
			loData.InfoTitle = Chars["title"] != null ? Chars["title"].ToString() : string.Empty;
			loData.InfoDescription = Chars["desc"] != null ? Chars["desc"].ToString() : string.Empty;
			loData.Global = data["global"] != null ? data["global"].ToString() : string.Empty;
			loData.PointsIntroTitle = intro["title"] != null ? intro["title"].ToString() : string.Empty;
			loData.PointsIntroDesc = intro["desc"] != null ? intro["desc"].ToString() : string.Empty;
			// transcript is indexed without a check, so intro must contain it or a
			// NullReferenceException ends the import. Only the inner "t" is optional.
			loData.PointsIntroTranscript = intro["transcript"]["t"] != null ? intro["transcript"]["t"].ToString() : string.Empty;
			loData.PointsIntroAudioPath = Audio["-FileName"] != null ? Audio["-FileName"].ToString() : string.Empty;
			loData.PointsIntroImagePath = Images["-FileName"] != null ? Images["-FileName"].ToString() : string.Empty;
			loData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			loData.currentSlideNumber = mainCount;
			loData.currentIndex = ind;
			// The returned row supplies LOExpertsId for linking slides.
			loData = SQLClient.getInstance().SaveLOExpert(loData);
			for (int i = 0; i < slidesArr.Count; i++)
			{
				JObject slide = slidesArr[i] != null ? JObject.Parse(slidesArr[i].ToString()) : new JObject();
				JArray contentArr = new JArray();
				if (slide["content"] != null)
				{
					// content, like slides, may be an array or one object, and a single object is
					// wrapped into the array.
					try
					{
						contentArr = JArray.Parse(slide["content"].ToString());
					}
					catch(Exception)
					{
						contentArr.Add(JObject.Parse(slide["content"].ToString()));
					}
				}
				JObject thumbnail = slide["thumb"] != null ? JObject.Parse(slide["thumb"].ToString()) : new JObject();
				Slides slideData = new Slides();
				slideData.Header = slide["heading"] != null ? slide["heading"].ToString() : string.Empty;
				// Spaces in thumbnail file names become %20, matching the URL-safe form used for
				// program paths.
				slideData.ThumbnailPath = thumbnail["-FileName"] != null ? thumbnail["-FileName"].ToString().Replace(" ","%20") : string.Empty;
				slideData.ShowAlphabatical = slide["showAlphabatical"] != null ? Convert.ToBoolean(slide["showAlphabatical"].ToString()) : false;
				slideData.LOExpertId = loData.LOExpertsId;
				slideData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
				SQLClient.getInstance().SaveSlides(slideData);
				// Re-reads the slide just saved by expert id and loop position i to obtain its
				// SlidesId. This relies on GetSlides(id, i) returning the i-th slide saved for
				// that expert.
				slideData = SQLClient.getInstance().GetSlides(slideData.LOExpertId, i);
				if(contentArr.Count > 0)
				{
					for(int j = 0; j < contentArr.Count; j++)
					{
						JObject contentItem = contentArr[j] != null ? JObject.Parse(contentArr[j].ToString()) : new JObject();
						JObject thumb = contentItem["thumb"] != null ? JObject.Parse(contentItem["thumb"].ToString()) : new JObject();
						JObject Audioj = contentItem["Audio"] != null ? JObject.Parse(contentItem["Audio"].ToString()) : new JObject();
						JObject vdoj = contentItem["vdo"] != null ? JObject.Parse(contentItem["vdo"].ToString()) : new JObject();
						Contents cont = new Contents();
						if (vdoj["screen"] != null)
						{
							JObject screen = vdoj["screen"] != null ? JObject.Parse(vdoj["screen"].ToString()) : new JObject();
							JObject data1 = screen["data"] != null ? JObject.Parse(screen["data"].ToString()) : new JObject();
							JObject video = data1["video"] != null ? JObject.Parse(data1["video"].ToString()) : new JObject();
							string path1 = data1["-vdoPath"] != null ? data1["-vdoPath"].ToString() : string.Empty;
							// Joins the video path and link with a slash. Example: "videos" and
							// "intro.mp4" give "videos/intro.mp4"; a missing link gives "videos/".
							path1 = path1 + "/" + (video["-link"] != null ? video["-link"].ToString() : string.Empty);
							cont.VideoFileName = path1;
						}
						cont.Title = contentItem["t"] != null ? contentItem["t"].ToString() : string.Empty;
						cont.Description = contentItem["desc"] != null ? contentItem["desc"].ToString() : string.Empty;
						cont.ThumbnailPath = thumb["-FileName"] != null ? thumb["-FileName"].ToString().Replace(" ","%20") : string.Empty;
						cont.AudioFileName = Audioj["-FileName"] != null ? Audioj["-FileName"].ToString() : string.Empty;
						cont.SlidesId = slideData.SlidesId;
						cont.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
						SQLClient.getInstance().SaveContents(cont);
					}
				}
				
			}
			
		}
		/// <summary>
		/// Stores a post-assessment header slide. Unlike InsertPreAssessment, SectionName comes
		/// from Text1's #cdata-section rather than the path, and SubScreenTotalSubSlide is kept as
		/// text.
		/// </summary>
		public void InsertPostAssessment(JToken resData, int mainCount, int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject subScreen = resData["subscreen"] != null ? JObject.Parse(resData["subscreen"].ToString()) : new JObject();
			JObject headings = data["Headings"] != null ? JObject.Parse(data["Headings"].ToString()) : new JObject();
			JObject text1 = data["Text1"] != null ? JObject.Parse(data["Text1"].ToString()) : new JObject();
			JObject assets = text1["Assets"] != null ? JObject.Parse(text1["Assets"].ToString()) : new JObject();
			JObject audio = assets["Audio"] != null ? JObject.Parse(assets["Audio"].ToString()) : new JObject();
			JObject navigation = data["Navigation"] != null ? JObject.Parse(data["Navigation"].ToString()) : new JObject();
			JObject nextTargetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTargeteIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();
			JObject target2Index = data["traget2Index"] != null ? JObject.Parse(data["traget2Index"].ToString()) : new JObject();
			JObject target1Index = data["traget1Index"] != null ? JObject.Parse(data["traget1Index"].ToString()) : new JObject();


			PostAssessment postAssessmentData = new PostAssessment();
			postAssessmentData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			postAssessmentData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			postAssessmentData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			postAssessmentData.SectionName = text1["#cdata-section"] != null ? text1["#cdata-section"].ToString() : string.Empty;
			string mainHeader = string.Empty;
			// MainHeader accepts plain text or a #cdata-section wrapper, and it is required
			// because the else branch reads it directly.
			if(headings["MainHeader"]!=null && headings["MainHeader"].ToString().Contains("#cdata-section"))
			{
				mainHeader = headings["MainHeader"]["#cdata-section"].ToString();
			}
			else
			{
				mainHeader = headings["MainHeader"].ToString();
			}			
			postAssessmentData.MainHeader = mainHeader;
			postAssessmentData.SubScreenShowSlideNumber = subScreen["-showSlideNum"] != null ? Convert.ToInt32(subScreen["-showSlideNum"].ToString()) : 0;
			postAssessmentData.SubScreenTotalSubSlide = subScreen["-totalSubSlide"] != null ? subScreen["-totalSubSlide"].ToString() : string.Empty;
			postAssessmentData.SubTitle = text1["#cdata-section"] != null ? text1["#cdata-section"].ToString() : string.Empty;
			postAssessmentData.AudioFileName = audio["-FileName"] != null ? audio["-FileName"].ToString() : string.Empty;
			postAssessmentData.NavigationNextSlideName = navigation["NextSlide"] != null ? navigation["NextSlide"].ToString() : string.Empty;
			postAssessmentData.NavigationPrevSlideName = navigation["PrevSlide"] != null ? navigation["PrevSlide"].ToString() : string.Empty;
			postAssessmentData.NextTargetIndex = nextTargetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTargetIndex["-screenIndex"].ToString()) : 0;
			postAssessmentData.PrevTargetIndex = prevTargeteIndex["-screenIndex"] != null ? Convert.ToInt32(prevTargeteIndex["-screenIndex"].ToString()) : 0;
			postAssessmentData.Target1Screen = target1Index["-screenIndex"] != null ? Convert.ToInt32(target1Index["-screenIndex"].ToString()) : 0;
			postAssessmentData.Target2Screen = target2Index["-screenIndex"] != null ? Convert.ToInt32(target2Index["-screenIndex"].ToString()) : 0;
			postAssessmentData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			postAssessmentData.currentSlideNumber = mainCount;
			postAssessmentData.currentIndex = ind;
			SQLClient.getInstance().SavePostAssessment(postAssessmentData);
		}

		/// <summary>
		/// Saves a multiple-answer question with its options, answer text, tries and timer, then
		/// its feedback rows and, inside an assessment span, a sub-content link typed
		/// "MMCQ-Scenario".
		/// </summary>
		public void InsertMMCQ(JToken resData, string assessmentType, int ind, int mainCount = 0)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject headings = data["Headings"] != null ? JObject.Parse(data["Headings"].ToString()) : new JObject();
			JObject questionText = data["questionText"] != null ? JObject.Parse(data["questionText"].ToString()) : new JObject();
			JObject Assets = questionText["Assets"] != null ? JObject.Parse(questionText["Assets"].ToString()) : new JObject();
			JObject Audio = Assets["Audio"] != null ? JObject.Parse(Assets["Audio"].ToString()) : new JObject();
			JObject MaxTries = data["MaxTries"] != null ? JObject.Parse(data["MaxTries"].ToString()) : new JObject();
			JObject timer = data["timer"] != null ? JObject.Parse(data["timer"].ToString()) : new JObject();
			JObject Feedbacks = data["Feedbacks"] != null ? JObject.Parse(data["Feedbacks"].ToString()) : new JObject();
			JObject OptionsName = data["OptionsName"] != null ? JObject.Parse(data["OptionsName"].ToString()) : new JObject();
			JObject OptionsNumber = OptionsName["OptionsNumber"] != null ? JObject.Parse(OptionsName["OptionsNumber"].ToString()) : new JObject();
			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();
			JObject subScreen = resData["subscreen"] != null ? JObject.Parse(resData["subscreen"].ToString()) : new JObject();

			MMCQ mmcqData = new MMCQ();
			mmcqData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			mmcqData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			mmcqData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			mmcqData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;
			mmcqData.MainHeader = headings["MainHeader"] != null ? headings["MainHeader"].ToString() : string.Empty;

			string question = questionText["#cdata-section"] != null ? questionText["#cdata-section"].ToString() : string.Empty;
			// Splits the question at the last "<br/>": text before it becomes TemplatePara and
			// text after it QuestionText, with 5 being the length of "<br/>". Example: "Read
			// this.<br/>Pick two." finds index 10, giving "Read this." and "Pick two.". If the
			// marker is absent or at position 0, both fields get the whole text.
			int index = question.LastIndexOf("<br/>");
			if (index > 0)
			{
				mmcqData.TemplatePara = question.Substring(0, index);
				mmcqData.QuestionText = question.Substring(index + 5);
			}
			else
			{
				mmcqData.TemplatePara = question;
				mmcqData.QuestionText = question;
			}

			mmcqData.AudioFileName = Audio["-FileName"] != null ? Audio["-FileName"].ToString() : string.Empty;

			string TemplateMode = string.Empty;
			if (data["templateMode"] != null && data["templateMode"].ToString().Contains("#cdata-section"))
			{
				TemplateMode = data["templateMode"]["#cdata-section"].ToString();
			}
			else
			{
				// templateMode is required: the else branch reads it without a null check.
				TemplateMode = data["templateMode"].ToString();
			}
			mmcqData.TemplateMode = TemplateMode;

			mmcqData.TimerValue = timer["-value"] != null ? Convert.ToInt32(timer["-value"].ToString()) : 0;
			mmcqData.Feedback = Feedbacks["Feedback"] != null ? Feedbacks["Feedback"].ToString() : string.Empty;
			mmcqData.OptionsTitle = OptionsName["Option"] != null ? OptionsName["Option"].ToString() : string.Empty;
			mmcqData.OptionsNumber = OptionsNumber["Option"] != null ? OptionsNumber["Option"].ToString() : string.Empty;

			string QuestionAnswer = string.Empty;
			if (data["QuestionAnswer"] != null && data["QuestionAnswer"].ToString().Contains("#cdata-section"))
			{
				QuestionAnswer = data["QuestionAnswer"]["#cdata-section"].ToString();
			}
			else
			{
				// The answer is kept as text and must be present.
				QuestionAnswer = data["QuestionAnswer"].ToString();
			}
			mmcqData.QuestionAnswer = QuestionAnswer;
			mmcqData.MaxTries = MaxTries["-value"] != null ? Convert.ToInt32(MaxTries["-value"].ToString()) : 0;
			mmcqData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			mmcqData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			mmcqData.ParentIndex = subScreen["-indexParent"] != null ? Convert.ToInt32(subScreen["-indexParent"].ToString()) : 0;
			mmcqData.index = subScreen["-index"] != null ? Convert.ToInt32(subScreen["-index"].ToString()) : 0;
			mmcqData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			mmcqData.currentSlideNumber = mainCount;
			mmcqData.currentIndex = ind;
			mmcqData = SQLClient.getInstance().SaveMMCQ(mmcqData);

			if (!string.IsNullOrWhiteSpace(mmcqData.Feedback))
			{
				List<Feedback> feedbacks = ZALDEFEN.Models.Feedbacks.Parse(mmcqData.Feedback, mmcqData.GetType().Name, mmcqData.MMCQId, mmcqData.CourseId);
				foreach (Feedback f in feedbacks)
				{
					SQLClient.getInstance().SaveFeedback(f);
				}
			}
			if (assessmentType == "Pre Assessment")
			{
				InsertSubContent(mmcqData.MMCQId, "MMCQ-Scenario", "Pre Assessment");
                }
            else if (assessmentType == "Post Assessment")
			{
				InsertSubContent(mmcqData.MMCQId, "MMCQ-Scenario", "Post Assessment");
            }
		}
		/// <summary>
		/// Saves a single-answer question. It follows InsertMMCQ, but MaxTries is optional, a
		/// picture file name is taken from the MainHeader assets, and sub-content is typed
		/// "MCQ-Scenario".
		/// </summary>
		public void InsertMCQ(JToken resData, string assessmentType, int ind, int mainCount = 0)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject headings = data["Headings"] != null ? JObject.Parse(data["Headings"].ToString()) : new JObject();
			JObject questionText = data["questionText"] != null ? JObject.Parse(data["questionText"].ToString()) : new JObject();
			JObject Assets = questionText["Assets"] != null ? JObject.Parse(questionText["Assets"].ToString()) : new JObject();
			JObject Audio = Assets["Audio"] != null ? JObject.Parse(Assets["Audio"].ToString()) : new JObject();
			JObject MaxTries = new JObject();
			if (data["MaxTries"] != null)
			{
				MaxTries = data["MaxTries"] != null ? JObject.Parse(data["MaxTries"].ToString()) : new JObject();
			}
			JObject timer = data["timer"] != null ? JObject.Parse(data["timer"].ToString()) : new JObject();
			JObject Feedbacks = data["Feedbacks"] != null ? JObject.Parse(data["Feedbacks"].ToString()) : new JObject();
			JObject OptionsName = data["OptionsName"] != null ? JObject.Parse(data["OptionsName"].ToString()) : new JObject();
			JObject OptionsNumber = OptionsName["OptionsNumber"] != null ? JObject.Parse(OptionsName["OptionsNumber"].ToString()) : new JObject();
			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();
			JObject subScreen = resData["subscreen"] != null ? JObject.Parse(resData["subscreen"].ToString()) : new JObject();

			MCQ mcqData = new MCQ();
			mcqData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			mcqData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			mcqData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			mcqData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;
			mcqData.MainHeader = headings["MainHeader"] != null ? headings["MainHeader"].ToString() : string.Empty;

			// The picture comes from MainHeader.Assets.Images. A plain-text MainHeader has no
			// Assets, so the picture name is empty.
			JObject headerAssets = headings["MainHeader"] != null && headings["MainHeader"]["Assets"]!=null? JObject.Parse(headings["MainHeader"]["Assets"].ToString()):new JObject();
			JObject img = headerAssets["Images"] != null ? JObject.Parse(headerAssets["Images"].ToString()) : new JObject();

			mcqData.PictureFileName = img["-FileName"] != null ? img["-FileName"].ToString() : string.Empty;

			string question = questionText["#cdata-section"] != null ? questionText["#cdata-section"].ToString() : string.Empty;
			// Same last-"<br/>" split as InsertMMCQ. Example: "Intro<br/>Question?" gives
			// TemplatePara "Intro" and QuestionText "Question?".
			int index = question.LastIndexOf("<br/>");
			if (index > 0)
			{
				mcqData.TemplatePara = question.Substring(0, index);
				mcqData.QuestionText = question.Substring(index + 5);

			}
			else
			{
				mcqData.TemplatePara = question;
				mcqData.QuestionText = question;
			}
			mcqData.AudioFileName = Audio["-FileName"] != null ? Audio["-FileName"].ToString() : string.Empty;

			string TemplateMode = string.Empty;
			if (data["templateMode"] != null && data["templateMode"].ToString().Contains("#cdata-section"))
			{
				TemplateMode = data["templateMode"]["#cdata-section"].ToString();
			}
			else
			{
				TemplateMode = data["templateMode"].ToString();
			}
			mcqData.TemplateMode = TemplateMode;

			mcqData.TimerValue = timer["-value"] != null ? Convert.ToInt32(timer["-value"].ToString()) : 0;
			mcqData.Feedback = Feedbacks["Feedback"] != null ? Feedbacks["Feedback"].ToString() : string.Empty;
			mcqData.OptionsTitle = OptionsName["Option"] != null ? OptionsName["Option"].ToString() : string.Empty;

			mcqData.OptionsNumber = OptionsNumber["Option"] != null ? OptionsNumber["Option"].ToString() : string.Empty;

			string QuestionAnswer = string.Empty;
			if (data["QuestionAnswer"] != null && data["QuestionAnswer"].ToString().Contains("#cdata-section"))
			{
				QuestionAnswer = data["QuestionAnswer"]["#cdata-section"].ToString();
			}
			else
			{
				QuestionAnswer = data["QuestionAnswer"].ToString();
			}
			mcqData.QuestionAnswer = QuestionAnswer;
			mcqData.MaxTries = MaxTries["-value"] != null ? Convert.ToInt32(MaxTries["-value"].ToString()) : 0;
			mcqData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			mcqData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			mcqData.ParentIndex = subScreen["-indexParent"] != null ? Convert.ToInt32(subScreen["-indexParent"].ToString()) : 0;
			mcqData.index = subScreen["-index"] != null ? Convert.ToInt32(subScreen["-index"].ToString()) : 0;
			mcqData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			mcqData.currentSlideNumber = mainCount;
			mcqData.currentIndex = ind;
			mcqData = SQLClient.getInstance().SaveMCQ(mcqData);

			if (!string.IsNullOrWhiteSpace(mcqData.Feedback))
			{
				List<Feedback> feedbacks = ZALDEFEN.Models.Feedbacks.Parse(mcqData.Feedback, mcqData.GetType().Name, mcqData.MCQId, mcqData.CourseId);
				foreach (Feedback f in feedbacks)
				{
					SQLClient.getInstance().SaveFeedback(f);
				}
			}
			if (assessmentType == "Pre Assessment")
			{
				InsertSubContent(mcqData.MCQId, "MCQ-Scenario", "Pre Assessment");
            }
            else if (assessmentType == "Post Assessment")
			{
				InsertSubContent(mcqData.MCQId, "MCQ-Scenario", "Post Assessment");
            }
		}

		/// <summary>
		/// Saves a flash-card slide and one FlashCardContent row per card, each with front and back
		/// text and images.
		/// </summary>
		public void InsertFlashCards(JToken resData, int mainCount, int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();
			JObject nextTargetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			// data is narrowed to its cards child after the navigation targets are read, so
			// selectedCard, delayPosition and content all come from cards.
			data = data["cards"] != null ? JObject.Parse(data["cards"].ToString()) : new JObject();
			JObject selectedCard = data["selectedCard"] != null ? JObject.Parse(data["selectedCard"].ToString()) : new JObject();
			JObject delayPosition = data["delayPosition"] != null ? JObject.Parse(data["delayPosition"].ToString()) : new JObject();
			// content must be an array of cards; a single card object makes JArray.Parse throw.
			JArray content = data["content"] != null ? JArray.Parse(data["content"].ToString()) : new JArray();


			FlashCard flashcardData = new FlashCard();
			flashcardData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			flashcardData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			flashcardData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			flashcardData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;
			flashcardData.SelectedCard = selectedCard["-index"] != null ? Convert.ToInt32(selectedCard["-index"].ToString()) : 0;
			flashcardData.DelayPosition = delayPosition["-time"] != null ? Convert.ToInt32(delayPosition["-time"].ToString()) : 0;



			flashcardData.NextTargetIndex = nextTargetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTargetIndex["-screenIndex"].ToString()) : 0;
			flashcardData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			flashcardData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			flashcardData.currentSlideNumber = mainCount;
			flashcardData.currentIndex = ind;
			SQLClient.getInstance().SaveFlashCard(flashcardData);
			// Re-reads the card set by course and slide number to obtain FlashCardId. This assumes
			// mainCount is unique per course, which GetScreens' counter provides.
			flashcardData = SQLClient.getInstance().GetFlashCardDetail(Convert.ToInt32(Util.selectedCourseID), mainCount);
			for (int i = 0; i < content.Count; i++)
			{
				JObject cont = content[i] != null ? JObject.Parse(content[i].ToString()) : new JObject();
				JObject front = cont["front"] != null ? JObject.Parse(cont["front"].ToString()) : new JObject();
				JObject Images = front["Images"] != null ? JObject.Parse(front["Images"].ToString()) : new JObject();

				JObject back = cont["back"] != null ? JObject.Parse(cont["back"].ToString()) : new JObject();
				JObject Backimages = back["Images"] != null ? JObject.Parse(back["Images"].ToString()) : new JObject();

				FlashCardContent flashContent = new FlashCardContent();
				flashContent.FrontText = front["#cdata-section"] != null ? front["#cdata-section"].ToString() : string.Empty;
				flashContent.FrontImagePath = Images["-FileName"] != null ? Images["-FileName"].ToString() : string.Empty;
				flashContent.BackText = back["#cdata-section"] != null ? back["#cdata-section"].ToString() : string.Empty;
				flashContent.BackImage = Backimages["-FileName"] != null ? Backimages["-FileName"].ToString() : string.Empty;
				flashContent.FlashCardId = flashcardData.FlashCardId;
				SQLClient.getInstance().SaveFlashCardContent(flashContent);
			}
		}

		/// <summary>
		/// Saves one glossary letter group (the "char" value) for the current course and then its
		/// entries. The item node may be an array of entries or a single entry.
		/// </summary>
		public void InsertGlossary(JObject resData)
		{
			Glossary glossaryData = new Glossary();
			string char1 = string.Empty;
			if (resData["char"] != null)
			{
				if (resData["char"].ToString().Contains("#cdata-section"))
				{
					char1 = (resData["char"] != null ? JObject.Parse(resData["char"].ToString()) : new JObject())["#cdata-section"].ToString();
				}
				else
				{
					char1 = resData["char"].ToString();
				}
			}
			glossaryData.Title = char1;
			glossaryData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			// The saved object returned supplies GlossaryId, which every entry is linked to.
			glossaryData = SQLClient.getInstance().SaveGlossary(glossaryData);

			if(resData["item"]!=null)
			{
                try
                {
                    // A single item object makes JArray.Parse throw, and the catch stores that one
                    // entry. Each word and description accepts plain text or a #cdata-section
                    // wrapper.
                    JArray jsonArray = JArray.Parse(resData["item"].ToString());
                    if (jsonArray.Count > 0)
                    {
                        for (int i = 0; i < jsonArray.Count; i++)
                        {
                            GlossaryContent glossaryContent = new GlossaryContent();

                            string word = string.Empty;
                            if (jsonArray[i]["word"] != null)
                            {
                                if (jsonArray[i]["word"].ToString().Contains("#cdata-section"))
                                {
                                    word = (jsonArray[i]["word"] != null ? JObject.Parse(jsonArray[i]["word"].ToString()) : new JObject())["#cdata-section"].ToString();
                                }
                                else
                                {
                                    word = jsonArray[i]["word"].ToString();
                                }
                            }
                            glossaryContent.Word = word;

                            string description = string.Empty;
                            if (jsonArray[i]["description"] != null)
                            {
                                if (jsonArray[i]["description"].ToString().Contains("#cdata-section"))
                                {
                                    description = (jsonArray[i]["description"] != null ? JObject.Parse(jsonArray[i]["description"].ToString()) : new JObject())["#cdata-section"].ToString();
                                }
                                else
                                {
                                    description = jsonArray[i]["description"].ToString();
                                }
                            }

                            glossaryContent.Description = description;
                            glossaryContent.GlossaryId = glossaryData.GlossaryId;
                            SQLClient.getInstance().SaveGlossaryContent(glossaryContent);
                        }
                    }

                }
                catch
                {
                    JObject jsonObj = JObject.Parse(resData["item"].ToString());
                    GlossaryContent glossaryContent = new GlossaryContent();
                    string word = string.Empty;
                    if (jsonObj["word"] != null)
                    {
                        if (jsonObj["word"].ToString().Contains("#cdata-section"))
                        {
                            word = (jsonObj["word"] != null ? JObject.Parse(jsonObj["word"].ToString()) : new JObject())["#cdata-section"].ToString();
                        }
                        else
                        {
                            word = jsonObj["word"].ToString();
                        }
                    }
                    glossaryContent.Word = word;

                    string description = string.Empty;
                    if (jsonObj["description"] != null)
                    {
                        if (jsonObj["description"].ToString().Contains("#cdata-section"))
                        {
                            description = (jsonObj["description"] != null ? JObject.Parse(jsonObj["description"].ToString()) : new JObject())["#cdata-section"].ToString();
                        }
                        else
                        {
                            description = jsonObj["description"].ToString();
                        }
                    }
                    glossaryContent.Description = description;
                    glossaryContent.GlossaryId = glossaryData.GlossaryId;
                    SQLClient.getInstance().SaveGlossaryContent(glossaryContent);
                }
            }			
		}
		
		/// <summary>
		/// Stores a text-with-media slide: title and description from data.media (each plain or
		/// #cdata-section), one audio and one image file name, and navigation targets.
		/// </summary>
		public void InsertTextWithMedia(JToken resData, int mainCount, int ind)
		{
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject media = data["media"] != null ? JObject.Parse(data["media"].ToString()) : new JObject();
			JObject audioFile = media["Audio"] != null ? JObject.Parse(media["Audio"].ToString()) : new JObject();
			JObject ImageFile = media["Images"] != null ? JObject.Parse(media["Images"].ToString()) : new JObject();

			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();

			TextWithMedia textMediaData = new TextWithMedia();
			textMediaData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			textMediaData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			textMediaData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			textMediaData.SectionName = path["#cdata-section"] != null ? path["#cdata-section"].ToString() : string.Empty;

			string mainHeader = string.Empty;
			if(media["title"]!=null)
			{
				if (media["title"].ToString().Contains("#cdata-section"))
				{
					mainHeader = (media["title"] != null ? JObject.Parse(media["title"].ToString()) : new JObject())["#cdata-section"].ToString();

				}
				else if(media["title"]!=null)
				{
					mainHeader = media["title"].ToString();
				}
				else
				{
					mainHeader = string.Empty;
				}
			}

			string desc = string.Empty;
			if(media["desc"] != null)
			{
				if (media["desc"].ToString().Contains("#cdata-section"))
				{
					desc = (media["desc"] != null ? JObject.Parse(media["desc"].ToString()) : new JObject())["#cdata-section"].ToString();
				}
				else if(media["desc"]!=null)
				{
					desc = media["desc"].ToString();
				}
				else
				{
					desc = string.Empty;
				}
			}

			textMediaData.MainHeader = mainHeader;
			textMediaData.Description = desc;
			textMediaData.AudioFileName = audioFile["-FileName"] != null ? audioFile["-FileName"].ToString() : string.Empty;
			textMediaData.ImageFileName = ImageFile["-FileName"] != null ? ImageFile["-FileName"].ToString() : string.Empty;
			textMediaData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			textMediaData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			textMediaData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			textMediaData.currentSlideNumber = mainCount;
			textMediaData.currentIndex = ind;
			SQLClient.getInstance().SaveTextWithMedia(textMediaData);
		}

		/// <summary>
		/// Stores a score screen's success and failure texts, pass mark and table titles. Screens
		/// whose JSON has no "SuccessStatement" anywhere are skipped, so nothing is saved for them.
		/// </summary>
		public void InsertScore(JToken resData, int ind)
		{
			if(!resData.ToString().Contains("SuccessStatement"))
			{
				return;
			}
			JObject path = resData["path"] != null ? JObject.Parse(resData["path"].ToString()) : new JObject();
			JObject data = resData["data"] != null ? JObject.Parse(resData["data"].ToString()) : new JObject();
			JObject finalScore = data["FinalScore"] != null ? JObject.Parse(data["FinalScore"].ToString()) : new JObject();
			JObject nextTragetIndex = data["nextTragetIndex"] != null ? JObject.Parse(data["nextTragetIndex"].ToString()) : new JObject();
			JObject prevTragetIndex = data["prevTragetIndex"] != null ? JObject.Parse(data["prevTragetIndex"].ToString()) : new JObject();

			Score scoreData = new Score();
			scoreData.Name = resData["-name"] != null ? resData["-name"].ToString() : string.Empty;
			scoreData.TemplateId = resData["-TemplateID"] != null ? Convert.ToInt32(resData["-TemplateID"].ToString()) : 0;
			scoreData.PathLabel = path["-label"] != null ? Convert.ToInt32(path["-label"].ToString()) : 0;
			string TemplateMode = string.Empty;
			if (data["templateMode"] != null && data["templateMode"].ToString().Contains("#cdata-section"))
			{
				TemplateMode = data["templateMode"]["#cdata-section"].ToString();
			}
			else
			{
				// templateMode, SuccessStatement, FailedStatement and scoreOfSuccess are each read
				// through an else branch without a null check, so all four must exist.
				TemplateMode = data["templateMode"].ToString();
			}
			scoreData.TemplateMode = TemplateMode;
			scoreData.FinalScoreText = finalScore["#cdata-section"] != null ? finalScore["#cdata-section"].ToString() : string.Empty;
			scoreData.FinalScoreValue = finalScore["Value"] != null ? finalScore["Value"].ToString() : string.Empty;

			string SuccessStatement = string.Empty;
			if(data["SuccessStatement"]!=null && data["SuccessStatement"].ToString().Contains("#cdata-section"))
			{
				SuccessStatement = data["SuccessStatement"]["#cdata-section"].ToString();
			}
			else
			{
				SuccessStatement = data["SuccessStatement"].ToString();
			}
			scoreData.SuccessStatement = SuccessStatement;

			string FailedStatement = string.Empty;
			if (data["FailedStatement"] != null && data["FailedStatement"].ToString().Contains("#cdata-section"))
			{
				FailedStatement = data["FailedStatement"]["#cdata-section"].ToString();
			}
			else
			{
				FailedStatement = data["FailedStatement"].ToString();
			}
			scoreData.FailedStatement = FailedStatement;
			
			scoreData.ReviewParagraph = data["ReviewParagraph"] != null ? data["ReviewParagraph"].ToString() : string.Empty;
			int scoreOfSuccess = 0;
			if(data["scoreOfSuccess"]!=null && data["scoreOfSuccess"].ToString().Contains("#cdata-section"))
			{
				scoreOfSuccess = Convert.ToInt32(data["scoreOfSuccess"]["#cdata-section"].ToString());
			}
			else
			{
				// The pass mark must be an integer string; a non-numeric value throws
				// FormatException up to GetScreens.
				scoreOfSuccess = Convert.ToInt32(data["scoreOfSuccess"].ToString());
			}
			
			scoreData.scoreOfSuccess = scoreOfSuccess;

			scoreData.TableColumnsTitles = data["TableColumnsTitles"] != null ? data["TableColumnsTitles"].ToString() : string.Empty;
			
			scoreData.NextTargetIndex = nextTragetIndex["-screenIndex"] != null ? Convert.ToInt32(nextTragetIndex["-screenIndex"].ToString()) : 0;
			scoreData.PrevTargetIndex = prevTragetIndex["-screenIndex"] != null ? Convert.ToInt32(prevTragetIndex["-screenIndex"].ToString()) : 0;
			scoreData.CourseId = Util.selectedCourseID != null ? Convert.ToInt32(Util.selectedCourseID) : 0;
			// Only the raw position is stored. A score screen has no slide number, matching
			// GetScreens, which does not count it.
			scoreData.currentIndex = ind;
			SQLClient.getInstance().SaveScore(scoreData);
        }

		/// <summary>
		/// Records one answered question (expected answer, given answer, text, course, user,
		/// assessment and question type) as a ScoreResult row.
		/// </summary>
		public void InsertScoreResult(String questionAnswer, String userAnswer, String questionText, int courseID, int userID, string assessmentType, string type)
		{
			ScoreResult scoreData = new ScoreResult();
			scoreData.QuestionAnswer = questionAnswer;
			scoreData.UserAnswer = userAnswer;
			scoreData.QuestionText = questionText;
			scoreData.courseId = courseID;
			scoreData.userId = userID;
			scoreData.Type = type;
			scoreData.AssessmentType = assessmentType;
			SQLClient.getInstance().SaveScoreResult(scoreData);
		}

        /// <summary>
        /// Links a course slide number to a content type. IndexId here is the running slide number
        /// from GetScreens, not a row id.
        /// </summary>
        public void InsertMainContent(int courseID, int indexID, string type)
        {
            MainContent mainContentData = new MainContent();
            mainContentData.courseId = courseID;
            mainContentData.IndexId = indexID;
            mainContentData.Type = type;
            SQLClient.getInstance().SaveMainContent(mainContentData);
        }

        /// <summary>
        /// Links an assessment question to its assessment. IndexId here is the question row's own
        /// id, unlike InsertMainContent's slide number. The course comes from
        /// Util.selectedCourseID, which must parse as an integer.
        /// </summary>
        public void InsertSubContent(int indexID, string type, string assessmentType)
        {
            SubContent subContentData = new SubContent();
            subContentData.courseId = Convert.ToInt32(Util.selectedCourseID);
            subContentData.IndexId = indexID;
            subContentData.Type = type;
            subContentData.AssessmentType = assessmentType;
            SQLClient.getInstance().SaveSubContent(subContentData);
        }
        /// <summary>
        /// Saves one history row per entry for the current course. The key "ScorValue" is read as
        /// spelled; entries without it store an empty value.
        /// </summary>
        public void InsertScoreHistory(JArray resData)
		{
			for (int i = 0; i < resData.Count; i++)
			{
				ScoreResultHistory scoreHistoryData = new ScoreResultHistory();
				scoreHistoryData.CourseId = Convert.ToInt32(Util.selectedCourseID);
				scoreHistoryData.ScoreValue = resData[i]["ScorValue"] != null ? resData[i]["ScorValue"].ToString() : string.Empty;
				scoreHistoryData.Date = resData[i]["ScoreDate"] != null ? resData[i]["ScoreDate"].ToString() : string.Empty;
				SQLClient.getInstance().SaveScoreHistory(scoreHistoryData);
			}
		}


		/// <summary>
		/// Fetches the newest articles and maps each into a News item. On failure it returns the
		/// list built so far: empty if the request failed, or partial if one article failed to
		/// parse.
		/// </summary>
		public async Task<List<News>> GetLatestNews(int count)
		{
            List<News> newsList = new List<News>();

			string URL = string.Format(NewsAPIAddress, count);
			// The $select clause limits the reply to the five fields mapped below.
			URL = URL + "&$select=NewsArticleId,Title,Description,PublishedOn,ThumbnailUrl";

			try
			{
				HttpClient client = new HttpClient();
				Console.WriteLine("URL : " + URL);
				var response = await client.GetAsync(URL)
					.Result.Content.ReadAsStringAsync().ConfigureAwait(false);

				var responseJson = JObject.Parse(response);
				JToken responseObject = responseJson["value"];
				// The reply must wrap the articles in a "value" array. Each article must have all
				// five fields, because they are read without null checks.
				var responseJArray = JArray.Parse(responseObject.ToString());

				foreach (JObject jObject in responseJArray)
				{
					News newsItem = new News();
					newsItem.NewsArticleId = Convert.ToInt32(jObject["NewsArticleId"].ToString());
					newsItem.Title = jObject["Title"].ToString();
                    newsItem.Description = jObject["Description"].ToString();
					newsItem.ThumbnailUrl = jObject["ThumbnailUrl"].ToString();
					// Parsed with Convert.ToDateTime, which uses the current culture's date rules.
					newsItem.PublishedOn = Convert.ToDateTime(jObject["PublishedOn"].ToString());

					newsList.Add(newsItem);
				}

				return newsList;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetLatestNews Error : " + ex.Message);
			}
			return newsList;
		}

		/// <summary>
		/// Fetches one article's body by id and returns a News item with only NewsArticleId and
		/// Article set, or null on any failure.
		/// </summary>
		public async Task<News> GetNewsById(int id)
		{
			string URL = string.Format(NewsItemAPIAddress, id);
			JObject responseJson = null;
			try
			{
				HttpClient client = new HttpClient();
				Console.WriteLine("URL : " + URL);
				var response = await client.GetAsync(URL)
					.Result.Content.ReadAsStringAsync().ConfigureAwait(false);

				responseJson = JObject.Parse(response);
				News newsDetails = new News();
				newsDetails.NewsArticleId = Convert.ToInt32(responseJson["NewsArticleId"].ToString());
				newsDetails.Article = responseJson["Article"].ToString();

				return newsDetails;
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetLatestNews Error : " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Registers a device token for push messages by posting the user id, the platform as its
		/// integer enum value and the token. The reply is only logged, and errors are caught and
		/// logged.
		/// </summary>
		public async Task SaveSubscrption(int userId, PlatformType platformType, string token)
		{
			try
			{
				var httpClient = new HttpClient();
				JObject request = new JObject();
				request.Add("UserId", userId);
				request.Add("PlatformType", (int)platformType);
				request.Add("Token", token);
				HttpContent content = new StringContent(request.ToString());
				content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
				var response = await httpClient.PostAsync(NotificationSubscriptionURL, content).Result.Content.ReadAsStringAsync().ConfigureAwait(false);
				Console.WriteLine("response : " + response);
			}
			catch (Exception ex)
			{
				Console.WriteLine("SaveSubscrption Error : " + ex.Message);
			}
		}
		#endregion          
	
		/// <summary>
		/// Reads back the token Login cached under "Usertoken".
		/// </summary>
		private string GetUserToken()
		{                        
			return Util.GetCachedItemValue<string>("Usertoken");
		}

		/// <summary>
		/// Returns Util.loginUserID.
		/// </summary>
		private string GetUserID()
		{
			return Util.loginUserID;
		}
	}
}
