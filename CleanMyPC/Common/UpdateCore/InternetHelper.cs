using System;
using System.IO;
using System.Net;
using System.Threading;
using Alvario.Modules.Logging;

namespace CleanMyPC.Common.UpdateCore
{
    /// <summary>
    /// HTTP work of the program: update downloads with progress, pause and cancel, plain GET
    /// requests, usage tracks and tracked links.
    /// </summary>
    public class InternetHelper
    {
        public enum TrackType
        {
            activate,
            activationComplete,
            clean,
            scan
        }

        /// <summary>
        /// The address tracks and tracked links go to. It points at this machine, where the
        /// stand-in server of stubs/ answers; the program names no server of its own.
        /// </summary>
        public static string ServerUrl = "http://127.0.0.1:8780/";

        private volatile bool _cancel;
        private readonly ManualResetEvent _running = new ManualResetEvent(true);

        public event EventHandler<DownloadProgressChangedEventArgs2> DownloadProgressChanged2;
        public event EventHandler<DownloadFileCompletedEventArgs> DownloadFileCompleted2;

        /// <summary>
        /// Downloads on the calling thread, raising DownloadProgressChanged2 after each block and
        /// DownloadFileCompleted2 at the end: DownloadResult is false when the download failed or
        /// was cancelled.
        /// </summary>
        public void DownloadFile2(string url, string path)
        {
            bool result = false;
            try
            {
                using (WebResponse response = WebRequest.Create(url).GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(path))
                {
                    var buffer = new byte[8192];
                    long downloaded = 0;
                    int read;
                    while (_running.WaitOne() && !_cancel && (read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        downloaded += read;
                        if (DownloadProgressChanged2 != null)
                            DownloadProgressChanged2(this, new DownloadProgressChangedEventArgs2(downloaded, response.ContentLength));
                    }
                    result = !_cancel;
                }
            }
            catch (Exception ex)
            {
                LoggerCmpc.Current.LogError("InternetHelper::DownloadFile2 " + url, ex);
            }

            if (DownloadFileCompleted2 != null)
                DownloadFileCompleted2(this, new DownloadFileCompletedEventArgs(result));
        }

        public void CancelDownloadFile2()
        {
            _cancel = true;
            _running.Set();
        }

        /// <summary>
        /// Holds the download before its next block until Resume or CancelDownloadFile2.
        /// </summary>
        public void Suspend()
        {
            _running.Reset();
        }

        public void Resume()
        {
            _running.Set();
        }

        /// <summary>
        /// Sends a GET request on the calling thread and returns the response body as a seekable
        /// stream, or null when the request fails.
        /// </summary>
        public Stream SendGETRequestWithResponseNonThread(string url)
        {
            try
            {
                using (WebResponse response = WebRequest.Create(url).GetResponse())
                using (Stream input = response.GetResponseStream())
                {
                    var body = new MemoryStream();
                    input.CopyTo(body);
                    body.Seek(0, SeekOrigin.Begin);
                    return body;
                }
            }
            catch (Exception ex)
            {
                LoggerCmpc.Current.LogError("InternetHelper::SendGETRequestWithResponseNonThread " + url, ex);
                return null;
            }
        }

        /// <summary>
        /// Reports a usage event to ServerUrl in the background; a failure is only logged.
        /// </summary>
        public static void SendTrack(TrackType type, long size = 0, string name = null, int count = 0)
        {
            string url = string.Format("{0}track?type={1}&size={2}&name={3}&count={4}", ServerUrl, type, size,
                Uri.EscapeDataString(name ?? string.Empty), count);
            ThreadPool.QueueUserWorkItem(state =>
            {
                using (new InternetHelper().SendGETRequestWithResponseNonThread(url))
                {
                }
            });
        }

        /// <summary>
        /// A new token that tells one generated link from another.
        /// </summary>
        public static string GenerateA()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// A tracked link on ServerUrl carrying the token and the user's short name.
        /// </summary>
        public static string GenerateLink(string a, string userName)
        {
            return string.Format("{0}link?a={1}&u={2}", ServerUrl, Uri.EscapeDataString(a ?? string.Empty),
                Uri.EscapeDataString(userName ?? string.Empty));
        }
    }

    public class DownloadProgressChangedEventArgs2 : EventArgs
    {
        public DownloadProgressChangedEventArgs2(long downloaded, long totalDownload)
        {
            Downloaded = downloaded;
            TotalDownload = totalDownload;
        }

        public long Downloaded { get; private set; }

        /// <summary>
        /// The length the server gave, or -1 when it gave none.
        /// </summary>
        public long TotalDownload { get; private set; }
    }

    public class DownloadFileCompletedEventArgs : EventArgs
    {
        public DownloadFileCompletedEventArgs(bool downloadResult)
        {
            DownloadResult = downloadResult;
        }

        public bool DownloadResult { get; private set; }
    }
}
