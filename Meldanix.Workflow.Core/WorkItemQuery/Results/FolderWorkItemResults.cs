using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Meldanix.ChangeControl.Shared;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.StateStore.Abstractions;
using Meldanix.Workflow.Core.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.CoreAbstractions;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.WorkItemQuery.Results
{
	/// <summary>
	/// Folders wraps around the legacy FolderResults object to avoid confusion when WorkItemResults is combined with Workflow terms for results
	/// </summary>
	public class FolderWorkItemResults : IWorkItemResultsImpl, IWorkItemContentResults,
		IWorkItemInternal,
        IWorkItemLegacyResults,
        IWorkItemWorkflowResults
	{
		#region instance data

		private readonly WrappedFolderResultsBase _folderResults;
		private readonly Meldanix.Core.Session _session;
		private bool _isDisposed;
		#endregion

		#region constructor

		/// <summary>
		/// Constructs a new instance of Folder Results
		/// </summary>
		/// <param name="session">The session (must not be null)</param>
		/// <param name="folderresults">The FolderResults (must not be null)</param>
        public FolderWorkItemResults(Meldanix.Core.Session session, WrappedFolderResultsBase folderresults)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(folderresults, "folderresults");

			_session = session;
			_folderResults = folderresults;
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets the FolderResults
		/// </summary>
        internal WrappedFolderResultsBase FolderResults { get { return _folderResults; } }


		/// <summary>
		/// Gets the Session
		/// </summary>
		public Meldanix.Core.Session Session { get { return _session; } }

		#endregion
        
		#region IWorkItemResultsImpl Members

		/// <summary>
		/// get or sets temporary work list
		/// </summary>
		public IQueue Queue
		{
			get { return FolderResults.Queue; }
			set { FolderResults.Queue = value; }
		}

        /// <summary>
        /// get or sets whether to use AutoFeed to fill the Queue
        /// </summary>
        public bool AutoFeed
        {
            get
            { return FolderResults.AutoFeed; }
            set
            { FolderResults.AutoFeed = value; }
        }

        /// <summary>
        /// get or sets whether to release the AutoFeed lock when the object is Disposed
        /// </summary>
        public bool ReleaseAutoFeedLockOnDispose
        {
            get
            { return FolderResults.ReleaseAutoFeedLockOnDispose; }
            set
            { FolderResults.ReleaseAutoFeedLockOnDispose = value; }
        }

		/// <summary>
		/// Indicates whether to use AutoWork to get a Folder
		/// </summary>
		public bool AutoWork
		{
			get { return FolderResults.AutoWork; }
			set { FolderResults.AutoWork = value; }
		}

		/// <summary>
		/// Sets whether to respect security keywords
		/// (true) or ignore security keywords (false)
		/// </summary>
		public bool RespectSecurityKeywords
		{
			// Security keywords are not supported for folders; reads always return false and
			// writes are ignored.
			get { return false; }
            set {}
		}
		#endregion

		#region IWorkResults Members

		/// <summary>
		/// Gets the current item
		/// </summary>
		public IWorkItem Current
		{
#pragma warning disable 618
			get
			{
				return ((DataObjectResultsBase<Meldanix.Core.Folder>)FolderResults).Current;
			}
#pragma warning restore 618
		}
		#endregion

		#region IWorkItemContentResults Members
        public bool RetrieveAssignments
        {
            get
            {
                return FolderResults.RetrieveAssignments;
            }
        }
		public IList<long> CurrentAssignmentIDList
		{
			get
			{
				return FolderResults.CurrentAssignmentIDList;
			}
		}
		#endregion

		#region IWorkItemDisplay Members

		/// <summary>
		/// list of displaytems (wrappers around display columns) for the metadata to show
		/// </summary>
		public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
		{
			get
			{
				// A null display list from the wrapped results yields an empty list rather than
				// null.
				if (FolderResults.DisplayItems == null)
				{
					return new CoreObjectList<ICoreAbsQueryDisplayItem>();
				}
				else
				{
					return new CoreObjectList<ICoreAbsQueryDisplayItem>(FolderResults.DisplayItems.Select(o => new
					CoreAbsQueryDisplayItem(o)));
				}
			}
		}
		#endregion

		#region IWorkItemLegacyResults Members

		/// <summary>
		/// Gets the LegacyResults
		/// </summary>
#pragma warning disable 618
		public DocumentResults LegacyResults
        {
            // Folders have no legacy DocumentResults, so reading this property always throws.
            get { throw new NotSupportedException("LegacyResults only valid for Documents"); }
		}
#pragma warning restore 618

		/// <summary>
		/// Gets or sets the IWorkItemQueryImpl
		/// </summary>
		public IWorkItemQueryImpl Query
		{
			get { return FolderResults.Query; }
			set { FolderResults.Query = value; }
		}
		#endregion

		#region IWorkItemResults Members
		/// <summary>
		/// Gets an IEnumerator for the Results
		/// </summary>
		/// <returns>An IEnumerator for the Results</returns>
		public IEnumerator<IWorkItem> GetEnumerator()
		{
			return ((DataObjectResultsBase<Meldanix.Core.Folder>)FolderResults).GetEnumerator();
		}

		/// <summary>
		/// Refreshes the results of the query
		/// </summary>
		public void Refresh()
		{
			// Refreshes the wrapped folder results in place; folders have no compiled-query path.
			FolderResults.Refresh();
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposes of this object
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of this object (standard implementation)
		/// </summary>
		/// <param name="disposing">Indicates whether the object is disposing or finalizing</param>
		protected virtual void Dispose(bool disposing)
		{
			// Guards against disposing the wrapped results twice.
			if (!_isDisposed)
			{
				if (disposing)
				{
					// dispose managed resources
					((DataObjectResultsBase<Meldanix.Core.Folder>)FolderResults).Dispose();
				}

				_isDisposed = true;
			}
		}
		#endregion

		#region IEnumerator Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((DataObjectResultsBase<Meldanix.Core.Folder>)FolderResults).GetEnumerator();
		}

		object IEnumerator.Current
		{
			get { return ((DataObjectResultsBase<Meldanix.Core.Folder>)FolderResults).Current; }
		}

		/// <summary>
		/// Moves to the next item in the dataset
		/// </summary>
		/// <returns>Whether there is a another folder in the results list or not</returns>
		public bool MoveNext()
		{
			return ((DataObjectResultsBase<Meldanix.Core.Folder>)FolderResults).MoveNext();
		}

		void System.Collections.IEnumerator.Reset()
		{
			// The results are forward-only; restart by calling Refresh.
			throw new NotSupportedException();
		}
		#endregion
        
        /// <summary>
        /// calls the FolderResults.SaveDisplayColumns with the given session, sequence number, width and group sequence number
        /// </summary>
        public void SaveDisplayColumns(ISession session, long sequenceNum, long width,
            long groupSequenceNum)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(sequenceNum);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNum);
            FolderResults.SaveDisplayColumns((Meldanix.Core.Session)session, sequenceNum, width, groupSequenceNum);
        }

        /// <summary>
        /// calls the FolderResults.SortResults with the given item to sort on and the order to sort 
        /// </summary>
        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);
            // The item must be a CoreAbsQueryDisplayItem wrapping a QueryDisplayItem, as produced
            // by DisplayItems; other implementations throw InvalidCastException.
            FolderResults.SortResults((QueryDisplayItem)((CoreAbsQueryDisplayItem)item).CoreObject, order);
        }
    }
}
