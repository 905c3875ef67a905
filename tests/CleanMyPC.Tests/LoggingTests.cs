/*
 * Tests the logging modules against real files. A line written through LoggersUM or LoggerCmpc
 * must reach the CMPC folder under common application data, and the zip made for sending logs must
 * hold it. The collectors must filter by name, extension and size, and the cleanup must prune a
 * family of logs by total size. Lines and prefixes carry a GUID, so each fact finds only its own
 * output in the shared folder. The zip, the temp folder and the pruned files are deleted
 * afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Alvario.Modules.Logging;
using Alvario.Modules.Logging.Helper;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace CleanMyPC.Tests
{
    public class LoggingTests
    {
        private static string LogFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CMPC"); }
        }

        [Fact]
        public void LogLineLandsInTheLogFile()
        {
            // The GUID makes the line unique, so older logs cannot satisfy the check.
            var line = "log-line-" + Guid.NewGuid();
            LoggersUM.Current.LogInfo(line);

            // Every file matching the appender's prefix is searched, whatever suffix follows it.
            var files = Directory.GetFiles(LogFolder, "ddcDebugInfoLevelRollingFileAppenderUM*.log");
            // Read through ReadShared because the logger may still hold the file open.
            Assert.Contains(files, f => ReadShared(f).Contains(line));
        }

        [Fact]
        public void ZipOfLogsHoldsTheCurrentLogFiles()
        {
            var line = "zip-line-" + Guid.NewGuid();
            LoggerCmpc.Current.LogInfo(line);

            var zipPath = new PrepareLogsToSend().GetZipLogs();

            // The zip is written under the temp folder and deleted at the end of the fact.
            Assert.StartsWith(Path.GetTempPath(), zipPath);
            using (var zip = new ZipFile(zipPath))
            {
                // Entry names use forward slashes, so the file is matched by its folder prefix
                // CMPC/ and a .log ending.
                var entry = zip.Cast<ZipEntry>().FirstOrDefault(e => e.Name.StartsWith("CMPC/java_service") && e.Name.EndsWith(".log"));
                Assert.NotNull(entry);
                using (var reader = new StreamReader(zip.GetInputStream(entry)))
                    Assert.Contains(line, reader.ReadToEnd());
            }
            File.Delete(zipPath);
        }

        [Fact]
        public void CollectorPicksOnlyItsOwnLogFilesUpToTheSizeLimit()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            File.WriteAllText(Path.Combine(dir, "java_service_1.log"), "a");
            File.WriteAllText(Path.Combine(dir, "java_service_2.txt"), "b");
            File.WriteAllText(Path.Combine(dir, "other.log"), "c");
            File.WriteAllText(Path.Combine(dir, "crash.dmp"), "d");
            using (var big = File.Create(Path.Combine(dir, "java_service_big.log")))
                big.SetLength(26 * 1024 * 1024);

            var result = new CmpcProgrammLogs().GetLogFiles(dir);

            Assert.True(result.Result);
            var names = result.OutLogs.Select(f => f.Name).ToList();
            Assert.DoesNotContain("java_service_2.txt", names);
            Assert.DoesNotContain("other.log", names);
            // Past 25 MB only the files already taken stay: one of the two matching files is left out.
            Assert.Single(names);
            // Crash dumps are collected by their own collector.
            Assert.Equal(new[] { "crash.dmp" }, new CrashProgrammLogs().GetLogFiles(dir).OutLogs.Select(f => f.Name));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void OldLogFilesArePrunedToTheFamilyLimit()
        {
            Directory.CreateDirectory(LogFolder);
            // The GUID gives this fact its own family of files inside the shared folder.
            var prefix = "ddcDebugInfoLevelRollingFileAppenderSCFFM" + Guid.NewGuid().ToString("N");
            var tiny = Path.Combine(LogFolder, prefix + "_tiny.log");
            File.WriteAllText(tiny, "x");
            // Six files of 11 MB each, next to the one-byte file.
            for (int i = 0; i < 6; i++)
                using (var f = File.Create(Path.Combine(LogFolder, prefix + "_" + i + ".log")))
                    f.SetLength(11 * 1024 * 1024);

            LoggerSetup.CleanupLogsScffm();

            // The one-byte file is removed as well as the files past the limit.
            Assert.False(File.Exists(tiny));
            var left = Directory.GetFiles(LogFolder, prefix + "*");
            // 11 MB each: the fifth file takes the family past 50 MB, so it and the sixth go.
            Assert.Equal(4, left.Length);
            foreach (var f in left)
                File.Delete(f);
        }

        private static string ReadShared(string path)
        {
            // Sharing ReadWrite and Delete lets the file open while the logger still holds it for
            // writing.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
