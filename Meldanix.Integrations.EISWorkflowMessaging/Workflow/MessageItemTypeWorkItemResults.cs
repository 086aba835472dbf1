/*
 * Exposes wrapped message-item query results through the workflow results interface. Every
 * property, enumeration call, refresh, sort and column save is forwarded to one
 * WrappedMessageItemTypeResultsBase supplied at construction. Disposal follows the standard
 * dispose pattern and disposes that wrapped object once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Integrations.EISWorkflowMessaging.Workflow
{

    public class MessageItemTypeWorkItemResults : IWorkItemResultsImpl
    {
        /// <summary>
        /// Holds the single source of all state. Queue, flags, the current item and the query all
        /// live on this object, so nothing is cached here.
        /// </summary>
        private readonly WrappedMessageItemTypeResultsBase  _messagedataItemResults;
        private readonly Session                            _session;
        /// <summary>
        /// Set after the first dispose, so repeated Dispose calls do not dispose the wrapped
        /// results again.
        /// </summary>
        private bool    _isDisposed;

        public MessageItemTypeWorkItemResults(Session session, WrappedMessageItemTypeResultsBase messageTypeResults)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(messageTypeResults, "messageDataTypeResults");
            _session = session;
            _messagedataItemResults = messageTypeResults;
        }

        internal WrappedMessageItemTypeResultsBase     MessageItemResults
        {
            get { return _messagedataItemResults; }
        }

        public Session  Session
        {
            get { return _session; }
        }

        public IQueue Queue
        {
            get { return MessageItemResults.Queue; }  set { MessageItemResults.Queue = value; }
        }

        public bool AutoFeed
        {
            get { return MessageItemResults.AutoFeed; } set { MessageItemResults.AutoFeed = value; }
        }

        public bool ReleaseAutoFeedLockOnDispose
        {
            get { return MessageItemResults.ReleaseAutoFeedLockOnDispose; } set { MessageItemResults.ReleaseAutoFeedLockOnDispose = value; }
        }

        public bool AutoWork
        {
            get { return MessageItemResults.AutoWork; } set { MessageItemResults.AutoWork = value; }
        }

        public bool RespectSecurityKeywords
        {
            get { return MessageItemResults.RespectSecurityKeywords; } set { MessageItemResults.RespectSecurityKeywords = value; }
        }

        /// <summary>
        /// The typed Current, the non-generic IEnumerator.Current and MoveNext all forward to the
        /// same wrapped object, so they move together.
        /// </summary>
        public IWorkItem    Current 
        {
            get { return MessageItemResults.Current; }
        }

        public bool RetrieveAssignments
        {
            get { return MessageItemResults.RetrieveAssignments; }
        }

        public IList<long>  CurrentAssignmentIDList
        {
            get { return MessageItemResults.CurrentAssignmentIDList; }
        }

        public ICoreObjectList<ICoreAbsQueryDisplayItem>    DisplayItems
        {
            get { return MessageItemResults.DisplayItems; }
        }

        public DocumentResults  LegacyResults
        {
            get { throw new NotImplementedException("LegacyResults only valid for Documents"); }
        }

        public IWorkItemQueryImpl    Query
        {
            get { return MessageItemResults.Query; }
            set { MessageItemResults.Query = value; }
        }

        /// <summary>
        /// Both GetEnumerator overloads return the wrapped object's enumerator rather than this
        /// instance.
        /// </summary>
        public  IEnumerator<IWorkItem>  GetEnumerator()
        {
            return MessageItemResults.GetEnumerator();
        }

        public void Refresh()
        {
            MessageItemResults.Refresh();
        }

        public void Dispose()
        {
            // Suppressing finalization tells the runtime that the wrapped results have already
            // been released.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing is false, the wrapped results are left alone, because managed objects may
        /// already have been finalized. The flag is still set, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    MessageItemResults.Dispose();
                }
                _isDisposed = true;
            }
        }

        IEnumerator IEnumerable.    GetEnumerator()
        {
            return MessageItemResults.GetEnumerator();
        }

        object IEnumerator. Current
        {
            get { return MessageItemResults.Current; }
        }

        public bool MoveNext()
        {
            return MessageItemResults.MoveNext();
        }

        /// <summary>
        /// Non-generic Reset throws. Enumeration only moves forward through MoveNext.
        /// </summary>
        void IEnumerator.    Reset()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Forwards the column position and width values unchanged, with the caller's session
        /// rather than the stored one.
        /// </summary>
        public void SaveDisplayColumns(ISession session, long sequenceNum, long width, long groupSequenceNum)
        {
            MessageItemResults.SaveDisplayColumns(session, sequenceNum, width, groupSequenceNum);
        }

        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            MessageItemResults.SortResults(item, order);
        }
    }
}
