/*
 * Downloads a URL to a file on disk and reports byte progress through an IProgress callback, using
 * one of two independent paths. CreateDownloadTask reads the response in 4096-byte chunks into a
 * memory buffer, reports after each chunk, and writes the file once the stream ends.
 * DownloadFileAsync lets WebClient fetch the whole body and writes it from the completion event.
 * The first path keeps its client, stream, buffer and counters in static fields, so every call
 * shares them, and CancelDownlaodAsync acts on whichever client was created last.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Net.Http;
using System.Net.Http.Headers;
using ZALDEFEN.Core;


namespace ZALDEFEN
{
    public static class DownloadHelper
    {
        static WebClient client;
        public static Stream stream;
        public static MemoryStream ms;

        static int receivedBytes = 0;
        static int totalBytes = 0;
       
        public static readonly int BufferSize = 4096;

        public static async Task<int> CreateDownloadTask(string urlToDownload, string path, IProgress<DownloadBytesProgress> progessReporter)
        {           
            // Counters are reset first so progress from an earlier call does not carry over into
            // this call's reports.
            receivedBytes = 0;
            totalBytes = 0;
            client = new WebClient();
            try
            {
                stream = await client.OpenReadTaskAsync(urlToDownload);
                ms = new MemoryStream();
                byte[] buffer = new byte[BufferSize];
                int bytesRead = 0;
                // If the Content-Length header is missing, int.Parse throws; the general catch
                // below handles it and the method returns 0.
                totalBytes = int.Parse(client.ResponseHeaders[HttpResponseHeader.ContentLength]);
                string FilenameHeader = client.ResponseHeaders["content-disposition"];
                string encodingHeader = client.ResponseHeaders["Content-Encoding"];
                // Each pass appends what was read and reports running totals. For example, a
                // 10000-byte body read in full buffers gives reports of 4096, 8192 and 10000.
                while ((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                            ms.Write(buffer, 0, bytesRead);
                            receivedBytes += bytesRead;
                            if (progessReporter != null)
                {
                    DownloadBytesProgress progress = new DownloadBytesProgress(urlToDownload, receivedBytes, totalBytes);
                    progessReporter.Report(progress);
                }
            }
            // The file is written only after the whole body is buffered, so a failure mid-stream
            // leaves no file from this path.
            File.WriteAllBytes(path, ms.ToArray());
                client.DownloadFileCompleted += (s, e) => {
                File.WriteAllBytes(path, ms.ToArray());
                };
                return receivedBytes;
            }
            catch (WebException ex)
            {
                return 0;
            }
            catch (Exception ex)
            {
                // Any failure other than a WebException resets the shared counters and cancels the
                // client before returning 0. A WebException returns 0 without that reset.
                CancelDownlaodAsync();
                return 0;
            }
            finally
            {
                // Disposal runs on every path, and the null checks cover a failure before the
                // stream or buffer was created.
                stream?.Dispose();
                ms?.Dispose();
                client.Dispose();
            }
        }
        /// <summary>
        /// Resets the shared counters and asks the last created client to cancel; if no download
        /// has started, only the counters change.
        /// </summary>
        public static void CancelDownlaodAsync()
        {
            receivedBytes = 0;
            totalBytes = 0;
            if (client != null)
            {
               client.CancelAsync();
            }
        }


        /// <summary>
        /// Downloads the whole file to path, reporting progress as it goes, and returns the bytes
        /// received.
        /// </summary>
        public static  async Task<int> DownloadFileAsync(string url,string path, IProgress<DownloadBytesProgress> progessReporter)
        {
            int receivedBytes = 0;
            
            // 1. use DownloadData
            bool isDownloadFinished = false;
            WebClient wc = new WebClient();
            Uri downloadUri = new Uri(url);
            var extension = System.IO.Path.GetExtension(downloadUri.ToString());
            // The file is written only when the transfer ended without error and without
            // cancellation; otherwise nothing is written.
            wc.DownloadDataCompleted += (s, e) =>
            {
                var bytes = e.Error == null && !e.Cancelled ? e.Result : null;

                if (bytes != null)
                {
                    File.WriteAllBytes(path, bytes);
                }
            };

            //2. use DownloadProgress
            wc.DownloadProgressChanged += (object sender, DownloadProgressChangedEventArgs e) =>
            {
                // Reporting stops once a 100% event has been seen. receivedBytes is only updated
                // inside this check, so with no reporter the method returns 0.
                if (progessReporter != null && !isDownloadFinished)
                {
                    receivedBytes = (int)e.BytesReceived;
                    DownloadBytesProgress progress = new DownloadBytesProgress(url, (int)e.BytesReceived, (int)e.TotalBytesToReceive);
                    progessReporter.Report(progress);
                    isDownloadFinished |= e.ProgressPercentage == 100;
                }
            };
            // The method returns only after the transfer ends, and a failed transfer surfaces as
            // an exception from this await.
            await wc.DownloadDataTaskAsync(downloadUri);
            return receivedBytes;
        }
    }
}
