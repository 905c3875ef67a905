using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Common.Helper;
using Alvario.Common.Uninstall.Leftovers;
using Alvario.Infrastructure.DeviceUtilities.Interfaces;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Infrastructure.Uninstall.Leftovers;
using Alvario.UI.WF.Helper;

namespace Alvario.Common.DeviceUtilities
{
    /// <summary>
    /// Scans a drive for leftovers from the bundled definition, keeps the found items and their
    /// total size, and removes them on a background task.
    /// </summary>
    public class UsbDeviceManager : IUsbDeviceManager
    {
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public UsbDeviceManager()
        {
            TrashSize = 0;
            UsbLeftovers = new List<UsbLeftoversModel>();
        }

        public delegate void ScanCompleteHandler(UsbDeviceManager usbDeviceManager);

        public Action<double> CleanProgressChanged;

        public event ScanCompleteHandler ScanComplete;

        public delegate void CleanFinishedWithItemsNumberAction(long cleanedSize, int numberOfCleanedItems, bool limitationDenied, bool securityDenied);

        public CleanFinishedWithItemsNumberAction CleanFinished;

        public void StartScan(string pnpId, string driveName)
        {
            // Each scan gets a fresh token, so an earlier cancel does not stop it; CancelScan and
            // CancelClean both cancel whichever run started last.
            _cancellationTokenSource = new CancellationTokenSource();

            Task.Factory.StartNew(() =>
              {
                  // An empty drive name skips the scan and ends with zero size and an empty list.
                  return string.IsNullOrEmpty(driveName) ? null : StartScan(driveName, _cancellationTokenSource.Token);
              }).ContinueWith(result =>
              {
                  // PnpId is stored on every completion, including when nothing was scanned.
                  PnpId = pnpId;
                  if (result.Status == TaskStatus.RanToCompletion && result.Result != null)
                  {
                      TrashSize = result.Result.Item3;
                      UsbLeftovers = result.Result.Item2;
                  }
                  else
                  {
                      TrashSize = 0;
                      UsbLeftovers = new List<UsbLeftoversModel>();
                  }
                  // Raised from a task continuation, so handlers may run off the caller's thread.
                  if (ScanComplete != null)
                      ScanComplete(this);
              });
        }

        public void CancelScan()
        {
            _cancellationTokenSource.Cancel();
        }

        public void CancelClean()
        {
            _cancellationTokenSource.Cancel();
        }

