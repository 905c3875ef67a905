/*
 * Runs an update dialog for a feed of update items, one window at a time through GetWindow. On
 * construction it builds a header from the item labels and starts a background thread. That thread
 * fetches or trims each item's release notes and loads the resulting HTML page into the
 * ReleaseNotes browser. Install swaps the action buttons for a progress bar and downloads every
 * enclosure on another thread, one at a time, into the temp folder. When the last download
 * completes, the UI thread checks each file's DSA signature and then installs. Database files are
 * replaced, and application installers are launched before the application shuts down.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CleanMyPC.Common;
using CleanMyPC.Common.UpdateCore;
using CleanMyPC.Controls;
using CleanMyPC.Controls.Updater;
using CleanMyPC_Win;
using Common;
using Microsoft.Win32;
using Alvario.Common;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure.Base;
using MessageBox = System.Windows.MessageBox;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxButton = System.Windows.MessageBoxButton;

#endregion

namespace CleanMyPC.Windows
{
    /// <summary>
    ///     Interaction logic for UpdateWindow.xaml
    /// </summary>
    public partial class UpdateWindow : CleanMyPcWindowBase
    {
        #region Events

        public event WebBrowserNavigatingEventHandler Navigating;

        #endregion

        #region Fields

        /// <summary>
        /// The feed this window shows; null is allowed and reads as no items.
        /// </summary>
        private CmmXMLRss _rss;
        /// <summary>
        /// One release-note HTML fragment per feed item, in item order; sized in the constructor
        /// from the feed's item count.
        /// </summary>
        private string[] notes;
        /// <summary>
        /// Shared index into notes, used by BuildReleaseNotes for filling and then reset for
        /// reading back.
        /// </summary>
        private int _counter = 0;
        /// <summary>
        /// Progress bar shown in place of the action buttons once Install is clicked; also receives
        /// the cancel/install clicks.
        /// </summary>
        private ActionProgressBar apb;
        /// <summary>
        /// Helper for the download in progress, kept so that suspend, resume and cancel reach the
        /// current transfer; set to null after each successful completion.
        /// </summary>
        private InternetHelper internetHelper;
        /// <summary>
        /// Set by a confirmed cancel or the first failed download; DownloadFiles checks it after
        /// each file to stop and clean up.
        /// </summary>
        private bool isCanceled = false;
        /// <summary>
        /// Set once any database replacement succeeds and stays set until an install pass closes
        /// the window.
        /// </summary>
        private bool fileReplaced = false;
        private Thread _downloadThread;
        /// <summary>
        /// The single window handed out by GetWindow.
        /// </summary>
        static UpdateWindow _window = null;
        /// <summary>
        /// Temp path and feed item of the file being downloaded now, written by DownloadFiles and
        /// read by the completion handler.
        /// </summary>
        private string _currentFile;
        private CmmXMLItem _currentItem;
        /// <summary>
        /// Downloads still outstanding; verifying and installing start when this reaches zero.
        /// </summary>
        int _filesTodownloadCount = 0;
        /// <summary>
        /// Files downloaded so far with their enclosures, used for cleanup, verification and
        /// installation.
        /// </summary>
        List<DSAStructure> _downloadedFiles;

        #endregion

        #region Constructor

        /// <summary>
        /// Private so that callers go through GetWindow. The release-note thread starts here and
        /// writes notes, which therefore has to be allocated before it runs.
        /// </summary>
        private UpdateWindow(CmmXMLRss rss)
        {
            _rss = rss;
            notes = new string[rss == null ? 0 : rss.Items.Count];
            InitializeComponent();
            // The custom icon is set only from Windows 8.1 up, and a failure to load it is
            // ignored.
            if (global::Common.SystemProfiler.OsVersion >= OsVersion.Windows81)
                try
                {
                    var uri = new Uri("pack://application:,,,/CleanMyPC/Resources/Icons/Update16x16x32.ico",
                        UriKind.RelativeOrAbsolute);
                    Icon = BitmapFrame.Create(uri);
                }
                catch
                {
                }


            UpdateHeaderDescription.Content = string.Empty;
            // Each item contributes a label followed by ", ". The label comes from the enclosure
            // tag, or from the title when the tag is empty.
            foreach (var item in Items)
            {
                if (item.Enclosure.Tag == string.Empty)
                    UpdateHeaderDescription.Content +=
                        string.Format("{0}{1}, ", ConvertToAppOrBase(item.Title, item.Enclosure.Type),
                            string.Empty);
                else
                    UpdateHeaderDescription.Content +=
                        string.Format("{0}{1}, ", ConvertToAppOrBase(item.Enclosure.Tag, item.Enclosure.Type),
                            string.Empty);
            }

            // Drops the last ", "; a feed without items leaves the header empty.
            if (UpdateHeaderDescription.Content.ToString().Length >= 2)
                UpdateHeaderDescription.Content = UpdateHeaderDescription.Content.ToString()
                    .Substring(0, UpdateHeaderDescription.Content.ToString().Length - 2);
            // The notes may need web requests, so they are built off the UI thread and handed back
            // later through the Dispatcher.
            var buildReleaseNotesThreadStart = new ThreadStart(() =>
            {
                BuildReleaseNotes();
            });
            var thread = new Thread(buildReleaseNotesThreadStart);
            thread.Start();


            var ab = new ActionButtons();
            ab.SkipClicked += ab_SkipClicked;
            ab.InstallClicked += ab_InstallClicked;
            ab.RemindLaterClicked += ab_RemindLaterClicked;
            container.Child = ab;
        }

        #endregion

        /// <summary>
        /// The feed's items; none when the window was given no feed.
        /// </summary>
        private List<CmmXMLItem> Items
        {
            get { return _rss == null ? new List<CmmXMLItem>() : _rss.Items; }
        }

        #region Public Static Methods

        /// <summary>
        /// Returns the existing window while it is visible; in that case the rss argument is
        /// ignored. A closed or hidden window is replaced by a new one built for rss.
        /// </summary>
        public static UpdateWindow GetWindow(CmmXMLRss rss)
        {
            if (_window == null || !_window.IsVisible)
                _window = new UpdateWindow(rss);
            return _window;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Turns a label such as "Tool v1.2.3" into a display name. The text before the first "v"
        /// ("Tool ") becomes "App " when the string has two dots, giving "App v1.2.3". With one dot
        /// it becomes "Data Base " instead, so "Tool v5.1" gives "Data Base v5.1". Any other dot
        /// count, or a "v" at position 0 or absent, returns an empty string. Replace swaps every
        /// occurrence of that prefix, not only the first.
        /// </summary>
        private string ConvertToAppOrBase(string s, string type)
        {
            byte dotCount = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '.')
                    dotCount++;
            }

            int index = s.IndexOf("v");
            string startString = string.Empty;
            if (index > 0)
                startString = s.Substring(0, index);

            string ss = string.Empty;

            if (dotCount == 2 && index > 0)
                ss = s.Replace(startString, "App ");
            if (dotCount == 1 && index > 0)
                ss = s.Replace(startString, "Data Base ");
            return ss;
        }

        /// <summary>
        /// Remind later just closes the window, leaving the update for another time.
        /// </summary>
        private void ab_RemindLaterClicked(object sender, EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Downloads run on their own thread so that the window stays responsive. Progress and
        /// completion come back through the internetHelper events.
        /// </summary>
        private void ab_InstallClicked(object sender, EventArgs e)
        {
            apb = new ActionProgressBar();
            apb.CurrentState = ActionProgressBarStates.Download;
            apb.ButtonClicked += apb_ButtonClicked;
            container.Child = apb;
            var downloadFilesThreadStart = new ThreadStart(() =>
            {
                DownloadFiles();
            });
            _downloadThread = new Thread(downloadFilesThreadStart);
            _downloadThread.Start();
        }

        /// <summary>
        /// The progress bar's button means cancel while downloading and install once verified.
        /// </summary>
        private void apb_ButtonClicked(object sender, ActionProgressArgs e)
        {
            if (e.State == ActionProgressBarStates.Download)
            {
                // The transfer is paused while the question is open. A No answer resumes it; Yes,
                // or a dialog closed without an answer, cancels the transfer and closes the
                // window.
                SuspendIntrnetHelpers();
                CustomMessageWindow messageBox = new CustomMessageWindow(((App)System.Windows.Application.Current).Locale.AreYouShure,
                    UserSettings.Current.ProgramName + "ü" + ((App)System.Windows.Application.Current).Locale.UpdateCaption,
                    MessageBoxButton.YesNo, MessageBoxImage.Question);
                messageBox.Owner = this;
                bool? dialogResult = messageBox.ShowDialog();
                if (dialogResult == false)
                    ResumeInternetHelpers();
                else
                {
                    isCanceled = true;
                    CancelDownloadFile2ForInternetHelpers();
                    Close();
                }
            }
            // Mirrors Install, without saving LastTimeFinishedOk before the installer is launched.
            if (e.State == ActionProgressBarStates.Install)
            {
                bool hasBrowsers = false;
                foreach (DSAStructure item in _downloadedFiles)
                {
                    if (item.Ecnlosure.Type == "Browsers" || item.Ecnlosure.Type == string.Empty)
                    {
                        hasBrowsers = true;
                        break;
                    }
                }

                foreach (DSAStructure item in _downloadedFiles)
                {
                    if (item.Ecnlosure.Type == "DataBase")
                    {
                        if (!hasBrowsers)
                        {
                            ReplaceFile(item, false);
                            if (fileReplaced)
                                DataBaseUpdate.Installed(item.Ecnlosure);
                        }
                        else
                            ReplaceFile(item, true);
                    }
                }

                foreach (DSAStructure item in _downloadedFiles)
                {
                    if (item.Ecnlosure.Type == "Browsers" || item.Ecnlosure.Type == string.Empty)
                    {
                        RegistryHelper helper = new RegistryHelper();
                        RegistryKey uninstallKey = null;
                        string specialValue = string.Empty;
                        try
                        {
                            uninstallKey = helper.rkHKLM.OpenSubKey(Installer._UninstallRegistryKey, true);
                            if (uninstallKey != null)
                            {
                                specialValue = Convert.ToString(uninstallKey.GetValue(Installer._SystemGUIDx86));
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(DateTime.Now, "error in reps helper");
                        }

                        Process process = null;
                        if (!string.IsNullOrEmpty(specialValue))
                            process = new Process
                            {
                                StartInfo = new ProcessStartInfo(item.FilePath)
                                {
                                    Arguments = string.Format(@"/i ""{0}"" ""PRODUCT=1""", specialValue.Replace("\"", string.Empty))
                                }
                            };
                        else
                            process = new Process
                            {
                                StartInfo = new ProcessStartInfo(item.FilePath) {Arguments = "/Silent"}
                            };

                        bool processResult = HelpfulClass.SafeStartProcess(process);
                        System.Windows.Application.Current.Shutdown();
                    }
                }

                if (fileReplaced)
                {
                    fileReplaced = false;

                    Close();
                }
            }
        }

        /// <summary>
        /// Called on the UI thread after verification. Application packages (type "Browsers" or no
        /// type) are looked for first, because their presence changes how database files are
        /// placed.
        /// </summary>
        private void Install()
        {
            bool hasBrowsers = false;
            foreach (DSAStructure item in _downloadedFiles)
            {
                if (item.Ecnlosure.Type == "Browsers" || item.Ecnlosure.Type == string.Empty)
                {
                    hasBrowsers = true;
                    break;
                }
            }

            foreach (DSAStructure item in _downloadedFiles)
            {
                // With no application package, a database file replaces the live one and is
                // recorded as installed only if the replacement worked. Otherwise it is written to
                // the temp database location.
                if (item.Ecnlosure.Type == "DataBase")
                {
                    if (!hasBrowsers)
                    {
                        ReplaceFile(item, false);
                        if (fileReplaced)
                            DataBaseUpdate.Installed(item.Ecnlosure);
                    }
                    else
                        ReplaceFile(item, true);
                }
            }

            foreach (DSAStructure item in _downloadedFiles)
            {
                // A value read from the HKLM uninstall key selects the launch arguments. If the
                // value is present, the package is run with "/i" and that value (quotes stripped)
                // plus PRODUCT=1; otherwise it runs with "/Silent". A registry failure is only
                // logged and falls back to "/Silent".
                if (item.Ecnlosure.Type == "Browsers" || item.Ecnlosure.Type == string.Empty)
                {
                    RegistryHelper helper = new RegistryHelper();
                    RegistryKey uninstallKey = null;
                    string specialValue = string.Empty;
                    try
                    {
                        uninstallKey = helper.rkHKLM.OpenSubKey(Installer._UninstallRegistryKey, true);
                        if (uninstallKey != null)
                        {
                            specialValue = Convert.ToString(uninstallKey.GetValue(Installer._SystemGUIDx86));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(DateTime.Now, "error in reps helper");
                    }

                    Process process = null;
                    if (!string.IsNullOrEmpty(specialValue))
                        process = new Process
                        {
                            StartInfo = new ProcessStartInfo(item.FilePath)
                            {
                                Arguments = string.Format(@"/i ""{0}"" ""PRODUCT=1""", specialValue.Replace("\"", string.Empty))
                            }
                        };
                    else
                        process = new Process
                        {
                            StartInfo = new ProcessStartInfo(item.FilePath) {Arguments = "/Silent"}
                        };


                    // Saved before the installer starts and the application shuts down, so the
                    // flag reaches disk first; save errors are ignored.
                    try
                    {
                        UserSettings.Current.LastTimeFinishedOk = true;
                        UserSettings.Current.Save();
                    }
                    catch
                    {
                    }

                    bool processResult = HelpfulClass.SafeStartProcess(process);
                    System.Windows.Application.Current.Shutdown();
                }
            }

            // A database-only update ends here: the flag is reset and the window closes.
            if (fileReplaced)
            {
                fileReplaced = false;

                Close();
            }
        }

        private void CancelDownloadFile2ForInternetHelpers()
        {
            internetHelper?.CancelDownloadFile2();
        }

        private void ResumeInternetHelpers()
        {
            internetHelper?.Resume();
        }

        private void SuspendIntrnetHelpers()
        {
            internetHelper?.Suspend();
        }

        /// <summary>
        /// The directory is used only in the error message. If the replacement throws and the user
        /// agrees to retry, the same replacement is tried again, recursively, for as long as the
        /// user keeps agreeing.
        /// </summary>
        private void ReplaceFile(DSAStructure item, bool makeTempFile)
        {
            string dir = string.Empty;
            if (!makeTempFile)
                dir = UserSettings.PathToXmlBase;
            else
                dir = UserSettings.PathToTempXmlBase;

            try
            {
                if (DataBaseUpdate.Replace(item, makeTempFile))
                    fileReplaced = true;
            }
            catch (Exception ex)
            {
                bool r = CleanMyPC.Common.MessageManager.ShowMessage(MessageTypes.UpdateErrorCouldNotReplaceFile, System.Windows.Application.Current.MainWindow, dir);
                if (r)
                    ReplaceFile(item, makeTempFile);
            }
        }

        private void ab_SkipClicked(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Rewinds the stream, reads it all, then takes the trimmed text between "&lt;body&gt;" and
        /// "&lt;/body&gt;"; 6 is the length of "&lt;body&gt;". When Substring throws, for example
        /// with no closing tag, the result stays empty. A null stream also gives an empty string.
        /// </summary>
        string GetBody(Stream htmlText)
        {
            if (htmlText == null)
                return string.Empty;
            string body = string.Empty;
            long i = htmlText.Seek(0, SeekOrigin.Begin);
            StreamReader r = new StreamReader(htmlText);
            string s = r.ReadToEnd();
            r.Close();
            int start = s.IndexOf("<body>");
            int end = s.IndexOf("</body>");
            try
            {
                body = s.Substring(start + 6, end - start - 6).Trim();
            }
            catch
            {
            }

            return body;
        }

        void BuildReleaseNotes()
        {
            foreach (CmmXMLItem item in Items)
            {
                if (item.Description.IndexOf("http://") >= 0)
                {
                    InternetHelper ih = new InternetHelper();
                    Stream s = ih.SendGETRequestWithResponseNonThread(item.Description);
                    notes[_counter] = GetBody(s);
                    _counter++;
                }
                else
                {
                    notes[_counter] = item.Description.Trim();
                    _counter++;
                }
            }

            MemoryStream ms = new MemoryStream();
            StreamWriter w = new StreamWriter(ms);
            // Rewinds the shared index so that notes are read back in the same order as the items
            // below.
            _counter = 0;
            w.Write(@"<html><head> <style type=""text/css"">body { width: 350px; }body, p { font-family: Tahoma; font-size: 10pt; }li { font-family: Tahoma; font-size: 10pt; } a {text-decoration: none;color: #4682B4;} a:hover {text-decoration:underline;}</style><title></title></head><body> ");
            foreach (CmmXMLItem item in Items)
            {
                if (item.Enclosure.Tag==string.Empty) 
                w.Write(string.Format("<p><b>{0}</b></p>", ConvertToAppOrBase(item.Title, item.Enclosure.Type)));
                else
                    w.Write(string.Format("<p><b>{0}</b></p>", ConvertToAppOrBase(item.Enclosure.Tag, item.Enclosure.Type)));
                w.Write(notes[_counter]);
                _counter++;
            }

            w.Write("</body></html>");
            w.Flush();
            // The stream must be at position 0 before the browser reads it. Control of the browser
            // is passed to the UI thread, because this method runs elsewhere.
            long p = ms.Seek(0, SeekOrigin.Begin);
            DispatcherOperation op = Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart) delegate
            {
                ReleaseNotes.DocumentStream = ms;
                // Every link click is cancelled in the embedded browser and opened externally
                // instead; a message is shown if no default browser can open it.
                ReleaseNotes.Navigating += (o, e) =>
                {
                    e.Cancel = true;
                    if (!global::Common.HelpfulClass.SafeStartBrowserLink(e.Url.ToString()))
                    {
                        bool r = CleanMyPC.Common.MessageManager.ShowMessage(CleanMyPC.Common.MessageTypes.DefaultBrowserIsNotSet, this);
                    }
                };
            });
        }

        /// <summary>
        /// Runs on the download thread, one item at a time. The handler fires before DownloadFile2
        /// returns, so _currentFile and _currentItem still describe this file. For example,
        /// ".../db.xml" is saved as %Temp%\ plus the first 8 characters of a new GUID, then
        /// "db.xml". The GUID prefix keeps repeated downloads of the same name apart.
        /// </summary>
        private void DownloadFiles()
        {
            _filesTodownloadCount = Items.Count;
            _downloadedFiles = new List<DSAStructure>();
            foreach (CmmXMLItem item in Items)
            {
                int index = item.Enclosure.URL.LastIndexOf(@"/");
                string fileNameFromUpdateServer = item.Enclosure.URL.Substring(index + 1,
                    item.Enclosure.URL.Length - index - 1);
                _currentFile = Environment.GetEnvironmentVariable(@"Temp") + @"\" +
                               Guid.NewGuid().ToString().Substring(0, 8) + fileNameFromUpdateServer;
                _currentItem = item;
                DownloadFile(item.Enclosure.URL);
                // After a cancel, the files already downloaded are deleted, with delete errors
                // ignored, and the remaining items are skipped.
                if (isCanceled)
                {
                    foreach (var file in _downloadedFiles)
                    {
                        try
                        {
                            File.Delete(file.FilePath);
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// A fresh helper per file, stored in the field so that the window's suspend, resume and
        /// cancel act on this transfer.
        /// </summary>
        private void DownloadFile(string requestFile)
        {
            internetHelper = new InternetHelper();
            this.internetHelper.DownloadProgressChanged2 += internetHelper_DownloadProgressChanged2;
            this.internetHelper.DownloadFileCompleted2 += internetHelper_DownloadFileCompleted2;
            internetHelper.DownloadFile2(requestFile, _currentFile);
        }

        void internetHelper_DownloadFileCompleted2(object sender, DownloadFileCompletedEventArgs e)
        {
            // Only the first failure reacts: it cancels, then shows the no-internet message and
            // closes on the UI thread. Invoke waits for that to finish.
            if (!e.DownloadResult && !isCanceled)
            {
                isCanceled = true;
                this.CancelDownloadFile2ForInternetHelpers();
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    bool r = CleanMyPC.Common.MessageManager.ShowMessage(CleanMyPC.Common.MessageTypes.ThereIsNoInternet, this);
                    this.Close();
                }));
            }
            else
            {
                _filesTodownloadCount--;
                internetHelper = null;
                // The file just downloaded belongs to the item being downloaded (DownloadFile2
                // returns after this handler), not to every item whose file name it contains.
                DSAStructure newItem = new DSAStructure();
                newItem.FilePath = _currentFile;
                newItem.Ecnlosure = _currentItem.Enclosure;
                _downloadedFiles.Add(newItem);

                // When the count reaches zero, every item has been downloaded. Verification and
                // install then run on the UI thread, because they drive the progress bar and
                // dialogs.
                if (_filesTodownloadCount == 0)
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        apb.CurrentState = ActionProgressBarStates.Verifying;
                        bool verified = Verify();
                        if (verified)
                        {
                            apb.CurrentState = ActionProgressBarStates.Install;
                            Install();
                        }
                        else
                        {
                            bool r = CleanMyPC.Common.MessageManager.ShowMessage(CleanMyPC.Common.MessageTypes.UpdateErrorVerifyFailed, this);
                            this.Close();
                        }
                    }));
            }
        }

        void internetHelper_DownloadProgressChanged2(object sender, DownloadProgressChangedEventArgs2 e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
            {
                // Progress as a percentage of the whole file; for example 512 of 2048 bytes sets
                // 25.
                apb.ProgressValue = ((100 * e.Downloaded) / (e.TotalDownload));
            }));
        }

        /// <summary>
        /// Passes only if every downloaded file's DSA signature matches its enclosure's. After the
        /// first failure, &amp;&amp; skips checking the rest. An empty list counts as verified.
        /// </summary>
        private bool Verify()
        {
            bool verified = true;
            foreach (DSAStructure file in _downloadedFiles)
            {
                verified = verified &&
                           DSAVerifier.Validate(file.FilePath, file.Ecnlosure.DsaSignature);
            }

            return verified;
        }

        #endregion


        private void CleanMyPcWindowBase_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }
    }
}
