using System;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Unity;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.Query;

namespace Meldanix.Workflow.Core.WorkItemQuery.Results
{
    public class WrappedFolderResults : WrappedFolderResultsBase
    {
        #region Variable(s)
        private bool _reuseLockedDoc;
        private bool _autoFeed;
        private bool _autoWork;
        private IWorkItem _lockedDocument;
        private bool _isDisposed;
        /// <summary>
        /// The default is true, so a folder lock taken by auto-feed is released on disposal unless
        /// the caller turns this off.
        /// </summary>
        private bool _releaseAutoFeedLockOnDispose = true;
        #endregion

        /// <summary>
        /// Default constructor for WrappedFolderResults.
        /// </summary>
        public WrappedFolderResults() { }

        #region Overridden methods and properties

        /// <summary>
        /// Determines whether to pull the first resulting item and automatically work it if requested
        /// by the calling method
        /// </summary>
        /// <returns>
        /// Return True to pull the item from the head of the list and automatically work it.
        /// Return false to turn off this behavior.
        /// </returns>
        public override bool AutoWork
        {
            get
            {
                return _autoWork;
            }
            set
            {
                // The setting is pushed down to a wrapped WrappedFolderResults so that both layers
                // agree. With any other wrapped type, only this layer changes.
                if (WrappedResults is WrappedFolderResults wrappedFolderResults)
                {
                    wrappedFolderResults.AutoWork = value;
                }
                _autoWork = value;
            }
        }

        /// <summary>
        /// Determines whether to pull the first resulting item, lock it and automatically feed it if requested
        /// by the calling method
        /// </summary>
        /// <returns>
        /// Return True to pull the item from the head of the list and automatically Lock/Feed the item to prevent
        /// other users from getting the same item.
        /// Return false to turn off this behavior.
        /// </returns>
        public override bool AutoFeed
        {
            get
            {
                return _autoFeed;
            }
            set
            {
                if (WrappedResults is WrappedFolderResults wrappedFolderResults)
                {
                    wrappedFolderResults.AutoFeed = value;
                }
                _autoFeed = value;
            }
        }

        /// <summary>
        /// A value indicating whether the lock on the current feeder Folder should be released when these results are disposed.
        /// </summary>
        public override bool ReleaseAutoFeedLockOnDispose
        {
            get
            {
                return _releaseAutoFeedLockOnDispose;
            }
            set
            {
                if (WrappedResults is WrappedFolderResults wrappedFolderResults)
                {
                    wrappedFolderResults.ReleaseAutoFeedLockOnDispose = value;
                }

                _releaseAutoFeedLockOnDispose = value;
            }
        }

        /// <summary>
        /// Whether or not this result set will retrieve assignments for the Folder in the results set.
        /// </summary>
        /// <returns> 
        /// Return true to retreieve assignments and therefore allow the Folder object
        /// to ascertain which assignment(s) it has and the action(s) the user can take on
        /// that item.
        /// Return false to turn off retrieval of assignment information.
        /// </returns>
        public override Boolean RetrieveAssignments
        {
            get { return false; }
        }

        /// <summary>
        /// Move to the next Folder in the Folder results.
        /// </summary>
        public override bool MoveNext()
        {
            // The shared helper is given the lock state by ref, so the locked item and the reuse
            // flag persist between calls. The base MoveNext is passed as a delegate so the helper
            // decides when to advance.
            return WorkItemResultsUtils.CommonMoveNext(this.Session,
                                                       this.GetQueue,
                                                       this.GetQuery,
                                                       this.AutoFeed,
                                                       this.AutoWork,
                                                       ref _lockedDocument,
                                                       ref _reuseLockedDoc,
                                                       () => base.MoveNext(),
                                                       this.GetCurrent,
                                                       this.SetCurrent);
        }

        /// <summary>
        /// Required by the IWorkItemContentResults interface.  
        /// Refreshes the item in the results
        /// </summary>
        public override void Refresh()
        {
            // Shares the same locked-item state as MoveNext, so a refresh and later moves see one
            // consistent lock.
            WorkItemResultsUtils.CommonRefresh(this.Session, this.GetQueue, this.AutoFeed, ref _lockedDocument, ref _reuseLockedDoc, base.Refresh<WrappedFolderResults>, this.GetQuery);
        }

        /// <summary>Releases the unmanaged resources used by the <see cref="T:Meldanix.Workflow.Core.WorkItemQuery.Results.WrappedFolderResults" /> and optionally releases the managed resources.</summary>
        /// <param name="isDisposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(Boolean isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    try
                    {
                        // Release errors are logged and not rethrown, so Dispose always finishes
                        // and base.Dispose still runs.
                        if (_releaseAutoFeedLockOnDispose)
                        {
                            WorkItemResultsUtils.CommonReleaseAutoFeedLock(Session, ref _lockedDocument, ref _reuseLockedDoc);
                        }
                    }
                    catch (ObjectDisposedException ex)
                    {
                        string message = string.Format("ObjectDisposedException: Message [{0}] Source [{1}] ", ex.Message, ex.Source);
                        ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                }
                // Set even on the non-disposing path, so the lock release is never attempted after
                // the first Dispose call.
                _isDisposed = true;
            }
            base.Dispose(isDisposing);
        }
        #endregion
    }
}
