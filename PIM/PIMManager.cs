using System;
using System.IO;

namespace PIM
{
    /// <summary>
    /// The process isolation manager: the application server starts it once it owns its
    /// application pool and stops it at application end. Its temporary directory holds the files
    /// that are handed to and from the isolated rendering processes.
    /// </summary>
    public static class PIMManager
    {
        private static readonly object _syncLock = new object();
        private static string _tempDirectory;

        /// <summary>
        /// True between <see cref="Start"/> and <see cref="Stop"/>.
        /// </summary>
        public static bool IsStarted { get; private set; }

        /// <summary>
        /// The directory for files exchanged with the isolated processes of this process.
        /// </summary>
        public static string TempDirectory
        {
            get
            {
                lock (_syncLock)
                {
                    if (_tempDirectory == null)
                    {
                        _tempDirectory = Path.Combine(Path.GetTempPath(), "PIM", System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
                    }
                    Directory.CreateDirectory(_tempDirectory);
                    return _tempDirectory;
                }
            }
        }

        /// <summary>
        /// Starts the manager: prepares its temporary directory.
        /// </summary>
        public static void Start()
        {
            lock (_syncLock)
            {
                if (IsStarted)
                {
                    return;
                }
                Directory.CreateDirectory(TempDirectory);
                IsStarted = true;
            }
        }

        /// <summary>
        /// Stops the manager and removes its temporary directory.
        /// </summary>
        public static void Stop()
        {
            lock (_syncLock)
            {
                if (!IsStarted)
                {
                    return;
                }
                IsStarted = false;
                try
                {
                    if (_tempDirectory != null && Directory.Exists(_tempDirectory))
                    {
                        Directory.Delete(_tempDirectory, true);
                    }
                }
                catch (IOException)
                {
                    // Files still held by a process stay behind; the next start uses them no more.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>
        /// A new, unused file name in <see cref="TempDirectory"/>.
        /// </summary>
        public static string GetUniqueTempFile()
        {
            return Path.Combine(TempDirectory, Guid.NewGuid().ToString("N") + ".tmp");
        }
    }
}
