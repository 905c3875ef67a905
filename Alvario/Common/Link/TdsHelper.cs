/*
 * Collects the fixed query parameters sent with every tracking link: client type, version,
 * activation status, OS, input languages and client identifier. All values are read once at
 * construction, except the activation status, which is reread each time DefaultParameters is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Helper;
using Alvario.Modules.Logging.EnumUtilsTools;

namespace Alvario.Common.Link
{
    public class TdsHelper
    {
        private Dictionary<string, string> _defaultParameters = new Dictionary<string, string>();

        public TdsHelper()
        {
            _defaultParameters.Add("CID", ".NET");
            _defaultParameters.Add("VERSION", InfoAboutUser.GetVersion());
            _defaultParameters.Add("ASTATUS", AnalyticsTracker.Current.ActivationStatus.stringValueOf());
            _defaultParameters.Add("OS", InfoAboutUser.GetWinOS());
            _defaultParameters.Add("LANG", GetLang());
            _defaultParameters.Add("UUID", InfoAboutUser.TryGetCid());           
        }

        /// <summary>
        /// Returns the same dictionary instance each time, so changes a caller makes to it carry
        /// over to later links.
        /// </summary>
        public Dictionary<string, string> DefaultParameters
        {
            get
            {
                if (_defaultParameters.ContainsKey("ASTATUS"))
                    _defaultParameters["ASTATUS"] = AnalyticsTracker.Current.ActivationStatus.stringValueOf();

                return _defaultParameters;
            }
        }

        /// <summary>
        /// Get language or layout on entered system 
        /// </summary>
        /// <returns></returns>
        private string GetLang()
        {
            var languages = new List<string>();
            
            foreach (System.Windows.Forms.InputLanguage language in System.Windows.Forms.InputLanguage.InstalledInputLanguages)
            {
                languages.Add(language.Culture.ToString());    
                
            }

            // GroupBy followed by key selection drops duplicate cultures and keeps first-seen
            // order, e.g. en-US, ru-RU, en-US joins to "en-US,ru-RU".
            languages = languages
                .GroupBy(it => it)
                .Select(g => g.Key).ToList();

            return String.Join(",", languages);
        }
    }
}