        public string[] GetRemovedDriverLoaded(string driverLoad)
        {
            if (string.IsNullOrEmpty(driverLoad))
                return null;

            var result = new string[2];

            try
            {
                // Backslashes and single quotes are escaped so the partition ID fits inside the
                // quoted WQL string.
                var partSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskPartition Where DeviceID = '" + driverLoad.Replace(@"\", @"\\").Replace("'", @"\'") + "'");
                foreach (ManagementObject drive in partSearcher.Get())
                {
                    result[0] = drive["DeviceID"].ToString();
                    // Goes from partition to logical disk to physical drive; the first drive found
                    // ends the search.
                    foreach (ManagementBaseObject wmLinkObject in drive.GetRelated("Win32_LogicalDisk"))
                    {
                        foreach (ManagementBaseObject wmObject in ((ManagementObject)wmLinkObject).GetRelated("Win32_DiskDrive"))
                        {
                            // Result holds the partition DeviceID and the drive's PNPDeviceID with
                            // a trailing backslash. Null comes back on empty input, when nothing
                            // matches, or when WMI throws.
                            result[1] = wmObject["PNPDeviceID"].ToString() + @"\";
                            return result;
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public void StartClean()
        {
            _cancellationTokenSource = new CancellationTokenSource();

            Task.Factory.StartNew(() => StartClean(UsbLeftovers, _cancellationTokenSource.Token)).ContinueWith(result =>
            {
                // A cancelled or failed clean has no result and reports nothing cleaned.
                if (result.Status == TaskStatus.RanToCompletion)
                {
                    if (CleanFinished != null)
                        CleanFinished.Invoke(result.Result.Item3, result.Result.Item1, result.Result.Item2, true);
                }
                else
                {
                    if (CleanFinished != null)
                        CleanFinished.Invoke(0, 0, true, true);
                }
            });
        }

        public string PnpId { get; set; }

        public long TrashSize { get; set; }

        public List<UsbLeftoversModel> UsbLeftovers { get; set; }

        private Tuple<int, bool, long> StartClean(List<UsbLeftoversModel> leftovers, CancellationToken cancellationToken)
        {
            var limitationDenied = false;
            var numberOfCleanedItems = 0;
            var cleanedSize = 0L;
            foreach (var item in leftovers)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Counts every item attempted, including those whose removal failed.
                numberOfCleanedItems++;
                if (!item.Remove())
                    limitationDenied = true;
                else
                    cleanedSize += item.Size;

                // Integer percent of items handled, e.g. 3 of 8 gives 37. The loop body never runs
                // on an empty list, so the division never sees a zero count.
                var operationPercents = 100*numberOfCleanedItems/leftovers.Count;
                if (CleanProgressChanged != null)
                    CleanProgressChanged.Invoke(operationPercents);
            }

            // Always reports 100 at the end, including when there was nothing to clean.
            if (CleanProgressChanged != null)
                CleanProgressChanged.Invoke(100);

            return new Tuple<int, bool, long>(numberOfCleanedItems, limitationDenied, cleanedSize);
        }

        private Tuple<string, List<UsbLeftoversModel>, long> StartScan(string driveName, CancellationToken cancellationToken)
        {
            var deviceLeftovers = XmlHelper.ReadFromXmlResources<UsbDeviceLeftovers>(ResourcesHelper.Instance.DeviceLeftoversXml);

            var usbLeftoversModels = new List<UsbLeftoversModel>();
            var list = new List<ILeftoverItemModel>();

            foreach (var deviceLeftover in deviceLeftovers.Files)
            {
                foreach (var fileInfo in GetFilesList(driveName, deviceLeftover.Path, deviceLeftover.SearchOption, cancellationToken))
                {
                    list.Add(fileInfo);
                }
            }
            cancellationToken.ThrowIfCancellationRequested();
            foreach (var deviceLeftover in deviceLeftovers.Directories)
            {
                foreach (var info in GetFoldersList(driveName, deviceLeftover.Path, deviceLeftover.SearchOption, cancellationToken))
                {
                    list.Add(info);
                }
            }
            cancellationToken.ThrowIfCancellationRequested();
            foreach (var resultList in GetRootItems(list))
            {
                // Only the head of each group becomes a model, so a removed folder takes its
                // matched children with it and they are not listed or counted a second time.
                usbLeftoversModels.Add(AddChild(resultList.OrderBy(it => it.Id.Length).First()));
            }
            cancellationToken.ThrowIfCancellationRequested();
            // Sums group heads only, so a file inside a matched folder is not counted on top of
            // that folder's size.
            var scanSize = usbLeftoversModels.Sum(item => item.Size);

            return new Tuple<string, List<UsbLeftoversModel>, long>(driveName, usbLeftoversModels, scanSize);
        }

        private UsbLeftoversModel AddChild(ILeftoverItemModel path)
        {
            try
            {
                // A file is tried before a folder; null is returned when neither exists or the
                // lookup throws.
                var fileInfo = new FileInfo(path.Path);
                if (fileInfo.Exists)
                    return new UsbLeftoversModel(TrashType.File, fileInfo);
                var directoryInfo = new DirectoryInfo(path.Path);
                if (directoryInfo.Exists)
                    return new UsbLeftoversModel(TrashType.Directory, directoryInfo);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Groups items so nested hits collapse into their shortest-Id ancestor. Items are ordered
        /// by Id length, the shortest remaining Id heads a group, and every item at or under it
        /// joins that group; the loop repeats on what is left. Example: "E:\a",
        /// "E:\a\x.tmp", "E:\b" yield { "E:\a", "E:\a\x.tmp" } and then { "E:\b" }. An item joins when
        /// its Id is the head's or starts with the head's and a directory separator, so "E:\._a"
        /// does not take "E:\._a.jpg".
        /// </summary>
        private IEnumerable<IEnumerable<ILeftoverItemModel>> GetRootItems(IEnumerable<ILeftoverItemModel> resultList)
        {
            var result = resultList.OrderBy(item => item.Id.Length).ToList();
            while (result.Any())
            {
                var firstItem = result.FirstOrDefault();
                if (firstItem == null)
                    continue;
                var fileSystemInfoModels = result.Where(item => item.Id == firstItem.Id || item.Id.StartsWith(firstItem.Id + Path.DirectorySeparatorChar)).ToList();
                yield return fileSystemInfoModels;
                result = result.Except(fileSystemInfoModels).ToList();
            }
        }

        private IEnumerable<ILeftoverItemModel> GetFilesList(string rootFolderPath
            , string searchPattern
            , SearchOption searchOption
            , CancellationToken cancellationToken)
        {
            // Breadth-first walk by hand, so a folder that cannot be opened or listed is skipped
            // and the rest of the drive is still searched.
            var pending = new Queue<string>();
            pending.Enqueue(rootFolderPath);
            DirectoryInfo directory = null;
            while (pending.Count > 0)
            {
                cancellationToken.ThrowIfCancellationRequested();

                try
                {
                    directory = new DirectoryInfo(pending.Dequeue());
                }
                catch
                {
                }

                if (directory == null)
                    continue;

                if (!directory.Exists)
                    continue;

                IEnumerable<FileInfo> fileInfoList;

                try
                {
                    // The definition's Path acts as a file-name pattern tried in every visited
                    // folder, not as a fixed path.
                    fileInfoList = directory.GetFiles(searchPattern);
                }
                catch
                {
                    continue;
                }
                foreach (var fileInfo in fileInfoList)
                {
                    LeftoverItemModel model = null;
                    try
                    {
                        model = new LeftoverItemModel(fileInfo.FullName, fileInfo.FullName, false, null);
                    }
                    catch
                    {
                    }
                    if (model == null)
                        continue;
                    yield return model;
                }

                // Without AllDirectories only the drive root is searched.
                if (searchOption != SearchOption.AllDirectories) continue;
                {
                    IEnumerable<DirectoryInfo> directoryInfoList;
                    try
                    {
                        directoryInfoList = directory.GetDirectories();
                    }
                    catch
                    {
                        continue;
                    }
                    foreach (var dir in directoryInfoList)
                    {
                        try
                        {
                            pending.Enqueue(dir.FullName);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        private IEnumerable<ILeftoverItemModel> GetFoldersList(string rootFolderPath
            , string searchPattern
            , SearchOption searchOption
            , CancellationToken cancellationToken)
        {
            var pending = new Queue<string>();
            pending.Enqueue(rootFolderPath);
            DirectoryInfo directory = null;
            while (pending.Count > 0)
            {
                cancellationToken.ThrowIfCancellationRequested();

                try
                {
                    directory = new DirectoryInfo(pending.Dequeue());
                }
                catch
                {
                }

                if (directory == null)
                    continue;

                if (!directory.Exists)
                    continue;

                IEnumerable<DirectoryInfo> directoryInfoList;

                try
                {
                    // A matched folder is also queued below when recursing, so matches nested
                    // inside it are found too; grouping later folds them into it.
                    directoryInfoList = directory.GetDirectories(searchPattern);
                }
                catch
                {
                    continue;
                }

                foreach (var info in directoryInfoList)
                {
                    LeftoverItemModel model = null;
                    try
                    {
                        model = new LeftoverItemModel(info.FullName, info.FullName, false, null);
                    }
                    catch
                    {
                    }
                    if (model == null)
                        continue;
                    yield return model;
                }

                if (searchOption != SearchOption.AllDirectories) continue;
                {
                    try
                    {
                        directoryInfoList = directory.GetDirectories();
                    }
                    catch
                    {
                        continue;
                    }
                    foreach (var dir in directoryInfoList)
                    {
                        try
                        {
                            pending.Enqueue(dir.FullName);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }
}
