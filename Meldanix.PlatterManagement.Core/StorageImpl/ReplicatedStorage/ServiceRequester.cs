/*
 * Sends download, stat and checksum requests for replicated files to downloader services over WCF
 * net.tcp. Each public method walks the downloader URLs from DownloaderList in its order and
 * records each attempt's success or failure back into that list. It stops at the first success, so
 * failures affect later ordering. Downloads complete asynchronously on the service side: progress
 * arrives through a duplex callback, and the calling thread blocks until a final status arrives or
 * 30 seconds pass with no progress.
 */
using System;
using System.ServiceModel;
using System.Threading;
using Meldanix.Logging;
using Meldanix.PlatterManagement.NTService.Client;

using Meldanix.PlatterManagement.Core.PlatterAccess;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage
{
    class ServiceRequester
    {
        /// <summary>
        /// Shared by all requests of this instance, so success and failure history carries over
        /// between files.
        /// </summary>
        private DownloaderList _downloaders = new DownloaderList();
        internal ServiceRequester()
        {}

        internal bool DownloadFile(IPMSessionContext context, DGPhysicalFileID file)
        {
            foreach (string downloaderUrl in _downloaders.GetEnumerable(context))
            {
                bool successful = downloadFile(context, downloaderUrl, file);
                _downloaders.SetStatus(downloaderUrl, successful);
                if (successful)
                {
                    return true;
                }
            }
            return false;
        }

        internal bool GetStat(IPMSessionContext context, DGPhysicalFileID file, ref ReplicatedStorageDevice.StatResult result)
        {
            foreach (string downloaderUrl in _downloaders.GetEnumerable(context))
            {
                // A downloader counts as failed both on a communication error and when it returns
                // no stat data.
                bool successful = getStat(context, downloaderUrl, file, ref result);
                _downloaders.SetStatus(downloaderUrl, successful);
                if (successful)
                {
                    return true;
                }
            }
            return false;
        }

        internal bool GetChecksum(IPMSessionContext context, DGPhysicalFileID file, out byte[] result)
        {
            foreach (string downloaderUrl in _downloaders.GetEnumerable(context))
            {
                bool successful = getChecksum(context, downloaderUrl, file, out result);
                _downloaders.SetStatus(downloaderUrl, successful);
                if (successful)
                {
                    return true;
                }
            }
            // Null when no downloader answered.
            result = null;
            return false;
        }

        private RealTimeDownloadServiceClient createClient(IPMSessionContext context, string url, RealTimeDownloadServiceCallback callback)
        {
            // The binding has no transport or message security, and SendTimeout comes from the
            // configured download service timeout in seconds.
            NetTcpBinding binding = new NetTcpBinding();
            binding.Name = "RealTimeDownloadService";
            binding.Security.Mode = SecurityMode.None; // ensure no security, for now

            int timeoutSecs = context.Factory.GetConfigurationSettings().DownloadServiceTimeout;
            binding.SendTimeout = new TimeSpan(0, 0, timeoutSecs);

            // The InstanceContext around the callback lets the service call ReportDownloadProgress
            // back over the same duplex channel.
            return new RealTimeDownloadServiceClient(new InstanceContext(callback), binding, new EndpointAddress(url));
        }

        private bool downloadFile(IPMSessionContext context, string url, DGPhysicalFileID file)
        {
            TraceLogWriter.Write("ServiceRequester.downloadFile {0} from {1}", file.ToLogString(), url);
            RealTimeDownloadServiceClient client = null;
            try
            {
                AutoResetEvent waitEvent = new AutoResetEvent(false);
                bool errorOccured = false;
                Callback callback = new Callback();
                // Any status other than InProgress or AlreadyInProgress is final and wakes the
                // waiting thread; any final status except Completed marks the download as failed.
                callback.CallbackAction = (DownloadProgress progress) =>
                {
                    if (progress.Status != DownloadStatus.InProgress && progress.Status != DownloadStatus.AlreadyInProgress)
                    {
                        if (progress.Status != DownloadStatus.Completed)
                        {
                            errorOccured = true;
                        }
                        waitEvent.Set();
                    }
                };
                client = createClient(context, url, callback);
                client.Download(new DownloadRequest
                {
                    DiskGroupNum = file.DiskGroupNum,
                    LogicalPlatterNum = file.LogicalPlatterNum,
                    PhysicalPlatterNum = file.PhysicalPlatterNum,
                    FilePath = file.FilePath
                });
                // The wait restarts while progress keeps arriving. For example, if the last
                // progress report came 10 seconds before a 30 second wait ends, idleSecs is 10 and
                // the next wait is 20000 ms. Only more than 30 idle seconds aborts the client and
                // throws.
                int waitMs = 30000;
                while (!waitEvent.WaitOne(waitMs))  // timeout after 30secs without downloading progressing
                {
                    // Both this and the callback use whole seconds from DateTime.Now ticks, so
                    // idle time is counted to the second.
                    long nowSec = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
                    int idleSecs = (int)(nowSec - callback.LastUpdatedSec);
                    if (idleSecs > 30)
                    {
                        client.Abort();
                        throw new PlatterManagementException(String.Format("Timeout while downloading {0} from {1}", file.ToLogString(), url));
                    }
                    waitMs = (30 - idleSecs) * 1000;
                }
                client.Close();

                // errorOccured is checked only after the wait, because the callback sets it before
                // signaling the event.
                if (errorOccured)
                {
                    throw new PlatterManagementException(String.Format("Error downloading {0} from {1}", file.ToLogString(), url));
                }

                return true;
            }
            catch (Exception e)
            {
                // Every exception ends here, including the timeout and error ones thrown above. It
                // is logged, the client is aborted instead of closed, and false tells the caller
                // to try the next downloader.
                context.Logger.LogError(e);
                if (client != null)
                {
                    client.Abort();
                }
            }
            return false;
        }

        private bool getStat(IPMSessionContext context, string url, DGPhysicalFileID file, ref ReplicatedStorageDevice.StatResult result)
        {
            TraceLogWriter.Write("ServiceRequester.getStat {0} from {1}", file.ToLogString(), url);
            RealTimeDownloadServiceClient client = null;
            try
            {
                client = createClient(context, url, new Callback());
                FileStatInfo stat = client.GetStat(new DownloadRequest
                {
                    DiskGroupNum = file.DiskGroupNum,
                    LogicalPlatterNum = file.LogicalPlatterNum,
                    PhysicalPlatterNum = file.PhysicalPlatterNum,
                    FilePath = file.FilePath
                });
                client.Close();
                // A null stat reply returns false even though the call itself succeeded.
                if (stat != null)
                {
                    result.Exists = stat.Exists;
                    result.FileSize = stat.FileSize;
                    return true;
                }
            }
            catch (Exception e)
            {
                context.Logger.LogError(e);
                if (client != null)
                {
                    client.Abort();
                }
            }
            return false;
        }

        private bool getChecksum(IPMSessionContext context, string url, DGPhysicalFileID file, out byte[] result)
        {
            TraceLogWriter.Write("ServiceRequester.getChecksum {0} from {1}", file.ToLogString(), url);
            RealTimeDownloadServiceClient client = null;
            try
            {
                client = createClient(context, url, new Callback());
                result = client.GetChecksum(new DownloadRequest
                {
                    DiskGroupNum = file.DiskGroupNum,
                    LogicalPlatterNum = file.LogicalPlatterNum,
                    PhysicalPlatterNum = file.PhysicalPlatterNum,
                    FilePath = file.FilePath
                });
                client.Close();
                return true;
            }
            catch (Exception e)
            {
                context.Logger.LogError(e);
                if (client != null)
                {
                    client.Abort();
                }
            }
            result = null;
            return false;
        }

        /// <summary>
        /// UseSynchronizationContext = false lets WCF deliver callbacks on its own threads rather
        /// than the caller's synchronization context, so progress can arrive while the requesting
        /// thread is blocked in WaitOne.
        /// </summary>
        [CallbackBehaviorAttribute(UseSynchronizationContext = false)]
        private class Callback : RealTimeDownloadServiceCallback
        {
            /// <summary>
            /// Set by downloadFile before the request is sent; ReportDownloadProgress invokes it
            /// for every progress report.
            /// </summary>
            internal Action<DownloadProgress> CallbackAction;

            private long _lastUpdatedSec;
            private object _lock;

            public Callback()
            {
                _lock = new object();
                // Starting at construction time means idle time is measured from client creation
                // when no progress has arrived yet.
                _lastUpdatedSec = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
            }

            public void ReportDownloadProgress(DownloadProgress progress)
            {
                LastUpdatedSec = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
                CallbackAction.Invoke(progress);
            }

            /// <summary>
            /// Locked because the callback thread writes it while the requesting thread reads it in
            /// the wait loop.
            /// </summary>
            public long LastUpdatedSec
            {
                get
                {
                    lock (_lock)
                    {
                        return _lastUpdatedSec;
                    }
                }
                set
                {
                    lock (_lock)
                    {
                        _lastUpdatedSec = value;
                    }
                }
            }
        }
    }
}
