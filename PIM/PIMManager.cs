using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;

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
        private static readonly HashSet<IDisposable> _runningWorkers = new HashSet<IDisposable>();
        private static string _tempDirectory;

        /// <summary>
        /// The environment variable that names the host's process id to an isolated process.
        /// </summary>
        internal const string HostVariable = "PIM_HOST";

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
        /// Stops the manager: ends the isolated processes still running and removes its temporary
        /// directory.
        /// </summary>
        public static void Stop()
        {
            List<IDisposable> workers;
            lock (_runningWorkers)
            {
                workers = new List<IDisposable>(_runningWorkers);
            }
            foreach (IDisposable worker in workers)
            {
                worker.Dispose();
            }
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

        /// <summary>
        /// The directory holding the isolated processes' executables: the application's own (a web
        /// application's bin).
        /// </summary>
        internal static string ExecutableDirectory
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.RelativeSearchPath ?? ""); }
        }

        /// <summary>
        /// Records a worker whose process runs (<paramref name="running"/>) or has ended.
        /// </summary>
        internal static void Track(IDisposable worker, bool running)
        {
            lock (_runningWorkers)
            {
                if (running)
                {
                    _runningWorkers.Add(worker);
                }
                else
                {
                    _runningWorkers.Remove(worker);
                }
            }
        }

        /// <summary>
        /// Called by an isolated process at its start: when a host started it, the process ends
        /// once the host closes the process's standard input, as a worker does when disposed or
        /// when the host ends.
        /// </summary>
        public static void EndWithHost()
        {
            if (Environment.GetEnvironmentVariable(HostVariable) == null)
            {
                return;
            }
            var watcher = new Thread(() =>
            {
                while (Console.In.ReadLine() != null)
                {
                }
                Environment.Exit(0);
            });
            watcher.IsBackground = true;
            watcher.Start();
        }

        /// <summary>
        /// A worker that runs the isolated process for <paramref name="type"/>; the caller owns it
        /// and disposes it, which ends the process.
        /// </summary>
        public static IPIMWorker<TSend, TReceive> GetWorker<TSend, TReceive>(PIMTYPE type = PIMTYPE.ProxyImage)
            where TSend : TransmissionPacket
            where TReceive : TransmissionPacket
        {
            switch (type)
            {
                case PIMTYPE.ProxyPDF:
                    return new PIMWorker<TSend, TReceive>("Meldanix.Rendering.PDFService.exe");
                case PIMTYPE.Browser:
                    return new PIMWorker<TSend, TReceive>("Meldanix.Rendering.Chromium.exe");
                default:
                    return new PIMWorker<TSend, TReceive>("Meldanix.Rendering.ImageService.exe");
            }
        }

        /// <summary>
        /// True when the configuration's UseObImgLibPIM setting asks for image work in an isolated process.
        /// </summary>
        public static bool UseObImgLibPIM()
        {
            return readFlag("UseObImgLibPIM");
        }

        /// <summary>
        /// True when the configuration's UseDataLogicsPIM setting asks for PDF work in an isolated process.
        /// </summary>
        public static bool UseDataLogicsPIM()
        {
            return readFlag("UseDataLogicsPIM");
        }

        private static bool readFlag(string key)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[key], out value) && value;
        }
    }
}
