/*
 * Tests the update path end to end: a feed served over HTTP from a temporary folder is parsed into
 * items and enclosures, files are downloaded through InternetHelper's progress and completion
 * events, and DSAVerifier checks each download against a signature from a fresh DSA key. The
 * constructor writes the two payload files before the feed, because Item reads and signs their
 * bytes while building each enclosure. The verifier reads its public key from static fields split
 * over three feed classes, so UseTestKey changes state shared with every other test; the saved
 * values are restored in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using CleanMyPC.Common.UpdateCore;
using CleanMyPC.Stubs;
using Xunit;

namespace CleanMyPC.Tests
{
    public class UpdateTests : IDisposable
    {
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly UpdateServerStandIn _server;
        private readonly DSACryptoServiceProvider _key = new DSACryptoServiceProvider();
        /// <summary>
        /// Captures the static key parts at construction so Dispose can restore them; without this,
        /// later tests would run with this test's key.
        /// </summary>
        private readonly string _k1 = CmmXMLEnclosure.k1, _k2 = CmmXMLItem.k2, _k3 = CmmXMLRss.k3;
        private readonly Dictionary<string, string> _signatures = new Dictionary<string, string>();

        public UpdateTests()
        {
            _server = new UpdateServerStandIn(_folder);
            File.WriteAllBytes(Path.Combine(_folder, "setup.exe"), new byte[20000]);
            File.WriteAllText(Path.Combine(_folder, "programbase.xml"), "<base version=\"5.1\" />");
            File.WriteAllText(Path.Combine(_folder, "update.xml"),
                "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Updates</title><link>" + _server.BaseUrl +
                "</link><description>Feed</description><language>en</language>" +
                Item("Program v1.2.3", "setup.exe", "Browsers", "1.2.3", "") +
                Item("Base v5.1", "programbase.xml", "DataBase", "5.1", " tag=\"Data v5.1\"") + "</channel></rss>");
        }

        private string Item(string title, string file, string type, string version, string more)
        {
            // Signs the file's current bytes and keeps the base64 signature for assertions, so the
            // file must exist and stay unchanged until the test checks it.
            _signatures[file] = Convert.ToBase64String(_key.SignData(File.ReadAllBytes(Path.Combine(_folder, file))));
            return "<item><title>" + title + "</title><pubDate>Mon, 01 Jun 2015 10:00:00 GMT</pubDate><description>Notes</description>" +
                   "<enclosure url=\"" + _server.BaseUrl + file + "\" length=\"" + new FileInfo(Path.Combine(_folder, file)).Length + "\" type=\"" + type +
                   "\" version=\"" + version + "\" dsaSignature=\"" + _signatures[file] + "\"" + more + " /></item>";
        }

        public void Dispose()
        {
            CmmXMLEnclosure.k1 = _k1;
            CmmXMLItem.k2 = _k2;
            CmmXMLRss.k3 = _k3;
            _server.Dispose();
            Directory.Delete(_folder, true);
        }

        private void UseTestKey()
        {
            // The verifier takes the public key from the three parts the feed classes hold.
            string xml = _key.ToXmlString(false);
            // The last part takes the remainder, so the three parts always join back into the full
            // string; for a length of 301, third is 100 and the parts cover 0–99, 100–199 and
            // 200–300.
            int third = xml.Length / 3;
            CmmXMLEnclosure.k1 = xml.Substring(0, third);
            CmmXMLItem.k2 = xml.Substring(third, third);
            CmmXMLRss.k3 = xml.Substring(2 * third);
        }

        private string Download(InternetHelper helper, string url, out bool result)
        {
            // Each download gets its own name inside the temporary folder, so Dispose removes it
            // with the rest.
            string path = Path.Combine(_folder, Guid.NewGuid().ToString("N"));
            bool done = false;
            // The result is read right after DownloadFile2 returns, so it is true only if the
            // completion event has already reported success by then.
            helper.DownloadFileCompleted2 += (s, e) => done = e.DownloadResult;
            helper.DownloadFile2(url, path);
            result = done;
            return path;
        }

        [Fact]
        public void FeedFromTheServerGivesItemsAndEnclosures()
        {
            var rss = new CmmXMLRss(new InternetHelper().SendGETRequestWithResponseNonThread(_server.BaseUrl + "update.xml"));

            Assert.Equal("Updates", rss.Title);
            Assert.Equal(2, rss.Items.Count);
            Assert.Equal("Program v1.2.3", rss.Items[0].Title);
            var program = rss.Items[0].Enclosure;
            Assert.Equal(_server.BaseUrl + "setup.exe", program.URL);
            Assert.Equal("20000", program.Length);
            Assert.Equal("Browsers", program.Type);
            Assert.Equal("1.2.3", program.Version);
            // The first item has no tag attribute, and its Tag comes back empty rather than null.
            Assert.Equal(string.Empty, program.Tag);
            Assert.Equal(_signatures["setup.exe"], program.DsaSignature);
            var dataBase = rss.Items[1].Enclosure;
            Assert.Equal("DataBase", dataBase.Type);
            Assert.Equal("5.1", dataBase.Version);
            Assert.Equal("Data v5.1", dataBase.Tag);
            // The same feed also loads from a local file path.
            Assert.Equal(2, new CmmXMLRss(Path.Combine(_folder, "update.xml")).Items.Count);
        }

        [Fact]
        public void DownloadedUpdatePassesOnlyUnchangedAndWithTheMatchingKey()
        {
            var enclosure = new CmmXMLRss(Path.Combine(_folder, "update.xml")).Items[0].Enclosure;
            var helper = new InternetHelper();
            long downloaded = 0, total = 0;
            helper.DownloadProgressChanged2 += (s, e) => { downloaded = e.Downloaded; total = e.TotalDownload; };
            bool result;
            string path = Download(helper, enclosure.URL, out result);

            Assert.True(result);
            Assert.Equal(20000, downloaded);
            Assert.Equal(20000, total);
            // The shipped key (held as placeholders) cannot be read, so nothing passes with it.
            Assert.False(DSAVerifier.Validate(path, enclosure.DsaSignature));
            UseTestKey();
            Assert.True(DSAVerifier.Validate(path, enclosure.DsaSignature));
            // One appended byte changes the signed data, so the unchanged signature must now fail.
            File.AppendAllText(path, "x");
            Assert.False(DSAVerifier.Validate(path, enclosure.DsaSignature));
        }

        [Fact]
        public void MissingFileOrCancelledSuspendedDownloadFails()
        {
            bool result;
            Download(new InternetHelper(), _server.BaseUrl + "missing.exe", out result);
            Assert.False(result);

            // Cancelling while suspended (the window's cancel dialog) must release the download.
            var helper = new InternetHelper();
            // Suspends on the first progress event, and a second thread cancels after 100 ms, so
            // the cancel arrives while the transfer is paused.
            helper.DownloadProgressChanged2 += (s, e) =>
            {
                helper.Suspend();
                new Thread(() => { Thread.Sleep(100); helper.CancelDownloadFile2(); }).Start();
            };
            string path = Download(helper, _server.BaseUrl + "setup.exe", out result);
            Assert.False(result);
            // A file shorter than the full 20000 bytes shows the transfer stopped partway.
            Assert.True(new FileInfo(path).Length < 20000);
        }
    }
}
