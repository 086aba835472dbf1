using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage
{
    class DownloaderList
    {
        private string _lastSuccessfulDownloader;
        private ConcurrentDictionary<string, DateTime> _failedDownloaders;
        private readonly object _lastSuccessLock = new object();

        public DownloaderList()
        {
            _failedDownloaders = new ConcurrentDictionary<string, DateTime>();
            _lastSuccessfulDownloader = null;
        }

        private bool queryForRunningDownloaders(IPMSessionContext context, out List<string> downloaders)
        {
            IRegisteredServerDataAccess db = context.Factory.GetRegisteredServerDataAccess();
            RegisteredServerList servers = db.FindRunningServers(RegisteredServerType.PlatterManagement);
            List<Downloader> orderedDownloaders = new List<Downloader>();
           
            foreach (RegisteredServer server in servers)
            {
                if (((PlatterManagementServerFlags)server.Flags).HasFlag(PlatterManagementServerFlags.Downloader))
                {
                    DateTime lastFailureUtc;
                    //look up the last time we failed to connect to this server
                    if (_failedDownloaders.TryGetValue(server.BaseUri, out lastFailureUtc))
                    {
                        orderedDownloaders.Add(new Downloader(lastFailureUtc, server.BaseUri));
                    }
                    else
                    {
                        orderedDownloaders.Add(new Downloader(null, server.BaseUri));
                    }
                }
            }
            //This sort will order failed downloaders last with the longest failure intervals first
            //then it will sort the non failed downloaders ascending
            orderedDownloaders.Sort();
            downloaders = orderedDownloaders.Select(downloader => downloader.Url).ToList();
            if (downloaders.Count == 0)
            {
                return false;
            }
            return true;
        }

        public void SetStatus(string downloaderUrl, bool successful)
        {
            if (successful)
            {
                //Make sure we don't have this downloader listed as a failed one.
                var ignored = _failedDownloaders.TryRemove(downloaderUrl, out var removed);
                lock (_lastSuccessLock)
                {
                    _lastSuccessfulDownloader = downloaderUrl;
                }
            }
            else//This is a downloader that failed
            {
                //Note this if we are trying to queue this one again, we will update the time that
                //it has failed at. That allows us to order the failing downloaders somewhat
                _failedDownloaders[downloaderUrl] = DateTime.UtcNow;
                lock (_lastSuccessLock)
                {
                    //If this is the downloader we thought was successful, 
                    //we have to check back to see which one is really alive
                    if (downloaderUrl == _lastSuccessfulDownloader)
                    {
                        _lastSuccessfulDownloader = null;
                    }
                }
            }
        }

        public IEnumerable<string> GetEnumerable(IPMSessionContext context)
        {
            string lastSuccess = _lastSuccessfulDownloader;
            if (lastSuccess.IsNotNullOrEmpty())
            {
                yield return lastSuccess;
            }
            if (queryForRunningDownloaders(context, out var downloaders))
            {
                foreach (string downloader in downloaders)
                {
                    yield return downloader;
                }
            }
        }

        private class Downloader : IComparable<Downloader> 
        {
            public DateTime? LastFailure { get; set; }

            public string Url { get; set; }

            public Downloader(DateTime? lastFailure, string url)
            {
                LastFailure = lastFailure;
                Url = url;
            }

            public int CompareTo(Downloader other)
            {
                //Both Have failures
                //Put Longest last failure first
                if (LastFailure.HasValue && other.LastFailure.HasValue)
                {
                    var comparisonResult = LastFailure.Value.CompareTo(other.LastFailure.Value);
                    //If they are the same, we don't order it, and just order them alphabetically
                    if (comparisonResult == 0)
                    {
                        return Url.CompareTo(other.Url);
                    }
                    return comparisonResult;
                }

                //If this one has the failure, but the other one doesn't
                //Put the failures at the end
                if (LastFailure.HasValue)
                {
                    return 1;
                }

                //We know the other failed, and this one did not
                //So put that one last
                if (other.LastFailure.HasValue)
                {
                    return -1;
                }

                //If they both didn't fail, just order them alphabetically
                return Url.CompareTo(other.Url);
            }
        }
    }
}
