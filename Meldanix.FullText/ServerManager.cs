/*
 * Starts and stops the full-text server for one data source. Start takes a server license, then
 * finds or creates this host's server record. It builds the shared session pool, temp folder,
 * search engine and repository, and starts indexing unless the record is search-only. It then
 * begins a heartbeat, cleans up after an unfinished previous run and clears stale index locks. A
 * running_ marker file links Start and Stop: Start writes it, and only a Stop that completes every
 * step deletes it. Pool and TempFileLocation are set by Start.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.FullText;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.FullText.Indexing;
using Meldanix.FullText.Models;
using Meldanix.Services;
using System.IO;
using Index = Meldanix.FullText.Models.Index;

namespace Meldanix.FullText
{
    using Server = Meldanix.FullText.Models.Server;

    public static class ServerManager
    {
        /// <summary>
        /// Formatted with the data source name, so a data source named Main gives running_Main.
        /// </summary>
        private const string RunningFileName = "running_{0}";

        private static string _runningFilePath = null;
        private static IFullTextRepository _fullTextRepository;
        private static IFullTextDataAccessProvider _dataAccessProvider;
        private static IndexingManager _indexingManager;
        /// <summary>
        /// Held in a static field so the timer stays referenced and keeps firing after Start
        /// returns.
        /// </summary>
        private static System.Threading.Timer _heartBeat;

        private static Server _server;

        /// <summary>
        /// Built on first read and then cached, so TempFileLocation must already be set by Start
        /// when this is first read.
        /// </summary>
        private static string RunningFilePath
        {
            get
            {
                if (null == _runningFilePath)
                {
                    _runningFilePath = Path.Combine(TempFileLocation, string.Format(RunningFileName, Configuration.DataSourceName));
                }

                return _runningFilePath;
            }
        }

        public static Meldanix.Services.Pool<Session> Pool { get; private set; }
        public static string TempFileLocation { get; private set; }

        /// <summary>
        /// The license is taken before any server record is written. The pool exists before the
        /// indexing manager and removeOrphanedLocks use it. TempFileLocation is set before the
        /// engine and the running file path need it.
        /// </summary>
        public static Server Start(string uniqueApplicationName)
        {
            Log.WriteInfo("Full-Text server is starting.");

            // better acquire a license than send a failed server model update.
            var licenseManager = LicenseManager.GetLicenseManager(Configuration.DataSourceName);
            licenseManager.AcquireServerLicense(ServerProductCode.ImagingFullTextSearch);

            DataAccess da = new DataAccess(Configuration.DataSourceName);

            //Register the server.
            ServerList servers = da.GetServers();
            Workstation workstation = Workstation.GetWorkstation(Configuration.DataSourceName);
            // Candidates are narrowed to records of this workstation, then matched against a
            // signature built from workstation ID, machine name, application name and port.
            DataObjectList<Server> availableServers = servers.FindAll(srv => srv.WorkstationID == workstation.ID);
            var serverSignature = string.Format("ID={0};ServerName={1};HostApplicationName={2};Port={3}", workstation.ID, Environment.MachineName, uniqueApplicationName, Configuration.Port);
            _server = availableServers.Find(serverSignature);

            //Create a server record if new.

            if (null == _server)
            {
                _server = new Server();
                _server.Address = new Uri(string.Format("http://{0}:{1}/FullTextServer/", Dns.GetHostEntry(System.Environment.MachineName).HostName, Configuration.Port));
                _server.HostApplicationName = uniqueApplicationName;
                _server.ServerName = Environment.MachineName;
                _server.Flags = Configuration.SearchOnlyDefault ? ServerFlags.SearchOnly : 0;
                _server.WorkstationID = workstation.ID;
                _server.MaxResults = 250;
                _server.MinScore = 1;
                _server.HandlerType = HandlerType.DtSearch;
                _server.Pulse = DateTime.UtcNow;
                da.CreateServer(_server);
            }

            //Allocate required resources.
            Pool = new Pool<Session>(new SessionPoolResourceManager(new AuthenticationProperties
            {
                Datasource = Configuration.DataSourceName,
                Username = Configuration.ServiceUser,
                Password = Configuration.ServicePassword,
                SignedProperties =
                {
                    ServiceLogin = true,
                    SkipLicenseChecks = true,
                    ConsumeLicense = false
                }
            }), 10, Environment.ProcessorCount * 128);
            // The pool logs in with the service credentials, skips license checks and consumes no
            // license. Its two counts are 10 and ProcessorCount times 128, e.g. 1024 on an
            // 8-processor machine.
            Pool.Initialize();

            // The temp folder is per machine and per application name, so separate host
            // applications on one machine keep separate temp files and separate running markers.
            TempFileLocation = System.IO.Path.Combine(TempFileStorage.TempDirectory, System.Environment.MachineName, uniqueApplicationName);
            if(!System.IO.Directory.Exists(TempFileLocation))
            {
                System.IO.Directory.CreateDirectory(TempFileLocation);
            }

            _dataAccessProvider = new DataAccessProvider(Configuration.DataSourceName);

            IFullTextEngine engine = new dtSearchEngine(_dataAccessProvider, TempFileLocation);

            _fullTextRepository = new FullTextRepository(engine, _dataAccessProvider);

            // A search-only server gets no IndexingManager and leaves _indexingManager null, which
            // Stop handles with a null-conditional call.
            if (FlagUtility.IsFlagSet(_server.Flags, ServerFlags.SearchOnly) == false)
            {
                _indexingManager = new IndexingManager(Pool, _fullTextRepository, engine, _dataAccessProvider);
                _indexingManager.Start();
            }

            //Let the service know that the FT Server is running.
            Services.LocalServiceMonitorHeartbeatFactory.Initialize();

            // Fires at once and then every two minutes to refresh the server timestamp. Exceptions
            // are caught and logged inside the callback, because an exception escaping a timer
            // callback would end the process.
            _heartBeat = new Timer(o =>
            {
                try
                {
                    Log.WriteDebug("Heartbeat for " + _server.Name);
                    //Change server timestamp.
                    _dataAccessProvider.Get().HeartBeat(_server);
                }
                catch (Exception x)
                {
                    Log.WriteError(x);
                }

            }, null, TimeSpan.Zero, TimeSpan.FromMinutes(2));

            // This must come after TempFileLocation is set, because it scans that folder and reads
            // RunningFilePath. It ends by writing the new running marker.
            cleanupIfIncompleteShutdown();
            removeOrphanedLocks();

            return _server;
        }

        /// <summary>
        /// Shutdown runs on a long-running task, and Stop waits at most shutdownTimeout for it.
        /// Cancellation is signalled first. Indexing stops before the pool it was given is
        /// disposed. The running marker is removed last, so it disappears only after every earlier
        /// step succeeded.
        /// </summary>
        public static void Stop(TimeSpan shutdownTimeout)
        {
            Task task = Task.Factory.StartNew(() => 
            {
                try
                {
                    Log.WriteInfo("Full-Text Server shutting down.");

                    Log.WriteDebug("Signaling cancellation token");
                    Meldanix.FullText.Configuration.Source.Cancel();
                    Log.WriteDebug("Signaling done");

                    Log.WriteDebug("Shutting down Full-Text's Doc Filters");
                    DocFiltersHandler.Close();
                    Log.WriteDebug("Shutting down Full-Text's Doc Filters done");

                    Log.WriteDebug("Stopping IndexingManager.");
                    _indexingManager?.Stop();

                    Log.WriteDebug($"Stopped IndexingManager.");

                    Log.WriteDebug("Disposing of pool");
                    Pool?.Dispose();
                    Log.WriteDebug("Disposing of pool done");

                    Log.WriteDebug("Deleting temp files");
                    foreach (var fileName in System.IO.Directory.GetFiles(TempFileLocation))
                    {
                        System.IO.File.Delete(fileName);
                    }
                    Log.WriteDebug("Deleting temp files done.");

                    Log.WriteDebug("Deleting running file");
                    //Delete file to indication successful shutdown.
                    if (File.Exists(RunningFilePath))
                    {
                        System.IO.File.Delete(RunningFilePath);
                    }
                    Log.WriteDebug("Deleting running file done");
                    Log.WriteDebug("Cleanup complete");
                }
                catch(Exception x)
                {
                    // An exception in any step skips the steps after it, including deleting the
                    // running marker, so the next Start treats this run as incomplete.
                    Log.WriteError(x);
                }

            }, TaskCreationOptions.LongRunning);

            // On timeout the task is not cancelled; it keeps running while Stop returns with only
            // a warning logged.
            var result = task.Wait(shutdownTimeout);
            if(result == false)
            {
                Log.WriteWarning($"Service failed to complete shutdown operations in alloted time ({shutdownTimeout}). Cleanup will finish at next startup.");
            }
        }

        /// <summary>
        /// If a marker from an earlier run still exists, that shutdown did not finish. The temp
        /// files are then deleted except thesaur.xml and running_ files, with each failed delete
        /// logged and skipped. Every OCRWorker process is also killed, ignoring kill errors. The
        /// marker is then recreated with the data source time and this process ID.
        /// </summary>
        static void cleanupIfIncompleteShutdown()
        {
            if (File.Exists(RunningFilePath))
            {
                Log.WriteWarning("Detected an incomplete shutdown. Attempting to cleanup any leftover resources.");

                //Remove all temp files.
                foreach (var file in Directory.GetFiles(TempFileLocation))
                {
                    if(System.IO.Path.GetFileName(file) != "thesaur.xml" && !System.IO.Path.GetFileName(file).Contains("running_"))
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch(Exception x)
                        {
                            Log.WriteError("Failed to cleanup '{0}'. {1}", file, x.ToString());
                        }

                    }
                }

                //Terminate all Meldanix.FullText.OCRWorker.exe.
                //Always terminate regardless of server config as service might have crashed before it could set configuration in memory.
                foreach (var process in Process.GetProcessesByName("Meldanix.FullText.OCRWorker"))
                {
                    try
                    {
                        process.Kill();
                    }
                    catch
                    {}
                }

                File.Delete(RunningFilePath);
            }

            //Stamp the file with time.
            using (StreamWriter sw = File.CreateText(RunningFilePath))
            {
                sw.WriteLine(DataSource.GetDataSourceTime(Configuration.DataSourceName));
                sw.WriteLine(Process.GetCurrentProcess().Id);
            }
        }

        /// <summary>
        /// Each index from the repository is wrapped in a lockable item and checked for a lock. A
        /// lock is removed only when its WorkstationID equals this workstation's ID, so locks held
        /// by other workstations stay in place.
        /// </summary>
        static void removeOrphanedLocks()
        {
            Session session = null;

            try
            {
                session = Pool.Acquire();

                Meldanix.Core.LockManager manager = new Meldanix.Core.LockManager(session);
                long? workstationId = Workstation.GetWorkstation(session.DataSourceName)?.ID;

                foreach (Index index in _fullTextRepository.GetIndexes())
                {
                    Meldanix.Core.LockableItem lockInfo = null;
                    LockableIndex lockableIndex = new LockableIndex(new Index(session.DataSourceName) { ID = index.ID }, session.DataSourceName);
                    Meldanix.Core.LockableItem item = new Meldanix.Core.LockableItem(session, lockableIndex);

                    if (manager.IsLocked(item, out lockInfo))
                    {
                        if (lockInfo != null && lockInfo.WorkstationID == workstationId)
                        {
                            Log.WriteDebug("Lock {0}, owned by the current workstation ({1}) was abandoned by a previous session and is being unlocked.", lockInfo.KeyID, lockInfo.WorkstationID);
                            manager.RemoveDeadlock(item);
                        }
                    }

                }
            }
            finally
            {
                if (session != null)
                {
                    // Released in finally, so the session returns to the pool even when a lock
                    // check throws; the exception still leaves Start.
                    Pool.Release(session);
                }
            }
        }
    }
}
