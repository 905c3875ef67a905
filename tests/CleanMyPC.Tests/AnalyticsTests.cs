using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Helper;
using Alvario.Common.Link;
using Alvario.Infrastructure;
using Alvario.Infrastructure.GoogleAnalytics;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Model;
using Alvario.Modules.Analytics;
using CleanMyPC.Stubs;
using Microsoft.Win32;
using Unity;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The analytics module as the program registers it, sending to the stand-in endpoint.
    /// </summary>
    public class AnalyticsFixture : IDisposable
    {
        public readonly AnalyticsServerStandIn Server = new AnalyticsServerStandIn();
        public readonly IAnalyticsOperation Operation;

        public AnalyticsFixture()
        {
            AnalyticsClientOptions.DefaultProxyUrl = Server.BaseUrl;
            var container = new UnityContainer();
            new LoggingContainer().Register(container);
            container.RegisterInstance<IDebugModeOperation>(new ModuleDouble("debug", new List<string>()));
            new AnalyticsContainer().Register(container);
            Operation = container.Resolve<IAnalyticsOperation>();
            Operation.Initialize();
            // What Run() does first; Run() itself starts the first-launch send, which is left to
            // that send's test so that no second timer sends alongside it.
            AnalyticsTracker.Current.AnalyticsOperation = Operation;
        }

        public void Dispose()
        {
            // Detached first, so nothing sends through this operation after the server is stopped.
            AnalyticsTracker.Current.AnalyticsOperation = null;
            Server.Dispose();
        }
    }

    public class AnalyticsTests : IClassFixture<AnalyticsFixture>
    {
        /// <summary>
        /// The program's key under HKLM, holding AppLaunchTotal and FirstLaunch; the registry tests
        /// delete it before and after they run, so each starts from a missing key.
        /// </summary>
        private const string AppKey = "Software\\Alvario_Persona_Edition";
        private readonly AnalyticsServerStandIn _server;
        private readonly IAnalyticsOperation _operation;

        public AnalyticsTests(AnalyticsFixture fixture)
        {
            _server = fixture.Server;
            _operation = fixture.Operation;
            // xUnit builds a new instance of this class for each test but keeps the one fixture,
            // so hits left by an earlier test are dropped here.
            _server.Clear();
        }

        /// <summary>
        /// JavaScriptSerializer turns nested JSON objects into Dictionary&lt;string, object&gt;,
        /// which is why "properties" is read through IDictionary.
        /// </summary>
        private static Dictionary<string, object> Json(AnalyticsServerStandIn.Hit hit)
        {
            return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(hit.Data);
        }

        [Fact]
        public void ScreenEventGoesToGoogleAnalyticsAndDataHubOnTheLastScreen()
        {
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.Hibernation);
            // Each send is awaited before the next, so the hits are recorded in the order the
            // assertions below expect.
            _server.WaitFor("/collect");
            // Passing false keeps PreferencesWindow from becoming the last screen: the event sent
            // after it still carries cd "Hibernation", as the third entry in the assertion below
            // shows.
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.PreferencesWindow, false);
            _server.WaitFor("/collect", 2);
            AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Cleaners, ActionAnalytics.CleanersSize, "12 Mb & more", 12, StartAppType.Start);

            var hits = _server.WaitFor("/collect", 3).Select(h => h.Fields).ToList();
            Assert.Equal(new[] { "screenview", "screenview", "event" }, hits.Select(h => h["t"]));
            Assert.Equal(new[] { "Hibernation", "PreferencesWindow", "Hibernation" }, hits.Select(h => h["cd"]));
            var ev = hits[2];
            Assert.Equal("YOUR_GA_TRACKING_ID", ev["tid"]);
            Assert.Equal(AnalyticsConverter.Current.Cid, ev["cid"]);
            // Every field arrives as text, so the value 12 is compared as "12", and
            // StartAppType.Start is sent as "start".
            Assert.Equal(new[] { "Cleaners", "CleanersSize", "12 Mb & more", "12", "start" }, new[] { ev["ec"], ev["ea"], ev["el"], ev["ev"], ev["sc"] });

            // The same three sends also reach the data hub as JSON; only the one whose event is
            // "event" is checked here.
            var hub = _server.WaitFor("/datahub/", 3).Select(Json).Single(h => (string)h["event"] == "event");
            var properties = (IDictionary)hub["properties"];
            Assert.Equal("YOUR_GA_TRACKING_ID", properties["tid"]);
            Assert.Equal("CleanersSize", properties["ea"]);
            // An event that is not marked for Mixpanel must not reach /track/ at all.
            Assert.Empty(_server.Hits.Where(h => h.Path == "/track/"));
        }

        [Fact]
        public void MixpanelOnlyEventGoesToMixpanelAloneWithItsProperties()
        {
            // The tracker is shared by every test, and the value set here is what appears as the
            // Source property below.
            AnalyticsTracker.Current.SourceApplication = MixpanelSourceAnalytics.CleanMyCPanel;
            AnalyticsTracker.Current.SendEvent(new AnalyticsEvent
            {
                IsMixPanelOnly = true,
                MixpanelEvent = MixpanelEventAnalytics.ActivationResult,
                MixpanelProperty = MixpanelPropertyAnalytics.Result,
                MixpanelValue = MixpanelValueAnalytics.FullVersionActivated,
                MixpanelSecondProperty = MixpanelPropertyAnalytics.Place,
                MixpanelSecondValue = "~~~~~~",
            });

            var sent = Json(_server.WaitFor("/track/").Single());
            var properties = (IDictionary)sent["properties"];
            Assert.Equal("ActivationResult", sent["event"]);
            Assert.Equal("YOUR_MIXPANEL_TOKEN", properties["token"]);
            Assert.Equal(AnalyticsConverter.Current.Cid, properties["distinct_id"]);
            Assert.Equal("FullVersionActivated", properties["Result"]);
            Assert.Equal("~~~~~~", properties["Place"]);
            Assert.Equal("CleanMyCPanel", properties["Source"]);
            // time is in Unix seconds. A send stamped at 1000 and checked at 1003 gives -3, which
            // is inside -60..1.
            Assert.InRange(Convert.ToInt64(properties["time"]) - UnixTimestampConverter.ToEpochTime(DateTime.UtcNow), -60, 1);
            // IsMixPanelOnly means /collect and /datahub/ get nothing.
            Assert.Empty(_server.Hits.Where(h => h.Path != "/track/"));
        }

        [Fact]
        public void InstalledApplicationsAreSentOnTheFirstLaunchWhenSharingIsAllowed()
        {
            // A fresh GUID as the key name keeps the test entry from colliding with a real
            // program's uninstall key.
            string uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + Guid.NewGuid().ToString("N");
            Registry.LocalMachine.DeleteSubKeyTree(AppKey, false);
            using (var app = Registry.LocalMachine.CreateSubKey(uninstall))
                app.SetValue("DisplayName", "Analytics Test App");
            // With the program key just deleted, a launch total of 1 and no FirstLaunch value make
            // this the first launch.
            using (var key = Registry.LocalMachine.CreateSubKey(AppKey))
                key.SetValue("AppLaunchTotal", 1);
            AnalyticsTracker.Current.PrivacyShareSystemInfo = true;
            try
            {
                // Run starts the first-launch send that the fixture leaves out.
                _operation.Run();

                var sent = Json(_server.WaitFor("/appinfo/").Single());
                var properties = (IDictionary)sent["properties"];
                Assert.Equal("appInfo", sent["event"]);
                Assert.Equal(AnalyticsConverter.Current.Cid, properties["cid"]);
                Assert.Contains(((IEnumerable)properties["appInfo"]).Cast<IDictionary>(), a => (string)a["Name"] == "Analytics Test App");
                // The send is stamped (right after the post returns), so the next launches wait 30 days.
                // Until then the key is read without closing it: in Mono's registry a Close drops the
                // key for every thread that has it open, and the stamp being written would be lost.
                for (int i = 0; i < 50 && Registry.LocalMachine.OpenSubKey(AppKey).GetValue("FirstLaunch") == null; i++)
                    System.Threading.Thread.Sleep(100);
                Assert.False(AnalyticsController.CheckSendAppStatistic());
            }
            finally
            {
                // The finally block runs even when an assertion fails, so the sharing flag and
                // both keys never outlive this test.
                AnalyticsTracker.Current.PrivacyShareSystemInfo = false;
                Registry.LocalMachine.DeleteSubKeyTree(uninstall, false);
                Registry.LocalMachine.DeleteSubKeyTree(AppKey, false);
            }
        }

        [Fact]
        public void ApplicationListIsDueWhenNeverSentOrSentOver30DaysAgo()
        {
            Registry.LocalMachine.DeleteSubKeyTree(AppKey, false);
            // The expectations, step by step: with no key, the list is not due. With an empty key
            // (never sent), it is due. At 29 days old, it is not due. At 31 days old, a call with
            // true is due, and the plain call right after it is not, so the call with true must
            // count as a send.
            Assert.False(AnalyticsController.CheckSendAppStatistic(true));
            Registry.LocalMachine.CreateSubKey(AppKey).Close();
            Assert.True(AnalyticsController.CheckSendAppStatistic());
            SetFirstLaunch(DateTime.UtcNow.AddDays(-29));
            Assert.False(AnalyticsController.CheckSendAppStatistic());
            SetFirstLaunch(DateTime.UtcNow.AddDays(-31));
            Assert.True(AnalyticsController.CheckSendAppStatistic(true));
            Assert.False(AnalyticsController.CheckSendAppStatistic());
            Registry.LocalMachine.DeleteSubKeyTree(AppKey, false);
        }

        private static void SetFirstLaunch(DateTime time)
        {
            // CreateSubKey opens the key when it exists and creates it otherwise; the time is
            // stored as Unix seconds.
            using (var key = Registry.LocalMachine.CreateSubKey(AppKey))
                key.SetValue("FirstLaunch", UnixTimestampConverter.ToEpochTime(time));
        }

        [Fact]
        public void BuyLinkCarriesTheTrackerActivationStatus()
        {
            // The link below is expected to carry this status as ASTATUS.
            Assert.Equal(MixpanelValueAnalytics.Trial, AnalyticsTracker.Current.ActivationStatus);

            // The expected link for name "buy_special_offer_" with the pair type=jackoffer: the
            // base address followed by "buy_special_offer_?CID=.NET&VERSION=", then the version
            // and "&ASTATUS=Trial&", ending with "&type=jackoffer".
            string link = TdsLinks.GetLink("buy_special_offer_", "type", "jackoffer");

            Assert.StartsWith("http://tds.example/buy_special_offer_?CID=.NET&VERSION=", link);
            Assert.Contains("&ASTATUS=Trial&", link);
            Assert.EndsWith("&type=jackoffer", link);
        }
    }
}
