using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.ContentComposer.Core.WorkItem{

    /// <summary>
    /// This class implements <see cref="IRelatedWorkItemResults"/>
    /// </summary>
    internal class RelatedContentComposerBundleResults : IRelatedWorkItemResults{

        private IEnumerable<IWorkItem> _previewDocuments;

        private IEnumerable<IWorkItem> _substituteItems;

        public RelatedContentComposerBundleResults(IEnumerable<IWorkItem> previewDocuments, IEnumerable<IWorkItem> substituteItems){
            _previewDocuments = previewDocuments;
            _substituteItems = substituteItems;

            // The enumerator must be chosen here, because Current, MoveNext and Reset all read
            // _enumerator and would otherwise see null before any GetEnumerator call.
            GetEnumerator(); // Instantiates _enumerator with appropriate enumerable
        }

        /// <summary>
        /// Looks at the substitute items and then the preview documents, matching what enumeration
        /// actually yields.
        /// </summary>
        public bool HasWorkItems{
            get{
                return (_substituteItems != null && _substituteItems.Any()) || _previewDocuments.HasItems();
            }
        }

        public IWorkItem Current{
            get{
                return _enumerator.Current;
            }
        }

        object IEnumerator.Current{
            get{
                return _enumerator.Current;
            }
        }

        /// <summary>
        /// Each call replaces the shared _enumerator, so a new foreach restarts the position that
        /// Current and MoveNext report.
        /// </summary>
        public IEnumerator<IWorkItem> GetEnumerator(){
            // if substituteItems are not null and has one ore more then we use it.
            // otherwise we are going to use the preview documents.
            _enumerator = (_substituteItems != null && _substituteItems.Any()) ? _substituteItems.GetEnumerator() : _previewDocuments.GetEnumerator();
            return _enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator(){
            return GetEnumerator();
        }

        public bool MoveNext(){
            return _enumerator.MoveNext();
        }

        public void Reset(){
            _enumerator.Reset();
        }

        /// <summary>
        /// Gets the placeholder query display items used by the client to order/sort the results.
        /// This is an empty list as the results have no sort order.
        /// </summary>
        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems{
            get{ return new CoreObjectList<ICoreAbsQueryDisplayItem>(); }
        }

        /// <summary>
        /// This is a no-op, since the results have no sort order and thus no sortable columns
        /// </summary>
        /// <param name="session"></param>
        /// <param name="seqNumber"></param>
        /// <param name="width"></param>
        /// <param name="groupSequenceNumber"></param>
        public void SaveDisplayColumns(ISession session, long seqNumber, long width, long groupSequenceNumber){}

        /// <summary>
        /// This is a noop since the results have no sort order and thus no sortable columns
        /// </summary>
        /// <param name="item"></param>
        /// <param name="order"></param>
        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order){}

        private IEnumerator<IWorkItem> _enumerator;


        #region "IDisposable Support"

        /// <summary>
        /// Disposes only the enumerator picked most recently; the underlying sequences are left to
        /// their owners.
        /// </summary>
        public void Dispose(){
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // IDisposable
        protected virtual void Dispose(bool disposing){
            // A second Dispose call returns here, so the enumerator is never disposed twice.
            if (_disposed) return;

            if (disposing){
                _enumerator.Dispose();
            }
            _disposed = true;
        }

        private bool _disposed;

        #endregion
    }
}
