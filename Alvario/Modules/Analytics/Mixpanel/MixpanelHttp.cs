/*
 * Performs Mixpanel HTTP calls with HttpWebRequest. Get appends the query to the URI and returns
 * the response body. Post sends a form-encoded body with a fixed User-Agent and returns "1" on
 * status 200. Helper members build a user-agent text from the Windows caption read through WMI and
 * from a page loaded into a WebBrowser control. That text is stored in a static field, and a
 * static AutoResetEvent is signalled once the load finishes.
 */
using System;
using System.IO;
using System.Management;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using System.Linq;

namespace Alvario.Modules.Analytics.Mixpanel
{
    public class MixpanelHttp : IAnalyticsHttp
    {
        private static string _userAgentText = string.Empty;

        private static System.Threading.AutoResetEvent _blockThread = new System.Threading.AutoResetEvent(false);

        private static object _lock = new object();

        /// <summary>
        /// Returns null only when the response has no stream; HTTP error statuses surface as a
        /// WebException from GetResponse.
        /// </summary>
        public string Get(string uri, string query)
        {
            var request = WebRequest.Create(uri + "?" + query);

            using (var response = request.GetResponse())
            {
                var stream = response.GetResponseStream();

                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The declared ContentLength is the UTF-8 byte count, which matches what StreamWriter
        /// writes, because its default encoding is UTF-8 without a byte-order mark.
        /// </summary>
        public string Post(string uri, string body)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);

            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            
            request.UserAgent = GetUserAgent;

            request.KeepAlive = false;
            
            request.ContentLength = Encoding.UTF8.GetByteCount(body);

            HttpWebResponse webResponse;
            
            using (var stream = new StreamWriter(request.GetRequestStream()))
            {
                stream.Write(body);
            }

            webResponse = (HttpWebResponse)request.GetResponse();
            // Any status other than 200, even another success code, raises HttpException, so
            // callers see either "1" or an exception.
            if (webResponse.StatusCode != HttpStatusCode.OK)
            {
                throw new HttpException((int)webResponse.StatusCode, "Submission failed");
            }
            webResponse.Close();

            return webResponse.StatusCode == HttpStatusCode.OK ? "1" : "Submission failed";
        }

        private string GetUserAgent
        {
            get
            {
                return "Alvario_FreeForAll_Edition:";
            }
        }

        /// <summary>
        /// Takes the first uppercase-letters/version token found in the OS caption and replaces
        /// every such token in input with "User-Agent/" plus that token. Example: a caption
        /// containing "NT/6.1" turns "XY/2.0" in input into "User-Agent/NT/6.1". With no match,
        /// input is returned unchanged.
        /// </summary>
        private string GetUser(string input)
        {
            var userAgent = GetWinOS();

            const string pattern = @"[A-Z]+/\d+(\.\d+)+";

            var match = Regex.Match(userAgent, pattern);
            if (match.Success)
            {
                userAgent = match.Value;

                string replacement = "User-Agent/" + userAgent;

                input = Regex.Replace(input, pattern, replacement);
            }
            return input;
        }

        /// <summary>
        /// Returns the Caption of the first Win32_OperatingSystem WMI result, or an empty string on
        /// any failure.
        /// </summary>
        private string GetWinOS()
        {
            string userAgent = string.Empty;

            try
            {
                var mos = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");

                ManagementObject managementObject = mos.Get().Cast<ManagementObject>().First();
                userAgent += (string)managementObject["Caption"];
            }
            catch (Exception)
            {
            }

            return userAgent;
        }

        /// <summary>
        /// Fills the static user-agent text from the loaded page with the doctype-length prefix
        /// removed. If GetUser throws, the unprocessed text is kept.
        /// </summary>
        private void LoadUserAgentText()
        {
            try
            {
                const string doctype = "<!doctype html>";
                var client = new WebBrowser();
                client.Url = new Uri(@"http://whatsmyuseragent.com/");

                client.Document.Write(doctype);

                client.Document.InvokeScript("InnerText");

                _userAgentText = client.DocumentText.Substring(doctype.Length);

                var userAgent2 = _userAgentText;

                try
                {
                    _userAgentText = GetUser(_userAgentText);
                }
                catch (Exception)
                {
                    _userAgentText = userAgent2;
                }

                client.Dispose();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Signals in finally so any thread waiting on the event is released even when
                // loading fails.
                _blockThread.Set();
            }
        }
    }
}
