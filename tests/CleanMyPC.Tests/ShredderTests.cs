/*
 * Runs FullFileRemover on real temp files. One test checks that a file's bytes are overwritten on
 * disk before the file is removed, and that progress rises without going down and ends at 100. The
 * other checks that a folder tree holding a read-only file is erased, and that shredding a path
 * already gone returns false. Each test class instance has its own folder, deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Common.FileRemover;
using Xunit;

namespace CleanMyPC.Tests
{
    public class ShredderTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "shred-" + Guid.NewGuid());

        public ShredderTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void FileIsOverwrittenInPlaceThenDeleted()
        {
            string file = Path.Combine(_dir, "secret.txt");
            byte[] secret = Enumerable.Repeat((byte)'S', 200000).ToArray();
            File.WriteAllBytes(file, secret);
            // A second name for the same data shows what was left on disk once the file is gone.
            string link = Path.Combine(_dir, "link");
            // Waits for ln to exit so the link exists before the shred starts.
            Process.Start("ln", "\"" + file + "\" \"" + link + "\"").WaitForExit();

            var remover = new FullFileRemover { FilePath = file };
            var ticks = new List<double>();
            remover.ProgressTick += p => ticks.Add(p);

            Assert.True(remover.StartShredder(FullFileRemover.Method.LW_3));
            Assert.False(File.Exists(file));
            byte[] left = File.ReadAllBytes(link);
            Assert.Equal(secret.Length, left.Length);
            // Fewer than 1% of the 200000 bytes, that is under 2000, may still be 'S', so the
            // content was overwritten and not just unlinked.
            Assert.True(left.Count(b => b == (byte)'S') < secret.Length / 100);
            Assert.Equal(100, ticks.Last());
            // Comparing with a sorted copy checks that no tick is lower than the one before it.
            Assert.Equal(ticks.OrderBy(t => t), ticks);
        }

        [Fact]
        public void FolderIsErasedWithItsFilesAndAMissingPathFails()
        {
            string folder = Path.Combine(_dir, "folder");
            Directory.CreateDirectory(Path.Combine(folder, "sub", "empty"));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(folder, "sub", "b.txt"), "");
            // A read-only file inside the folder must not stop the erase.
            File.SetAttributes(Path.Combine(folder, "a.txt"), FileAttributes.ReadOnly);

            Assert.True(new FullFileRemover { FilePath = folder }.StartShredder(FullFileRemover.Method.LW_1));
            Assert.False(Directory.Exists(folder));
            // The folder is gone after the first call, so a second remover on the same path
            // reports failure.
            Assert.False(new FullFileRemover { FilePath = folder }.StartShredder(FullFileRemover.Method.LW_1));
        }
    }
}
