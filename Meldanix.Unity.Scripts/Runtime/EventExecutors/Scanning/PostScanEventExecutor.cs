using System;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Scanning {
	/// <summary>
	/// An executor class that executes a ScanQueue PostScan script.
	/// </summary>
	class PostScanEventExecutor : CanvasEventExecutor<IScanQueuePostScanEventScript> {
		public ScanBatch ScanBatch { get; set; }
		public ScanQueue ScanQueue { get; set; }
		public LongID DocumentID { get; set; }

		private ScanQueuePostScanEventArgs EventArgs { get; set; }
		private ScanQueuePostScanFullIndexEventArgs FullIndexEventArgs { get; set; }

		protected override IStatusMessageEventArgs StatusMessageEventArgs { 
			get {
				if (EventArgs != null) {
					return EventArgs;
				} else {
					return FullIndexEventArgs;
				}
			}
		}

		public override void SetParameters(ISetParametersCollection parameters) {
			base.SetParameters(parameters);
			DefaultSetParametersCollection parametersCollection = new DefaultSetParametersCollection(parameters);

			LongID documentId = parametersCollection.GetLongIDParameter(ParameterNames.IScanQueuePostScanEventScript.ScanBatchID);
			// Despite the local name, this value is the scan batch ID parameter.
			ScanBatch = Application.Core.BatchManagement.GetBatchByID((long)documentId, BatchType.Scan) as ScanBatch;

			LongID queueID = parametersCollection.GetLongIDParameter(ParameterNames.IScanQueuePostScanEventScript.ScanQueueID);
			ScanQueue = Application.Core.BatchManagement.ScanQueues.Find(queueID);

			this.DocumentID = parametersCollection.GetLongIDParameter(ParameterNames.IScanQueuePostScanEventScript.DocumentID);
		}

		protected override void BeforeExecuteEvent() {
			base.BeforeExecuteEvent();

			if (ScanBatch == null) {
				throw new InvalidParameterException(ParameterNames.IScanQueuePostScanEventScript.ScanBatchID);
			}
			if (ScanQueue == null) {
				throw new InvalidParameterException(ParameterNames.IScanQueuePostScanEventScript.ScanQueueID);
			}
			// A pending unindexed document is tried first; only when it is gone is the document
			// looked up as already indexed.
			UnindexedDocument document = UnindexedDocument.FromID(Application, DocumentID, ScanBatch.ID);
			if (document == null) {
				// If the document is null, the document could have been indexed and saved already
				//  In this case, we want to execute a full index script instead if it exists.  We
				//  cannot do anything with the indexed document in a post-scan script since it
				//  has already been indexed and saved.
				Meldanix.Unity.Document indexedDocument = Application.Core.GetDocumentByID(DocumentID);
				if (indexedDocument == null) {
					throw new EventExecutor.InvalidParameterException(ParameterNames.IScanQueuePostScanEventScript.DocumentID);
				}
				FullIndexEventArgs = new ScanQueuePostScanFullIndexEventArgs(ScanQueue, indexedDocument);
			} else {
				EventArgs = new ScanQueuePostScanEventArgs(ScanQueue, document);
			}

			// Exactly one of the two argument objects must be set, since StatusMessageEventArgs
			// and ExecuteEvent choose between them.
			if ((EventArgs == null) == (FullIndexEventArgs == null)) {
				throw new InvalidOperationException("Failed to properly initialize EventArgs");
			}

			// Document locks are cleared just before the script runs.
			Application.DocumentLocks.Clear();
		}

		protected override void ExecuteEvent() {
			base.ExecuteEvent();
			if (EventArgs != null) {
				// Unindexed documents run the pending index handler; indexed ones run the full
				// index handler.
				TypedEvent.OnPendingIndexExecute(Application, EventArgs);
			} else if (FullIndexEventArgs != null){
				TypedEvent.OnFullIndexExecute(Application, FullIndexEventArgs);
			} else {
				throw new InvalidOperationException("Failed to properly initialize EventArgs");
			}
		}
	}
}
