using System;
using System.Security.Principal;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Batch
{
	/// <summary>
	/// Represents a collection of scan batches.
	/// </summary>
	public class BatchScanResults: DataObjectResults<BatchScan>, IBatchResults
	{
		private Session _session;
		private bool _secure = true;

		/// <summary>
		/// Do not use
		/// </summary>
		[Obsolete("Do not use.", true)]
		public BatchScanResults()
		{
		}

		#region IBatchResults Members

		/// <summary>
		/// Gets the <see cref="BatchType"/> of the batch objects in the list.
		/// </summary>
		public Meldanix.Common.Core.BatchType BatchType
		{
			get
			{
				return Meldanix.Common.Core.BatchType.BATCH_SCAN;
			}
		}

		public IBatch CurrentBatch
		{
			get
			{
				return Current;
			}
		}

		/// <summary>
		/// Gets or sets whether or not only those scan queues viewable by the user is returned set in 
		/// the session. Default is true.
		/// </summary>
		public bool Secure
		{
			get
			{
				return _secure;
			}
			set
			{
				_secure = value;
			}
		}

		#endregion

		/// <summary>
		/// Determines whether or not the obj may be inserted into the result set.
		/// </summary>
		/// <param name="obj">The object to be checked.</param>
		/// <returns>true if the object may be inserted; false otherwise.</returns>
		protected override bool allowInsert(Core.Batch.BatchScan obj)
		{
			if(_secure)
				if(ScanQueue.GetScanQueues(_session).Find(obj.ScanQueue.ID) == null)
					return false;
			return true;
		}

		/// <summary>
		/// Gets and sets the session in which this object is to operate when run.
		/// </summary>
		public object SessionObject
		{
			get { return _session; }
			set { _session = value as Session; }
		}

		/// <summary>
		/// Gets and sets the session in which this object is to operate when run.
		/// </summary>
		public Session Session
		{
			get { return _session; }
			set { _session = value; }
		}
	}

	/// <summary>
	/// Represents a collection of processing batches.
	/// </summary>
	public class BatchProcessResults: DataObjectResultsBase<BatchProcess>, IBatchResults
	{
		private Session _session;
		private bool _secure = true;

		/// <summary>
		/// Do not use
		/// </summary>
		[Obsolete("Do not use.", true)]
		public BatchProcessResults()
		{
		}

		#region IBatchResults Members

		/// <summary>
		/// Gets the <see cref="BatchType"/> of the batch objects in the list.
		/// </summary>
		public Meldanix.Common.Core.BatchType BatchType
		{
			get
			{
				return Meldanix.Common.Core.BatchType.BATCH_SCAN;
			}
		}

		public IBatch CurrentBatch
		{
			get
			{
				return Current;
			}
		}

		/// <summary>
		/// Gets or sets whether or not only those scan queues viewable by the user is returned set in 
		/// the session. Default is true.
		/// </summary>
		public bool Secure
		{
			get
			{
				return _secure;
			}
			set
			{
				_secure = value;
			}
		}

		#endregion

		/// <summary>
		/// Determines whether or not the obj may be inserted into the result set.
		/// </summary>
		/// <param name="obj">The object to be checked.</param>
		/// <returns>true if the object may be inserted; false otherwise.</returns>
		protected override bool allowInsert(Core.Batch.BatchProcess obj)
		{
			return true;
		}

		protected override BatchProcess createObject()
		{
			return new BatchProcess(_session);
		}

		/// <summary>
		/// Gets and sets the session in which this object is to operate when run.
		/// </summary>
		public object SessionObject
		{
			get { return _session; }
			set { _session = value as Session; }
		}

		/// <summary>
		/// Gets and sets the session in which this object is to operate when run.
		/// </summary>
		public Session Session
		{
			get { return _session; }
			set { _session = value; }
		}
	}
}
