using Meldanix.Common;
using System;
using System.Collections.Concurrent;
using System.Data;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// A fulltext indexing job. A collection of individual indexing jobs must be managed by the host that calls indexing methods on an <see cref="Index"/>
	/// </summary>
	public class FullTextIndexJob : IDisposable
	{
		#region Fields

		/// <summary>
		/// Guards against cleaning up twice when Dispose is called again or the finalizer also
		/// runs.
		/// </summary>
		private bool disposedValue;

		#endregion

		#region Constructors

		internal FullTextIndexJob(Index index)
		{
			Guard.VerifyArgumentNotNull(index, nameof(index));
			Index = index;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Pending items are a FIFO queue; the other collections are unordered bags.
		/// </summary>
		internal ConcurrentQueue<WorkItem> PendingItems { get; } = new ConcurrentQueue<WorkItem>();
		internal ConcurrentBag<WorkItem> DeletedItems { get; } = new ConcurrentBag<WorkItem>();
		internal ConcurrentBag<WorkItem> ReIndexedItems { get; } = new ConcurrentBag<WorkItem>();
		internal ConcurrentBag<WorkItem> FailedItems { get; } = new ConcurrentBag<WorkItem>();
		internal ConcurrentBag<WorkItem> AllWorkItems { get; } = new ConcurrentBag<WorkItem>();
		internal Index Index { get; private set; }
		internal DataTable NewEntries { get; set; }
		internal DataTable ModifiedEntries { get; set; }

		internal bool HasProcessingWork
		{
			get
			{
				// True when any per-item collection is non-empty; AllWorkItems and the data tables
				// are not counted.
				if ((DeletedItems?.Count > 0)
					|| (ReIndexedItems?.Count > 0)
					|| (PendingItems?.Count > 0)
					|| (FailedItems?.Count > 0))
				{
					return true;
				}

				return false;
			}
		}

		internal bool HasUtilityWork
		{
			get { return Index?.RunCompression ?? false; }
		}

		#endregion

		#region dispose pattern

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				// Managed members are released only on an explicit Dispose; the finalizer path
				// must not touch them, as they may already be finalized.
				if (disposing)
				{
					NewEntries?.Dispose();
					ModifiedEntries?.Dispose();
					// AllWorkItems is not disposed here; its items are released through the
					// other collections.
					PendingItems?.Action(wi => wi.Dispose());
					ReIndexedItems?.Action(wi => wi.Dispose());
					DeletedItems?.Action(wi => wi.Dispose());
					FailedItems?.Action(wi => wi.Dispose());
				}

				disposedValue = true;
			}
		}

		~FullTextIndexJob()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(false);
		}

		// This code added to correctly implement the disposable pattern.
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
