/*
 * Presents a WrappedChartResultsBase to the workflow engine as work item results and passes the
 * current item, enumeration, refresh, queue, query and display items through to it. Auto-feed,
 * auto-work, assignment retrieval and security keywords are fixed off, and their setters ignore
 * values. Disposing this object disposes the wrapped results, and with them the data reader that
 * ChartWorkItemQuery.Execute opened.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using DocumentResults = Meldanix.Core.DocumentResults;
using Meldanix.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.WorkflowWrapper
{
    public class ChartWorkItemResults : Meldanix.Workflow.Core.WorkItemQuery.Results.IWorkItemResultsImpl
    {
        /// <summary>
        /// Set only in the constructor; Refresh swaps the reader inside this object rather than
        /// replacing it.
        /// </summary>
        private WrappedChartResultsBase _chartResults;
        private readonly Meldanix.ISession _session;
        private bool _isDisposed;

        internal ChartWorkItemResults(Meldanix.ISession session, WrappedChartResultsBase chartResults)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(chartResults, nameof(chartResults));

            _session = session;
            _chartResults = chartResults;
        }

        public Meldanix.ISession Session
        {
            get { return _session; }
        }

        public WrappedChartResultsBase ChartResults
        {
            get { return _chartResults; }
        }

        #region IWorkItemResultsUnityLifeCycle 

        public bool AutoFeed 
        {
            get
            {
                return false;
            }
            set
            {
                // Don't do anything
            }
        }

        public bool RetrieveAssignments
        {
            get
            {
                return false;
            }
        }

        public IList<long> CurrentAssignmentIDList
        {
            get { throw new NotImplementedException(); }
        }

        public bool AutoWork 
        {
            get
            {
                return false;
            }
            set
            {
                // Don't do anything
            }
        }

        /// <summary>
        /// Reading falls back to the queue found from the current reader row when none has been
        /// set; a queue set here takes precedence over that lookup.
        /// </summary>
        public Meldanix.Workflow.IQueue Queue
        {
            get { return ChartResults.Queue; }
            set { ChartResults.Queue = value;  }
        }

        #endregion

        public bool ReleaseAutoFeedLockOnDispose 
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool RespectSecurityKeywords 
        {
            get
            {
                return false;
            }
            set
            {
                // Don't do anything
            }
        }
        /// <summary>
        /// Setting a query also makes the wrapped results fetch its queue when the query's strategy
        /// names exactly one queue.
        /// </summary>
        public Meldanix.Workflow.Core.WorkItemQuery.Query.IWorkItemQueryImpl Query
        {
            get { return ChartResults.Query; }
            set { ChartResults.Query = value; }
        }

        public Meldanix.ICoreObjectList<Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem> DisplayItems
        {
            get { return ChartResults.DisplayItems; }
        }

        #region IWorkItemLegacyResults

        public Meldanix.Core.DocumentResults LegacyResults
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        /// <summary>
        /// Null before the first MoveNext and after MoveNext has returned false.
        /// </summary>
        public Meldanix.Workflow.IWorkItem Current
        {
            get { return ChartResults.Current; }
        }

        object IEnumerator.Current
        {
            get { return ChartResults.Current; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once, because later calls find _isDisposed set. The wrapped results, and so the
        /// reader, are released only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    ChartResults.Dispose();
                }
                _isDisposed = true;
            }
        }

        #region IWorkItemResults

        /// <summary>
        /// Enumeration and MoveNext advance the same reader, so a row consumed by one is not seen
        /// by the other, and a second enumeration continues from where the first stopped.
        /// </summary>
        public System.Collections.Generic.IEnumerator<Meldanix.Workflow.IWorkItem> GetEnumerator()
        {
            return ChartResults.GetEnumerator();
        }

        public bool MoveNext()
        {
            return ChartResults.MoveNext();
        }

        /// <summary>
        /// Re-executes the query and swaps the reader inside the wrapped results; with no query set
        /// it does nothing.
        /// </summary>
        public void Refresh()
        {
            ChartResults.Refresh();
        }

        public void Reset()
        {
            throw new System.NotImplementedException();
        }

        public void SaveDisplayColumns(Meldanix.ISession session, long seqNumber, long width, long groupSequenceNumber)
        {
            throw new NotImplementedException();
        }

        public void SortResults(Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem item, Meldanix.DisplayItemOrder order)
        {
            throw new NotImplementedException();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            throw new System.NotImplementedException();
        }

        #endregion
    }
}
