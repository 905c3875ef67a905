/*
 * Sends Google Analytics Measurement Protocol app-view hits from a desktop app on a background
 * thread. At type initialisation the static fields work out a client id, the primary screen
 * resolution and an OS description. TrackGAScreens resolves a screen name and queues a work item.
 * That work item fills a dictionary with hit, content and session fields, and MakePostData then
 * adds the shared fields and URL-encodes everything into a form body. Post sends the body to the
 * collect endpoint. It uses a user-agent string that GetUserAgent reads once, on the WPF UI
 * thread, through a hidden WinForms WebBrowser, and then caches. Most failures along this path are
 * swallowed or only logged, so tracking does not interrupt the caller.
 */
namespace Common
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Management;
    using System.Net;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Security.Principal;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Web;
    using System.Windows;
    using System.Windows.Threading;
    using Alvario.Common;
    using Alvario.Infrastructure;
    using Alvario.Common.GoogleAnalytics;
    using Alvario.Modules.Logging.EnumUtilsTools;
    using System.IO;
    using System.Windows.Forms;
    using Screen = System.Windows.Forms.Screen;

    public class GoogleAnalyticsApi
    {
        /// <summary>
        /// Signalled in the finally block of the UI-thread delegate in GetUserAgent, which releases
        /// the thread waiting under _lock; being auto-reset, each signal releases one wait.
        /// </summary>
        private static AutoResetEvent _blockThread = new AutoResetEvent(false);

        private static string _tid = "UA-00000000-0";
        /// <summary>
        /// When set, the next hit is forced to carry "sc" = "1" whatever start type the caller
        /// passed, and the flag is cleared at once.
        /// </summary>
        private static bool _isStart = false;
        private static string _language = "ru";
        /// <summary>
        /// Computed once per process at type initialisation and sent as "cid" in every hit, so a
        /// user is identified the same way on every run.
        /// </summary>
        private static string cid = GetGuidString();
        private static string _resolution = GetResolution();
        private static string _oSVersion = GetOS();
        private static ScreensAnalytics _curentScreen = ScreensAnalytics.MyComputer;
        /// <summary>
        /// Last screen saved by TrackGAScreens; it is reported again when a caller passes
        /// ScreensAnalytics.None.
        /// </summary>
        private static ScreensAnalytics _curentScreens = ScreensAnalytics.MyComputer;
        /// <summary>
        /// Empty until GetUserAgent fills it; empty or null means "not yet obtained", and the value
        /// is cached only once it is non-empty.
        /// </summary>
        private static string _userAgentText = String.Empty;
        /// <summary>
        /// Serialises the first user-agent lookup so that concurrent callers do not start several
        /// WebBrowser probes.
        /// </summary>
        private static object _lock = new object();

        #region Properties
        public static bool Debug { get; set; }
        public static bool ClickFromMenu { get; set; }
        /// <summary>
        /// Sent as "ul" with every hit; defaults to "ru" until a caller sets it.
        /// </summary>
        public static string Language
        {
            get { return _language; }
            set { _language = value; }
        }
        /// <summary>
        /// Sent as "sr"; starts as the primary screen size in WIDTHxHEIGHT form, captured once at
        /// type initialisation.
        /// </summary>
        public static string Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }
        public static string OSVersion
        {
            get { return _oSVersion; }
            set { _oSVersion = value; }
        }
        private static ScreensAnalytics CurentScreen
        {
            get { return _curentScreen; }
            set { _curentScreen = value; }
        }
        private static ScreensAnalytics CurentScreens
        {
            get { return _curentScreens; }
            set { _curentScreens = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Order matters. Dictionary.Add throws on a duplicate key, and the caller has already
        /// added "t", "cd" and maybe "sc", so every key here must be new: "ul" comes from
        /// SystemInfoFilds and "an" from AppTrackingFilds only.
        /// </summary>
        private static string MakePostData(ref Dictionary<string, string> postData)
        {
            // Each helper appends its own keys to the same dictionary, so after this sequence the
            // map holds v, tid, dp, cid, sr, ul, an and av on top of the caller's keys.
            CommonFilds(ref postData);
            UserFilds(ref postData);
            TrafficSourcesFilds(ref postData);
            SystemInfoFilds(ref postData);
            AppTrackingFilds(ref postData);

            return ConvertPostDataToString(postData);
        }

        /// <summary>
        /// Общие поля, обязательны для всех хитов
        /// </summary>
        private static void CommonFilds(ref Dictionary<string, string> postData)
        {
            // Protocol version; the service accepts "1".
            postData.Add("v", "1");           //version
            postData.Add("tid", _tid);        //id Ga
            // Every hit carries the same fixed document path; the screen itself is told apart by
            // "cd".
            postData.Add("dp", "S");          //document path
        }

        /// <summary>
        /// Поля, описывающие пользователя и его сессию
        /// </summary>
        private static void UserFilds(ref Dictionary<string, string> postData)
        {
            postData.Add("cid", cid);                    //уникальный идентификатор
        }

        /// <summary>
        /// Поля сессии
        /// </summary>
        /// <param name="postData"></param>
        /// <param name="state">вкл или выкл Session</param>
        private static void SessionFilds(ref Dictionary<string, string> postData, bool state)
        {
            // Maps true to "1" and false to "0" for the "sc" key; calling this after
            // SessionStartOrEndFilds on the same dictionary would throw on the duplicate key.
            var param = "1";
            if (!state) param = "0";
            postData.Add("sc", param);          //первый сеанс
        }

        private static void SessionStartOrEndFilds(ref Dictionary<string, string> postData, StartAppType startAppType)
        {
            //first register
            if (_isStart)
            {
                _isStart = false;
                startAppType = StartAppType.Start;
            }

            // Start adds "sc" = "1", Stop adds "sc" = "0", and None leaves the key out, so a plain
            // screen view carries no session control at all.
            switch (startAppType)
            {
                case StartAppType.Start:
                    {
                        postData.Add("sc", "1");
                        break;
                    }
                case StartAppType.Stop:
                    {
                        postData.Add("sc", "0");
                        break;
                    }
                case StartAppType.None:
                    break;
            }
        }


        /// <summary>
        /// Поля, описывающие источник
        /// </summary>
        private static void TrafficSourcesFilds(ref Dictionary<string, string> postData)
        {
        }

        /// <summary>
        /// Информация о браузере пользователя и операционной системе
        /// </summary>
        private static void SystemInfoFilds(ref Dictionary<string, string> postData)
        {
            //screen resolution
            postData.Add("sr", Resolution);
            //language
            postData.Add("ul", Language);
        }

        /// <summary>
        /// Поля, описывающие информацию об ударе
        /// </summary>
        private static void HitFilds(ref Dictionary<string, string> postData, HitType hitType)
        {
            // The enum member name is sent as written, e.g. HitType.AppView becomes "AppView".
            postData.Add("t", hitType.ToString());
        }

        /// <summary>
        /// Информациия о содержимом
        /// </summary>
        private static void ContentInformationFilds(ref Dictionary<string, string> postData, string screenName)
        {
            postData.Add("cd", screenName);
        }

        /// <summary>
        /// Поля етого приложения
        /// </summary>
        private static void AppTrackingFilds(ref Dictionary<string, string> postData)
        {
            // The assembly's file version becomes "av", so hits can be split by installed build;
            // it is read from the file on every hit.
            postData.Add("an", "Alvario");
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(thisAssembly.Location);

            postData.Add("av", versionInfo.FileVersion);
        }


        /// <summary>
        /// Поля, относящиеся к категориям отслеживания событий,
        /// доступны через веб-интерфейс наименования таких групп, как «Категории событий» или «Действия»
        /// </summary>
        private static void EventTrackingFilds(ref Dictionary<string, string> postData,
            string category, string action, string label, int? value = null)
        {
            postData.Add("ec", category);
            postData.Add("ea", action);
            postData.Add("el", label);
            // "ev" is added only when a value is given, so a null value leaves the key out instead
            // of sending an empty one.
            if (value != null)
            {
                postData.Add("ev", value.ToString());
            }
        }

        private static string ConvertPostDataToString(Dictionary<string, string> postData)
        {
            // Each value is encoded with HttpUtility.UrlEncode, and the trailing '&' is trimmed.
            // Example: {t: "AppView", cd: "My Computer"} becomes "t=AppView&cd=My+Computer". An
            // empty dictionary gives "".
            var result = postData.Aggregate("", (data, next) =>
                string.Format("{0}{1}={2}&", data, next.Key, HttpUtility.UrlEncode(next.Value))).TrimEnd('&');
            return result;
        }


       private static void Post(string postData)
       {
           // A configured proxy base URL takes precedence over the public host; either way
           // "/collect" is appended.
           var httpWReq = (HttpWebRequest)WebRequest.Create((AnalyticsClientOptions.DefaultProxyUrl ?? "http://www.google-analytics.com") + "/collect");

           httpWReq.Method = "POST";
           httpWReq.ContentType = "application/x-www-form-urlencoded";
           httpWReq.UserAgent = GetUserAgent;
           // No connection is kept open between hits, so each hit uses its own connection.
           httpWReq.KeepAlive = false;
           // Counts UTF-8 bytes, not characters, which matches the StreamWriter's default UTF-8
           // encoding without a byte-order mark, so the declared length equals the bytes written.
           httpWReq.ContentLength = Encoding.UTF8.GetByteCount(postData);
           // Opening or writing the request stream sits outside the try block, so connection
           // failures propagate to the caller, which in TrackGAScreens is the work item's own
           // catch.
           using (var requestWriter = new StreamWriter(httpWReq.GetRequestStream()))
           {
               requestWriter.Write(postData);
           }
           try
           {
               // A non-200 status is turned into an HttpException that the empty catch below
               // absorbs; error statuses that make GetResponse throw are absorbed the same way.
               var webResponse = (HttpWebResponse)httpWReq.GetResponse();
               if (webResponse.StatusCode != HttpStatusCode.OK)
                   throw new HttpException((int)webResponse.StatusCode, "Google Analytics tracking didn't return OK 200 result");

               webResponse.Close();
           }
           catch (Exception)
           {
           }
       }

       #endregion

        /// <summary>
        /// Получает строку User agent
        /// </summary>
        private static string GetUserAgent
        {
            get
            {
                // Fast path without the lock once a value is cached; the check is repeated inside
                // the lock for callers that were waiting while another thread filled it.
                if (!string.IsNullOrEmpty(_userAgentText))
                    return _userAgentText;
                        
                lock (_lock)
                {
                    if (!string.IsNullOrEmpty(_userAgentText))
                        return _userAgentText;
                    
                    // The WebBrowser control has to be created on the UI thread, so creation is
                    // queued to the WPF dispatcher at Send priority while this thread blocks on
                    // _blockThread.
                    var d = System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(
                        delegate
                        {
                            try
                            {
                                const string navigateToText =
                                    @"<html><head></head><body><script> function func(){ return navigator.userAgent; } </script></body></html>";
                                System.Windows.Forms.WebBrowser webBrowser = new System.Windows.Forms.WebBrowser();
                                webBrowser.Url =new Uri("about:blank");
                                webBrowser.Document.Write(navigateToText);
                                var userAgent = webBrowser.Document.InvokeScript("func");
                                // After Document.Write, DocumentText holds the written markup
                                // followed by whatever the page produced; the characters past the
                                // written markup's length are taken as the user agent. If the text
                                // is shorter, Substring throws and the outer catch logs it.
                                _userAgentText = webBrowser.DocumentText.Substring(navigateToText.Length);
                                string stringcopy = _userAgentText;
                                try
                                {
                                    Logger.Log("UA text: " + _userAgentText);
                                    // The raw string is kept in stringcopy so that a failure
                                    // inside GetUser restores it instead of leaving a
                                    // half-processed value.
                                    _userAgentText = GetUser(_userAgentText);
                                }
                                catch (Exception)
                                {
                                    _userAgentText = stringcopy;
                                }
                                webBrowser.Dispose();
                            }
                            catch (Exception e)
                            {
                                Logger.Log("Ошибка получения UserAgentText: " + e.Message);
                            }
                            finally
                            {
                                // Signals in finally so the waiting thread is released even when
                                // the probe fails; the value logged next may then still be empty.
                                _blockThread.Set();
                                Logger.Log("Успешно получена строка User agent: " + _userAgentText);
                            }
                        }));
                    
                    // Waits at most five seconds. On timeout the current (possibly empty)
                    // _userAgentText is returned, and a later call will try again because an empty
                    // value is never treated as cached.
                    var isWait = _blockThread.WaitOne(1000*5, true);
                }
                return _userAgentText;
            }
        }


        private static string GetUser(string input)
        {
            // The WMI text has the form ";" plus the OS architecture, or is empty when the WMI
            // query fails.
            string winPart = GetWinOS();
            Logger.Log("Part: "+winPart);
            // Only if this pattern matches the WMI text is the input rewritten; otherwise the user
            // agent is returned unchanged.
            string pattern = "Linux([^\\s]+)";
            var m = Regex.Match(winPart, pattern);
            // Проверяем успешность сопоставления.

            if (m.Success)
            {
                winPart = m.Value;
                pattern = @"Window NT (\d+\.\d+)";
                string replacement = @"Windows NT " + winPart;
                // Every "Window NT n.n" occurrence, e.g. "Window NT 6.1", is replaced by "Windows
                // NT " followed by the matched WMI text.
                input = Regex.Replace(input, pattern, replacement);
            }
            return input;
        }

        /// <summary>
        /// Определение архитектуры OS при помощи WMI
        /// </summary>
        private static string GetWinOS()
        {
            string name = string.Empty;
            try
            {
                var mbsList = new ManagementObjectSearcher("Select * From Win32_OperatingSystem");
                // Only the first Win32_OperatingSystem instance is read; if there is none, First
                // throws and the empty catch leaves name as "".
                ManagementObject mbo = mbsList.Get().Cast<ManagementObject>().First();
                name = name + ";" + (string)mbo["OSArchitecture"];
            }
            catch (Exception) { }
            return name;
        }
        /// <summary>
        /// Получаем id устройства
        /// </summary>
        private static string GetGuidString()
        {
            // If the processor lookup fails, processorId stays empty and the id depends only on the
            // account name.
            string processorId = string.Empty;
            try
            {
                // Reads ProcessorID from the first processor instance only; a null value makes
                // ToString throw, which the empty catch turns into an empty id.
                ManagementClass mc = new ManagementClass("Win32_processor");
                ManagementObjectCollection processors = mc.GetInstances();
                foreach (ManagementObject mo in processors)
                {
                    processorId = mo.Properties["ProcessorID"].Value.ToString();
                    break;
                }
            }
            catch (Exception)
            { }
            using (MD5 md5 = MD5.Create())
            {
                // MD5 always yields 16 bytes, exactly what the Guid(byte[]) constructor needs.
                // Encoding.Default is the system ANSI code page, so the same account name can hash
                // differently under a different code page.
                byte[] hash = md5.ComputeHash(Encoding.Default.GetBytes(WindowsIdentity.GetCurrent().Name+processorId));
                var guid = new Guid(hash);
                return guid.ToString();
            }

        }
        /// <summary>
        /// Определение версии и архитектнры OS при помощи WMI
        /// </summary>
        private static string GetOS()
        {
            string name = string.Empty;
            try
            {
                var mbsList = new ManagementObjectSearcher("Select * From Win32_OperatingSystem");
                ManagementObject mbo = mbsList.Get().Cast<ManagementObject>().First();
                // Builds a ";"-prefixed, ";"-separated list of caption, architecture, language
                // code, visible memory, manufacturer and product type. A failed cast partway stops
                // the list there, keeping the fields already appended.
                name = name + ";" + ((string)mbo["Caption"]).Trim();
                name = name + ";" + (string)mbo["OSArchitecture"];
                name = name + ";" + (uint)mbo["OSLanguage"];
                name = name + ";" + (UInt64)mbo["TotalVisibleMemorySize"];
                name = name + ";" + (string)mbo["Manufacturer"];
                name = name + ";" + (string)mbo["ProductType"];
            }
            catch (Exception) { }
            return name;
        }
        /// <summary>
        /// Разрешние экрана
        /// </summary>
        private static string GetResolution()
        {
            // Uses only the primary screen's full bounds, taskbar included; other monitors are
            // ignored.
            var r = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            int width = r.Width;
            int height = r.Height;

            return width + "x" + height;
        }

        #region Core Public Methods

        public static void TrackGAEvent(CategoryAnalytics category, ActionAnalytics action, string label, int? value = null,
            StartAppType startAppType = StartAppType.None)
        {
        }

        public static void TrackGAEvent(string category, string action, string label, int? value = null,
            StartAppType startAppType = StartAppType.None)
        {
        }

        #region ScreenViewTracking
        /// <summary>
        /// Screens Tracking (States)
        /// </summary>
        /// <param name="screen"></param>
        public static void TrackGAScreens(ScreensAnalytics screen = ScreensAnalytics.None, 
            StartAppType startAppType = StartAppType.None, bool saveScreen = true)
        {
            
            // ScreensAnalytics.None means the last saved screen is reported again. When saveScreen is
            // false, a screen is reported without becoming the new current one.
            string screenName = String.Empty;
            // With None, the last saved screen is resent; with any other screen, its name is sent,
            // and it becomes the saved screen only if saveScreen is true.
            if (screen == ScreensAnalytics.None)
            {
                screenName = CurentScreens.stringValueOf();
            }
            else
            {
                screenName = screen.stringValueOf();
                if (saveScreen)
                    CurentScreens = screen;
            }

            // screenName and startAppType are fixed before queuing, and the thread pool does not
            // guarantee that hits queued in quick succession are sent in order.
            ThreadPool.QueueUserWorkItem(delegate
            {
                var postData = new Dictionary<string, string>();
                // The hit and content keys, and possibly "sc", go in first; MakePostData then adds
                // the shared keys, so none of these may be added twice.
                HitFilds(ref postData, HitType.AppView);
                ContentInformationFilds(ref postData, screenName);
                SessionStartOrEndFilds(ref postData, startAppType);
                // Any exception from building or posting the hit, including request-stream
                // failures that Post itself does not catch, ends here so the pool thread is not
                // brought down.
                try
                {
                    Post(MakePostData(ref postData));
                }
                catch (Exception)
                {
                }
            });
        }   
        #endregion
        #endregion
    }
}
