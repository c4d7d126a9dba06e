/*
 * Holds a fixed snapshot of one file download's progress, set only by the constructors; the
 * completion fraction and finished state are worked out from the two byte counts on each read.
 */
namespace ZALDEFEN
{
	public class DownloadBytesProgress
	{
		public DownloadBytesProgress()
		{

		}

		public DownloadBytesProgress(string fileName, int bytesReceived, int totalBytes)
		{
			Filename = fileName;
			BytesReceived = bytesReceived;
			TotalBytes = totalBytes;
			IsDownloadCancelled = false;
		}

		public DownloadBytesProgress(string fileName, int bytesReceived, int totalBytes, bool isDownloadCancelled)
		{
			Filename = fileName;
			BytesReceived = bytesReceived;
			TotalBytes = totalBytes;
			IsDownloadCancelled = isDownloadCancelled;
		}


		public int TotalBytes{ get; private set;}
		public int BytesReceived { get; private set;}
		/// <summary>
		/// A fraction, not a percent: 512 of 2048 bytes gives 0.25; a TotalBytes of 0 gives NaN or
		/// infinity rather than an exception.
		/// </summary>
		public float PercentComplete { get { return (float)BytesReceived/TotalBytes; } }
		public string Filename { get; private set; }
		public bool IsFinished { get { return BytesReceived == TotalBytes; } }
		public bool IsDownloadCancelled { get; private set; }
	}
}
