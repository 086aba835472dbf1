using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Meldanix.Common.Core;
using FenteLor;

namespace Meldanix.Core.Batch.Routing
{
	/// <summary>
	/// Sub status step object.
	/// </summary>
	public class BatchDocumentSubStep : IBatchDocumentSubStep
	{
		/// <summary>
		/// Sub status step ID
		/// </summary>
		public long subStatusID { get; set; }

		/// <summary>
		/// Subscriber to this step.
		/// </summary>
		private BatchDocumentStep _subscriber;

		/// <summary>
		/// Sub status.
		/// </summary>
		private BatchDocumentSubStatus _subStatus;

		/// <summary>
		/// Name.
		/// </summary>
		private string _name;

		/// <summary>
		/// Batch Count
		/// </summary>
		private long _batchCount;

		/// <summary>
		/// Computes this sub-step's change-detection value and stores it in HashCode, where the
		/// parent step's hash reads it back. The parent's hash therefore only reflects this
		/// sub-step after this method has been called.
		/// </summary>
		public static long GetHashCode(BatchDocumentSubStep bss)
		{
			StringBuilder sharedMenuKey = new StringBuilder();
			// Name is not part of the hash, so renaming a sub-step leaves its value unchanged.
			sharedMenuKey.Append(bss.subStatusID.ToString() + "|");
			sharedMenuKey.Append(bss.SubStatus.ToString() + "|");
			sharedMenuKey.Append(bss.BatchCount.ToString() + "|");

			byte[] input = System.Text.Encoding.UTF8.GetBytes(sharedMenuKey.ToString());
			SHA256 sha256 = new SHA256Cng();
			byte[] hash = sha256.ComputeHash(input);
			// The 32-byte digest is split into four 8-byte longs and folded with XOR, the same
			// reduction the parent step uses.
			bss.HashCode = hash.Slice(8).Select(slice => BitConverter.ToInt64(slice.ToArray(), 0)).Aggregate((sum, index) => sum ^ index);
			return bss.HashCode;
		}

		internal long HashCode { get; set; }

		/// <summary>
		/// Sub-status
		/// </summary>
		public BatchDocumentSubStatus SubStatus
		{
			get { return this._subStatus; }
			set { this._subStatus = value; }
		}

		/// <summary>
		/// Name
		/// </summary>
		public string Name
		{
			get { return this._name; }
			set { this._name = value; }
		}

		/// <summary>
		/// Batch Count
		/// </summary>
		public long BatchCount
		{
			get { return this._batchCount; }
			set { this._batchCount = value; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="subStatus"></param>
		public BatchDocumentSubStep(BatchDocumentSubStatus subStatus)
		{
			this.SubStatus = subStatus;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="subStatus">Batch document sub-status.</param>
		/// <param name="name">Batch document sub-status name.</param>
		public BatchDocumentSubStep(BatchDocumentSubStatus subStatus, string name)
		{
			this.SubStatus = subStatus;
			this.Name = name;
		}

		/// <summary>
		/// Entry logic for sub-step.
		/// </summary>
		/// <param name="subscriber">Batch document step.</param>
		public void Entry(BatchDocumentStep subscriber)
		{
			this._subscriber = subscriber;
		}

		/// <summary>
		/// Process logic for sub-step; like Exit, a plain sub-step has nothing of its own to do.
		/// </summary>
		public void Process()
		{}

		/// <summary>
		/// Exit logic for sub-step.
		/// </summary>
		public void Exit()
		{}
	}
}
