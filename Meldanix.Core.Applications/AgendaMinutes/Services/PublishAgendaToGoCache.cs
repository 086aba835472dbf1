/*
 * Runs an agenda publish step in the background and tracks it under a GUID string ID in a single
 * shared cache. PublishAgendaToGoThread creates an impersonation helper on the calling thread and
 * passes it, with the meeting arguments, to Module.PublishAgendaToGo through an asynchronous
 * delegate call. The completion callback stores the result and any exception, then sets Complete.
 * The cache's Invoke purges expired entries and registers the new job. Poll returns false while
 * the job runs, rethrows a recorded exception, or returns IsPublished once done, removing the
 * entry in both of those cases.
 */
using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Impersonation;

namespace Meldanix.Core.Applications.AgendaMinutes.Services {
    internal class PublishAgendaToGoThread {
        /// <summary>
        /// A fresh GUID string per job, used as the dictionary key and returned to the caller for
        /// polling.
        /// </summary>
        public string ID = Guid.NewGuid().ToString();
        private DateTime _timeCreated = DateTime.UtcNow;
        /// <summary>
        /// Lifetime in minutes, counted from creation, after which a purge may remove the job.
        /// </summary>
        private const int _timeout = 10;
        public bool IsPublished;
        public volatile bool Complete;
        public Exception ThreadException;
        public bool IsExpired {
            get {
                // True once the current UTC time reaches creation plus 10 minutes. A job created
                // at time T is expired from T + 10 minutes on, whether or not it has finished.
                return (DateTime.Compare(_timeCreated.AddMinutes(_timeout), DateTime.UtcNow) <= 0);
            }
        }


        public void InvokePublishAgendaToGo(Module module, long meetingId, long meetingTypeId, OutlineType outlineType) {
            // Created on the calling thread before the work is handed off, then passed into the
            // module call.
            WindowsIdentityImpersonationHelper impersonationHelper = WindowsIdentityImpersonationHelper.Create();
            PublishAgendaToGo publishAgendaToGoDelegate = module.PublishAgendaToGo;
            // BeginInvoke queues the call and returns at once. The delegate itself is passed as
            // the async state so the callback can call EndInvoke on it.
            publishAgendaToGoDelegate.BeginInvoke(meetingId, meetingTypeId, outlineType, impersonationHelper, out this.ThreadException, InvokePublishAgendaToGoCallback, publishAgendaToGoDelegate);
        }
  
        private void InvokePublishAgendaToGoCallback(IAsyncResult iar) {
            PublishAgendaToGo publishAgendaToGoDelegate = (PublishAgendaToGo)iar.AsyncState;

            // EndInvoke yields the method's bool and writes its out exception into
            // ThreadException. Complete is volatile and written last, so a poller that sees it
            // true also sees these two values.
            IsPublished = publishAgendaToGoDelegate.EndInvoke(out ThreadException, iar);
            Complete = true;
        }

        /// <summary>
        /// Its signature must match Module.PublishAgendaToGo for the method-group assignment to
        /// compile.
        /// </summary>
        private delegate bool PublishAgendaToGo(long meetingId, long meetingTypeId, OutlineType outlineType, WindowsIdentityImpersonationHelper impersonationHelper, out Exception ex);
    }

    public class PublishAgendaToGoCache {
        private Dictionary<string, PublishAgendaToGoThread> _threads = new Dictionary<string, PublishAgendaToGoThread>();
        private static volatile PublishAgendaToGoCache _instance;

        /// <summary>
        /// The runtime runs a static constructor once, before the first use of the type, so
        /// Instance is never null.
        /// </summary>
        static PublishAgendaToGoCache() {
            _instance = new PublishAgendaToGoCache();
        }

        private PublishAgendaToGoCache() {}

        public static PublishAgendaToGoCache Instance {
            get { return _instance; }
        }

        public string InvokePublishAgendaToGo(Module module, long meetingId, long meetingTypeId, OutlineType outlineType) {
            PurgeExpiredThreads();

            PublishAgendaToGoThread publishAgendaToGoThread = new PublishAgendaToGoThread();
            publishAgendaToGoThread.InvokePublishAgendaToGo(module, meetingId, meetingTypeId, outlineType);
            lock (_threads) {
                _threads.Add(publishAgendaToGoThread.ID, publishAgendaToGoThread);
            }
            return publishAgendaToGoThread.ID;
        }

        public bool PollPublishAgendaToGo(string id, out PollPublishAgendaToGoResults results) {
            results = new PollPublishAgendaToGoResults();

            PublishAgendaToGoThread publishAgendaToGoThread = null;
            lock (_threads) {
                if (_threads.ContainsKey(id))
                    publishAgendaToGoThread = _threads[id];
            }

            if (publishAgendaToGoThread != null) {
                // Failure is checked before completion, so a job with a recorded exception is
                // reported by throwing rather than with a result.
                if (publishAgendaToGoThread.ThreadException != null) {
                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    throw publishAgendaToGoThread.ThreadException;
                }
                if (publishAgendaToGoThread.Complete) {
                    results.IsPublished = publishAgendaToGoThread.IsPublished;

                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    return true;
                }
            } else {
                throw new Exception("PollPublishAgendaToGo: Invalid ID");
            }

            return false;
        }

        /// <summary>
        /// Keys are gathered first and removed after enumeration, because a Dictionary cannot be
        /// changed while it is being enumerated. The whole pass holds the dictionary lock.
        /// </summary>
        private void PurgeExpiredThreads() {
            var itemsToRemove = new List<string>();
            lock (_threads) {
                foreach (var publishThread in _threads) {
                    if (publishThread.Value.IsExpired) {
                        itemsToRemove.Add(publishThread.Key);
                        break;
                    }
                }

                foreach (string key in itemsToRemove) {
                    _threads.Remove(key);
                }
            }
        }
    }

    public class PollPublishAgendaToGoResults {
        public bool IsPublished = false;
    }
}
