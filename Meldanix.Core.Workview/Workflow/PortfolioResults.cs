using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Workflow;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.WorkItemQuery.Results;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Core.Workview.Workflow
{
    /// <summary>
    /// Result set of work items handed to the workflow engine. Enumeration runs through a cached
    /// enumerator over the item list, and any item whose ID is in the substitute map is swapped for
    /// the substitute when read through Current.
    /// </summary>
    public class PortfolioResults : IWorkItemDisplay, IRelatedWorkItemResults
    {
        #region Member Variables
        private Dictionary<long, IWorkItem> _substituteMap;
        private List<IWorkItem> _resultItems = new List<IWorkItem>();
        private IQueryResults _results;
        private IEnumerator<IWorkItem> _enumerator;
        #endregion

        /// <summary>
        /// The query results are drained completely in the constructor, so later enumeration never
        /// goes back to the query.
        /// </summary>
        public PortfolioResults(IQueryResults results, IEnumerable<IWorkItem> substituteItems, IWorkItem parentItem) {
            this._results = results;

            // The map must exist before any enumeration, because Current reads it for every
            // non-null item.
            loadSubstituteMap(substituteItems);

            // A work-view parent that carries no event parameter object has nothing to pass on to
            // its children, so it is treated as having no parent.
            if (parentItem != null && parentItem is IWorkViewWorkItem && (parentItem as IWorkViewWorkItem).EventParameterObject == null) {
                parentItem = null;
            }

            makeResultSet(parentItem);

        }

        /// <summary>
        /// Used with related portfolios where we don't have results.
        /// </summary>
        public PortfolioResults() {
            // Current looks items up in this map, so it must not be null even when no substitutes
            // are given.
            this._substituteMap = new Dictionary<long, IWorkItem>();
            // Creates the enumerator up front so MoveNext and Current do not fail on an empty set.
            GetEnumerator();
        }

        /// <summary>
        /// Used for creating a result set from an external source.
        ///  
        /// NOTE: Since OEM integration uses this for multiple integration types, do not remove it.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="classID"></param>
        /// <param name="objectID"></param>
        internal void AddResultItem(Session session, long classID, long objectID) {
            // Passing null for the object leaves the lookup of the object to MakeWorkItem. A null
            // result is skipped rather than added to the list.
            IWorkViewWorkItem workItem = ServiceProvider.GetRequiredService<IWorkflowUtilityFactory>().WorkflowUtility.MakeWorkItem(session, classID, objectID, null);

            if (workItem != null) {
                this._resultItems.Add(workItem);
            }
            // List enumerators fail after the list changes, so a fresh one is made after every
            // add. This also restarts the enumeration position.
            GetEnumerator(); // force the re-creation of the enumerator
        }

        /// <summary>
        /// Used for creating a result set from an external source.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="obj"></param>
        /// <remarks>
        /// NOTE: Since OEM integration uses this for multiple integration types, do not remove it.
        /// </remarks>
        internal void AddResultItem(Session session, IObject obj) {
            IWorkViewWorkItem workItem = ServiceProvider.GetRequiredService<IWorkflowUtilityFactory>().WorkflowUtility.MakeWorkItem(session, obj.ClassID, obj.ID, obj);

            if (workItem != null) {
                this._resultItems.Add(workItem);
            }
            GetEnumerator(); // force the re-creation of the enumerator
        }

        /// <summary>
        /// Used for creating a result set from an external source for COTS integration purposes.
        /// 
        /// NOTE: Since OEM integration uses this for multiple integration types, do not remove it.
        /// </summary>
        internal void AddDocumentResultItem(Session session, Document doc) {

            if (doc != null) {
                this._resultItems.Add(doc);
            }
            GetEnumerator(); // force the re-creation of the enumerator
        }

        [Obsolete("Call AddDocumentResultItem(Session, Document) instead and pass session in since workitems no longer contain sessions.")]
        internal void AddDocumentResultItem(Session session, long docID) {
            Document doc = Document.FromID(session, docID);
            this.AddDocumentResultItem(session, doc);
        }

        /// <summary>
        /// The number of items in the result list used by this object.
        /// </summary>
        internal long Count {
            get {
                return this._resultItems.Count;
            }
        }

        /// <summary>
        /// Duplicate IDs in substituteItems throw from Dictionary.Add. A null sequence just leaves
        /// the map empty.
        /// </summary>
        private void loadSubstituteMap(IEnumerable<IWorkItem> substituteItems) {
            this._substituteMap = new Dictionary<long, IWorkItem>();
            if (substituteItems != null) {
                foreach (IWorkItem workItem in substituteItems) {
                    this._substituteMap.Add(workItem.ID, workItem);
                }
            }
        }

        /// <summary>
        /// Pulls view data until GetNextViewData returns null and makes one work item per row,
        /// keeping the query's order.
        /// </summary>
        private void makeResultSet(IWorkItem parentItem) {
            IViewData viewData = this._results.GetNextViewData();
            while (viewData != null) {
                // Create workItem for this view data object

                IWorkViewWorkItem workItem = ServiceProvider.GetRequiredService<IWorkflowUtilityFactory>().WorkflowUtility.MakeWorkItem(viewData.Session, viewData.DisplayClassID, viewData.DisplayObjectID, null);

                // An object ID of zero with a _compositeKey column means the row is identified by
                // its composite key. The object is loaded by that key, and its real ID replaces
                // the zero, so later lookups in the substitute map use that ID.
                if (viewData.DisplayObjectID == 0 && viewData.ContainsColumn("_compositeKey")) {
                    //if the item has a composite key, find the object and set it in the workItem.
                    //For efficiency, grab result object and pass it to workItem.

                    Meldanix.Data.Legacy.GenericDataObject data = viewData.GetResultDataObject;
                    // The row's data object is passed along with the key so the work item does not
                    // have to query for it again.
                    workItem.SetCompositeKeyContext(viewData["_compositeKey"].ToString(), data);
                    IObject obj = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>().GetObject(viewData.Session, workItem.ClassID, workItem.CompositeKey);
                    workItem.Object = obj;
                    workItem.ID = obj.ID;
                }

                // Assign the parent item as the event parameter object
                // of the child work item.
                if (parentItem != null && parentItem is IWorkViewWorkItem) {
                    // Each child inherits the parent's event parameter object. A child's existing
                    // value is left unchanged when the parent has none.
                    object eventParameterObject = (parentItem as IWorkViewWorkItem).EventParameterObject;
                    if (eventParameterObject != null) {
                        workItem.EventParameterObject = eventParameterObject;
                    }
                }

                this._resultItems.Add(workItem);
                viewData = this._results.GetNextViewData();
            }
            GetEnumerator(); // force the re-creation of the enumerator
        }
        #region IWorkItemResultsBase Members

        /// <summary>
        /// Only the current enumerator is disposed. The item list stays usable, and GetEnumerator
        /// can build a new enumerator.
        /// </summary>
        public void Dispose() {
            if (this._enumerator != null) {
                this._enumerator.Dispose();
            }
        }

        public bool MoveNext() {
            return this._enumerator.MoveNext();
        }

        public void Reset() {
            this._enumerator.Reset();
        }

        /// <summary>
        /// Current returns the substitute for the item's ID when one exists, otherwise the
        /// enumerated item itself. TryGetValue clears workItem on a miss, so the enumerated item is
        /// read again.
        /// </summary>
        public Meldanix.Workflow.IWorkItem Current {
            get {
                Meldanix.Workflow.IWorkItem workItem = this._enumerator.Current;

                if (workItem != null) // substitutes only apply to non-null items
                {
                    if (!this._substituteMap.TryGetValue(workItem.ID, out workItem)) {
                        workItem = this._enumerator.Current;
                    }
                }

                return workItem;
            }
        }

        public bool HasWorkItems {
            get {
                return this._resultItems.HasItems();
            }
        }
        #endregion

        #region IWorkItemDisplay Members

        /// <summary>
        /// One shared empty list is returned instead of null, so callers can enumerate display
        /// items without checking for null.
        /// </summary>
        private static readonly ICoreObjectList<ICoreAbsQueryDisplayItem> _emptyDisplayItems = new EmptyDisplayItemList();  //issue 47883: need to return an empty array if there are no display items

        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems {
            get {
                return _emptyDisplayItems;
            }
        }

        /// <summary>
        /// Portfolio results have no display columns, so this call intentionally does nothing.
        /// </summary>
        public void SaveDisplayColumns(ISession session, long sequenceNum, long width, long groupSequenceNum) {
            // dont save
        }

        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order) {
            // dont sort
        }

        #endregion

        #region IEnumerable<IWorkItem> Members

        /// <summary>
        /// Replaces the enumerator that MoveNext, Reset and Current use, so every call restarts
        /// iteration for every consumer of this object.
        /// </summary>
        public IEnumerator<IWorkItem> GetEnumerator() {
            this._enumerator = this._resultItems.GetEnumerator();
            return this._enumerator;
        }

        #endregion

        #region IEnumerable<IWorkItem> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Unlike the typed Current, this returns the raw enumerated item without applying
        /// substitutes.
        /// </summary>
        object System.Collections.IEnumerator.Current {
            get { return this._enumerator.Current; }
        }

        #endregion

        /// <summary>
        /// Implementation of ICoreObjectList&lt;ICoreAbsQueryDisplayItem&gt; that is an empty list
        /// </summary>
        private class EmptyDisplayItemList : ICoreObjectList<ICoreAbsQueryDisplayItem>
        {
            private static readonly List<ICoreAbsQueryDisplayItem> _list = new List<ICoreAbsQueryDisplayItem>();

            public int Count {
                get {
                    return 0;
                }
            }

            public ICoreAbsQueryDisplayItem this[int index] {
                get {
                    // Any index is out of range for a list that is always empty.
                    throw new ArgumentOutOfRangeException("index");
                }
            }

            public ICoreAbsQueryDisplayItem Find(long id) {
                return null;
            }

            public ICoreAbsQueryDisplayItem Find(string name) {
                return null;
            }

            public System.Collections.Generic.IEnumerator<ICoreAbsQueryDisplayItem> GetEnumerator() {
                return _list.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return _list.GetEnumerator();
            }

            public int IndexOf(ICoreAbsQueryDisplayItem item) {
                return -1;
            }
        }
    }
}
