using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Modules.Analytics.Events;
using Alvario.Modules.Analytics.Mixpanel;
using Microsoft.Win32;

namespace Alvario.Modules.Analytics.AppUserInfo
{
    /// <summary>
    /// Sends what is known about the user's machine (the installed applications) to the app-info
    /// collector: the JSON {event, properties} as base64 in a "data" form field.
    /// </summary>
    public class AppUserInfoTracker : MixpanelClientBase
    {
        private readonly AnalyticsClientOptions _options;

        public AppUserInfoTracker(IAnalyticsHttp http = null, AnalyticsClientOptions options = null)
            : base(null, http)
        {
            _options = options ?? new AnalyticsClientOptions();
        }

        /// <summary>
        /// sendData receives the JSON before encoding.
        /// </summary>
        public bool Track(string @event, IDictionary<string, object> properties, out object sendData)
        {
            var json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(new Dictionary<string, object>
            {
                {"event", @event},
                {"properties", properties}
            });

            sendData = json;
            return http.Post(_options.ProxyUrl + "/appinfo/", "data=" + HttpUtility.UrlEncode(AnalyticsExtension.Base64Encode(json))) == "1";
        }
    }

    /// <summary>
    /// The applications installed on this machine, as the uninstall keys list them: the
    /// machine's (both registry views) and the current user's.
    /// </summary>
    public class ScanAppInfo
    {
        private static readonly string[] UninstallPaths =
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        public List<AppInfo> GetAllAppInfoObjects()
        {
            var reader = new RegistryReader();
            var result = new List<AppInfo>();

            foreach (var root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                foreach (var path in UninstallPaths)
                {
                    using (var key = root.OpenSubKey(path))
                        result.AddRange(reader.SearchUninstallersInRegistry(key));
                }
            }

            return result;
        }
    }
}
