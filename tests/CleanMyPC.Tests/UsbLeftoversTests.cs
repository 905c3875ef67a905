using System;
using System.IO;
using System.Linq;
using System.Threading;
using Alvario.Common.DeviceUtilities;
using Xunit;

namespace CleanMyPC.Tests
{
    public class UsbLeftoversTests
    {
        [Fact]
        public void LeftoversOnTheDriveAreFoundAndCleaned()
        {
            // A folder stands for the drive.
            var drive = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cmpc-usb-" + Guid.NewGuid())).FullName;
            try
            {
                Directory.CreateDirectory(Path.Combine(drive, "Photos", ".Trashes"));
                Directory.CreateDirectory(Path.Combine(drive, ".Trashes", "501"));
                File.WriteAllText(Path.Combine(drive, ".Trashes", "501", "old.jpg"), "12345");
                File.WriteAllText(Path.Combine(drive, ".DS_Store"), "123");
                File.WriteAllText(Path.Combine(drive, "Photos", "._a.jpg"), "12");
                File.WriteAllText(Path.Combine(drive, "Photos", "a.jpg"), "1234567");
                // "._img" is no folder of "._img.jpg": both are found and removed.
                File.WriteAllText(Path.Combine(drive, "Photos", "._img"), "1");
                File.WriteAllText(Path.Combine(drive, "Photos", "._img.jpg"), "1234");

                var manager = new UsbDeviceManager();
                var scanned = new ManualResetEventSlim();
                manager.ScanComplete += m => scanned.Set();
                manager.StartScan("USB\\1", drive);
                Assert.True(scanned.Wait(30000));

                Assert.Equal("USB\\1", manager.PnpId);
                Assert.Equal(5, manager.UsbLeftovers.Count);
                Assert.Equal(15, manager.TrashSize);

                var cleaned = new ManualResetEventSlim();
                long cleanedSize = 0;
                int count = 0;
                bool denied = true;
                manager.CleanFinished = (size, number, limitationDenied, securityDenied) =>
                {
                    cleanedSize = size;
                    count = number;
                    denied = limitationDenied;
                    cleaned.Set();
                };
                manager.StartClean();
                Assert.True(cleaned.Wait(30000));

                Assert.Equal(15, cleanedSize);
                Assert.Equal(5, count);
                Assert.False(denied);
                // Only the root's .Trashes is a leftover; the one in a folder stays.
                Assert.Equal(new[] { Path.Combine(drive, "Photos"), Path.Combine(drive, "Photos", ".Trashes"), Path.Combine(drive, "Photos", "a.jpg") },
                    Directory.GetFileSystemEntries(drive, "*", SearchOption.AllDirectories).OrderBy(p => p));
            }
            finally
            {
                Directory.Delete(drive, true);
            }
        }

        [Fact]
        public void CancelledScanAndCleanStillReportTheirEnd()
        {
            var drive = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cmpc-usb-" + Guid.NewGuid())).FullName;
            try
            {
                File.WriteAllText(Path.Combine(drive, ".DS_Store"), "123");
                File.WriteAllText(Path.Combine(drive, "._a.jpg"), "12");
                var manager = new UsbDeviceManager();
                var scanned = new ManualResetEventSlim();
                manager.ScanComplete += m => scanned.Set();
                manager.StartScan("USB\\1", drive);
                manager.CancelScan();
                Assert.True(scanned.Wait(30000));
                Assert.Equal("USB\\1", manager.PnpId);

                scanned.Reset();
                manager.StartScan("USB\\1", drive);
                Assert.True(scanned.Wait(30000));
                var cleaned = new ManualResetEventSlim();
                bool denied = false;
                manager.CleanFinished = (size, number, limitationDenied, securityDenied) =>
                {
                    denied = limitationDenied;
                    cleaned.Set();
                };
                // Cancelled after the first of the two items.
                manager.CleanProgressChanged = percent => manager.CancelClean();
                manager.StartClean();
                Assert.True(cleaned.Wait(30000));
                Assert.True(denied);
                Assert.Single(Directory.GetFiles(drive));
            }
            finally
            {
                Directory.Delete(drive, true);
            }
        }
    }
}
