/*
 * Publishes a meeting in the background, identified by an agenda document log number and publish
 * flags, and tracks the job in a single shared cache under a GUID string ID. PublishMeetingThread
 * captures an impersonation helper on the caller's thread, hands it to Module.PublishMeeting
 * through an asynchronous delegate call, and records the outcome in its completion callback. The
 * cache purges expired jobs on each Invoke, registers the new job, and returns its ID.
 * PollPublishMeeting returns false while the job runs, throws the recorded exception, or returns
 * the IsPublished result, removing the entry in those last two cases.
 */
using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Impersonation;

namespace Meldanix.Core.Applications.AgendaMinutes.Services {
    internal class PublishMeetingThread {
        public string ID = Guid.NewGuid().ToString();
        private DateTime _timeCreated = DateTime.UtcNow;
        /// <summary>
        /// Minutes a job may live, counted from creation, before purging may drop it.
        /// </summary>
        private const int _timeout = 10;
        public bool IsPublished;
        public volatile bool Complete;
        public Exception ThreadException;
        public bool IsExpired {
            get {
                // Compares creation plus 10 minutes with the current UTC time. A result of 0 or
                // less means that moment has been reached or passed, so the job counts as expired.
                return (DateTime.Compare(_timeCreated.AddMinutes(_timeout), DateTime.UtcNow) <= 0);
            }
        }

        public void InvokePublishMeeting(Module module, long agendaDocLogNum, PublishFlags attachmentOption) {
            // Built on the calling thread so that thread's context is captured before the publish
            // runs elsewhere.
            WindowsIdentityImpersonationHelper impersonationHelper = WindowsIdentityImpersonationHelper.Create();
            PublishMeeting publishMeetingDelegate = module.PublishMeeting;
            // Returns as soon as the call is queued. The delegate travels as async state so the
            // callback can finish it with EndInvoke.
            publishMeetingDelegate.BeginInvoke(agendaDocLogNum, attachmentOption, impersonationHelper, out this.ThreadException, InvokePublishMeetingCallback, publishMeetingDelegate);
        }

        private void InvokePublishMeetingCallback(IAsyncResult iar) {
            PublishMeeting publishMeetingDelegate = (PublishMeeting)iar.AsyncState;

            // Stores the publish result and the method's out exception. Complete is a volatile
            // field set afterwards, so these writes are visible to any poller that reads it as
            // true.
            IsPublished = publishMeetingDelegate.EndInvoke(out ThreadException, iar);
            Complete = true;
        }

        /// <summary>
        /// Must share the shape of Module.PublishMeeting so the method group can be assigned to it.
        /// </summary>
        private delegate bool PublishMeeting(long agendaDocLogNum, PublishFlags attachmentOption, WindowsIdentityImpersonationHelper impersonationHelper, out Exception ex);
    }

    public class PublishMeetingCache {
        private Dictionary<string, PublishMeetingThread> _threads = new Dictionary<string, PublishMeetingThread>();
        private static volatile PublishMeetingCache _instance;

        /// <summary>
        /// The runtime runs this once before the type is first used, creating the only instance
        /// without explicit locking.
        /// </summary>
        static PublishMeetingCache() {
            _instance = new PublishMeetingCache();
        }

        private PublishMeetingCache() {}

        public static PublishMeetingCache Instance {
            get { return _instance; }
        }

        public string InvokePublishMeeting(Module module, long agendaDocLogNum, PublishFlags attachmentOption) {
            PurgeExpiredThreads();

            PublishMeetingThread publishThread = new PublishMeetingThread();
            publishThread.InvokePublishMeeting(module, agendaDocLogNum, attachmentOption);
            lock (_threads) {
                _threads.Add(publishThread.ID, publishThread);
            }
            return publishThread.ID;
        }

        /// <summary>
        /// Throws for an unknown, consumed or purged ID. Otherwise it returns false until the job
        /// finishes.
        /// </summary>
        public bool PollPublishMeeting(string id, out PollPublishMeetingResults results) {
            results = new PollPublishMeetingResults();

            PublishMeetingThread publishThread = null;
            lock (_threads) {
                if (_threads.ContainsKey(id))
                    publishThread = _threads[id];
            }

            if (publishThread != null) {
                // The entry is removed before rethrowing, so the failure is reported only once.
                if (publishThread.ThreadException != null) {
                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    throw publishThread.ThreadException;
                }
                if (publishThread.Complete) {
                    results.IsPublished = publishThread.IsPublished;

                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    return true;
                }
            } else {
                throw new Exception("PollPublishMeeting: Invalid ID");
            }

            return false;
        }

        /// <summary>
        /// Removal happens after enumeration finishes, because changing the dictionary inside the
        /// foreach would throw. The dictionary lock is held throughout.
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

    /// <summary>
    /// IsPublished stays false unless a poll returns true for a completed job.
    /// </summary>
    public class PollPublishMeetingResults {
        public bool IsPublished = false;
    }
}
