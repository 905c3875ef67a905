using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace Common.FileRemover
{
    /// <summary>
    /// Erases a file or a folder for good. Each file's bytes are overwritten in place as many
    /// times as the erase level says, then the file is deleted. A folder has each of its files
    /// erased that way, then the folder itself is removed.
    /// </summary>
    public class FullFileRemover
    {
        /// <summary>
        /// The erase level: the number is the count of overwrite passes.
        /// </summary>
        public enum Method
        {
            LW_1 = 1,
            LW_2 = 2,
            LW_3 = 3,
            LW_4 = 4
        }

        public delegate void ProgressTickHandler(double progress);

        private const int BufferSize = 64 * 1024;

        public FullFileRemover()
        {
            PauseObj = new PauseObject();
        }

        /// <summary>
        /// While paused, the overwrite waits between two blocks.
        /// </summary>
        public PauseObject PauseObj { get; private set; }

        /// <summary>
        /// Raised as the work goes on, with the share done so far, from 0 to 100.
        /// </summary>
        public event ProgressTickHandler ProgressTick;

        /// <summary>
        /// The file or folder to erase.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Returns false when the path does not exist or some file could not be overwritten or
        /// deleted. A folder is removed only when all its files were erased.
        /// </summary>
        public bool StartShredder(Method method)
        {
            int passes = (int)method;
            if (File.Exists(FilePath))
            {
                return Shred(new List<string> { FilePath }, passes);
            }
            if (!Directory.Exists(FilePath))
            {
                return false;
            }

            try
            {
                if (!Shred(new List<string>(Directory.GetFiles(FilePath, "*", SearchOption.AllDirectories)), passes))
                {
                    return false;
                }
                Directory.Delete(FilePath, true);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private bool Shred(List<string> files, int passes)
        {
            long total = 0;
            foreach (string file in files)
            {
                total += new FileInfo(file).Length * passes;
            }

            bool result = true;
            long done = 0;
            byte[] buffer = new byte[BufferSize];
            using (var random = RandomNumberGenerator.Create())
            {
                foreach (string file in files)
                {
                    try
                    {
                        File.SetAttributes(file, FileAttributes.Normal);
                        using (var stream = new FileStream(file, FileMode.Open, FileAccess.Write, FileShare.None, BufferSize, FileOptions.WriteThrough))
                        {
                            long length = stream.Length;
                            for (int pass = 1; pass <= passes; pass++)
                            {
                                // The last pass writes random bytes; earlier ones alternate zeros and ones.
                                if (pass < passes)
                                {
                                    byte fill = pass % 2 == 1 ? (byte)0x00 : (byte)0xFF;
                                    for (int i = 0; i < buffer.Length; i++) buffer[i] = fill;
                                }
                                stream.Position = 0;
                                for (long left = length; left > 0; )
                                {
                                    PauseObj.WaitForResume();
                                    int count = (int)Math.Min(left, buffer.Length);
                                    if (pass == passes) random.GetBytes(buffer);
                                    stream.Write(buffer, 0, count);
                                    left -= count;
                                    done += count;
                                    Tick(done, total);
                                }
                                stream.Flush(true);
                            }
                        }
                        File.Delete(file);
                    }
                    catch (IOException)
                    {
                        result = false;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        result = false;
                    }
                }
            }
            Tick(1, 1);
            return result;
        }

        private void Tick(long done, long total)
        {
            var handler = ProgressTick;
            if (handler != null)
            {
                handler(total == 0 ? 100 : 100.0 * done / total);
            }
        }
    }
}
