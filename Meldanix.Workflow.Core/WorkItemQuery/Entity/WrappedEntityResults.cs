/*
 * Enumerates entity query results as work items, with optional auto-feed and auto-work behaviour.
 * MoveNext and Refresh delegate to shared helpers and pass the base enumeration, the queue, the
 * owning query and the current-item accessors. The locked document and its reuse flag are passed
 * by reference, so those helpers read and update them across calls. Dispose releases the auto-feed
 * lock when that is enabled, logs any failure instead of throwing, and then always passes to the
 * base class.
 */
using Meldanix.Applications.Web.Security;
using Meldanix.Core;
using Meldanix.Entity;
using Meldanix.Logging;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Shared;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity
{
    internal class WrappedEntityResults : WrappedEntityResultsBase
    {
        /// <summary>
        /// Both fields are owned by the shared helpers through ref parameters and keep their values
        /// between MoveNext, Refresh and Dispose.
        /// </summary>
        bool _reuseLockedDoc = false;
        bool _autoFeed = false;
        bool _autoWork = false;
        IWorkItem _lockedDocument;
        /// <summary>
        /// Makes the lock release run at most once, even when Dispose is called repeatedly.
        /// </summary>
        bool _isDisposed = false;
        /// <summary>
        /// Defaults to true, so disposing releases the auto-feed lock unless a caller turns this
        /// off first.
        /// </summary>
        bool _releaseAutoFeedLockOnDispose = true;

        public WrappedEntityResults()
        {
        }

        public WrappedEntityResults(Meldanix.ISession session, EntityResults results, List<Meldanix.Core.QueryDisplayItem> queryDisplayItems)
            : base(session, results, queryDisplayItems)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(results);
            Guard.DoNotVerify(queryDisplayItems);
        }

        public override bool AutoWork
        {
            get { return _autoWork; }
            set { _autoWork = value; }
        }

        public override bool AutoFeed
        {
            get { return _autoFeed; }
            set { _autoFeed = value; }
        }

        public override bool ReleaseAutoFeedLockOnDispose
        {
            get { return _releaseAutoFeedLockOnDispose; }
            set { _releaseAutoFeedLockOnDispose = value; }
        }

        public override bool RetrieveAssignments
        {
            // Always false for this plain wrapper; the query picks the load-balanced wrapper when
            // assignments are wanted.
            get { return false; }
        }

        #region IEnumerator Impl

        public override bool MoveNext()
        {
            // The base MoveNext is handed over as a delegate, so the helper decides when the
            // underlying results actually advance.
            return WorkItemResultsUtils.CommonMoveNext(Session, GetQueue, GetQuery,
                AutoFeed, AutoWork, ref _lockedDocument, ref _reuseLockedDoc, base.MoveNext,
                GetCurrent, SetCurrent);
        }

        public override void Refresh()
        {
            WorkItemResultsUtils.CommonRefresh(Session, GetQueue, AutoFeed,
                ref _lockedDocument, ref _reuseLockedDoc,
                base.Refresh, GetQuery);
        }

        #endregion

        protected override void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    try
                    {
                        if (_releaseAutoFeedLockOnDispose)
                        {
                            // Clears the tracked lock state by reference, so a later dispose does
                            // not release it again.
                            WorkItemResultsUtils.CommonReleaseAutoFeedLock(Session, ref _lockedDocument, ref _reuseLockedDoc);
                        }
                    }
                    // releasing the lock may throw ObjectDisposedException,
                    // just log the error
                    catch (ObjectDisposedException obEx)
                    {
                        string error = "ObjectDisposedException: Message [" + obEx.Message + "] Source [" + obEx.Source + "]";
                        ErrorViewerWriter.Write(0, error, Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                }

                _isDisposed = true;
            }
            // Runs outside the guard, so the base class sees every Dispose call, including
            // repeated ones.
            base.Dispose(isDisposing);
        }
    }
}
