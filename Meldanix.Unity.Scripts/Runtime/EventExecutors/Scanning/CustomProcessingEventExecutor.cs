/*
 * Runs a scan-queue custom processing script over a set of documents and records one outcome per
 * document. SetParameters turns the batch, queue and document IDs into objects. Each document ID
 * becomes an indexed document when one exists, or otherwise an unindexed document looked up with
 * the resolved batch ID. BeforeExecuteEvent requires a queue and builds the batch event args
 * shared by the begin and end calls. ExecuteEvent runs the item script on each document between
 * those calls and fills DocumentResults, which GetResults turns into numeric codes keyed by
 * document ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Scanning {
	/// <summary>
	/// An executor class that executes a ScanQueue Custom Processing script.
	/// </summary>
	class CustomProcessingEventExecutor : EventExecutor<IScanQueueCustomProcessingScript> {
		/// <summary>
		/// Possible values for Custom Processing ScriptResults
		/// </summary>
		public enum ScriptResults { Unknown = 0, Continue, Cancel };

		public ScanBatch ScanBatch { get; set; }
		public ScanQueue ScanQueue { get; set; }

		public IList<object> Documents { get { return _documents; } }
		public IDictionary<LongID, ScriptResults> DocumentResults { get { return _documentResults; } }

		private ScanQueueCustomProcessingBatchEventArgs BatchEventArgs { get; set; }

		private readonly List<object> _documents = new List<object>();
		private readonly Dictionary<LongID, ScriptResults> _documentResults = new Dictionary<LongID, ScriptResults>();

		public override void SetParameters(ISetParametersCollection parameters) {
			DefaultSetParametersCollection parametersCollection = new DefaultSetParametersCollection(parameters);

			// Stays 0 when no batch parameter is given. If the batch lookup fails, it is reset to
			// 0 instead of keeping the requested ID.
			LongID batchId = new LongID(0);
			if (parameters.Contains(ParameterNames.IScanQueueCustomProcessingScript.ScanBatchID)) {
				batchId = parametersCollection.GetLongIDParameter(ParameterNames.IScanQueueCustomProcessingScript.ScanBatchID);
				ScanBatch = Application.Core.BatchManagement.GetBatchByID(batchId, BatchType.Scan) as ScanBatch;
				batchId = new LongID(ScanBatch != null ? ScanBatch.ID : 0);
			}
			// The queue is only looked up here; a missing or unknown queue is rejected later in
			// BeforeExecuteEvent.
			if (parameters.Contains(ParameterNames.IScanQueueCustomProcessingScript.ScanQueueID)) {
				LongID id = parametersCollection.GetLongIDParameter(ParameterNames.IScanQueueCustomProcessingScript.ScanQueueID);
				ScanQueue = Application.Core.BatchManagement.ScanQueues.Find(id);
			}
			// Must come after the batch step, because unindexed documents are looked up with
			// batchId. Each call appends to _documents rather than replacing it.
			if (parameters.Contains(ParameterNames.IScanQueueCustomProcessingScript.DocumentIDs)) {
				IList<LongID> documentIds = parametersCollection.GetLongIDListParameter(ParameterNames.IScanQueueCustomProcessingScript.DocumentIDs);
				_documents.AddRange(GetBatchDocumentsById(Application, batchId, documentIds));
			}

			base.SetParameters(parameters);
		}

		public override void GetResults(IGetResultsCollection results) {
			// Every executed document appears in the converted dictionary, including those whose
			// script result was Unknown.
			object serializedDocumentResults = SerializeDocumentResults(DocumentResults);
			results.SetResult(ResultNames.IScanQueueCustomProcessingScript.DocumentResults, serializedDocumentResults);

			base.GetResults(results);
		}

		protected override void BeforeExecuteEvent() {
			base.BeforeExecuteEvent();
			// Only the queue is required. A missing batch or an empty document list still runs the
			// batch begin and end calls.
			if (ScanQueue == null) {
				throw new InvalidParameterException(ParameterNames.IScanQueueCustomProcessingScript.ScanQueueID);
			}
			BatchEventArgs = new ScanQueueCustomProcessingBatchEventArgs(ScanQueue);
		}

		protected override void ExecuteEvent() {
			base.ExecuteEvent();
			TypedEvent.OnBatchBegin(Application, BatchEventArgs);
			// Documents that do not implement IIndexedByID are skipped and get no entry. The
			// indexer overwrites, so a repeated ID keeps only the last outcome.
			foreach (object document in Documents.Where(t => (t is IIndexedByID))) {
				LongID id = new LongID(((IIndexedByID)document).ID);
				ScriptResults scriptResult = ExecuteOnCustomProcessing(document);
				DocumentResults[id] = scriptResult;
			}
			TypedEvent.OnBatchEnd(Application, BatchEventArgs);
		}

		private static IEnumerable<object> GetBatchDocumentsById(Application application, LongID batchId, IEnumerable<LongID> ids) {
			// IDs that resolve to neither an indexed nor an unindexed document are dropped. The
			// query is lazy and runs once, when AddRange enumerates it.
			return ids.Select(id => GetBatchDocumentById(application, batchId, id)).Where(document => document != null);
		}

		private static object GetBatchDocumentById(Application application, LongID batchId, long id) {
			object document = application.Core.GetDocumentByID(id);
			if (document == null) {
				document = UnindexedDocument.FromIDAndMaybeBatchID(application, id, batchId);
			}
			return document;
		}

		/// <summary>
		/// Only Document and UnindexedDocument targets run the script; any other type leaves result
		/// null and maps to Unknown.
		/// </summary>
		private ScriptResults ExecuteOnCustomProcessing(object target) {
			ScanQueueCustomProcessingScriptResult result = null;

			if (target is Meldanix.Unity.Document) {
				// ScriptResult starts as Continue, so a script that never sets it yields Continue.
				ScanQueueCustomProcessingEventArgs itemEventArgs = new ScanQueueCustomProcessingEventArgs(ScanQueue, (Meldanix.Unity.Document)target){
					ScriptResult = ScanQueueCustomProcessingScriptResult.Continue
				};
				TypedEvent.OnItemExecute(Application, itemEventArgs);
				result = itemEventArgs.ScriptResult;
			} else if (target is UnindexedDocument) {
				UnindexedDocument document = (UnindexedDocument)target;
				// Wraps the document's existing batch, changing the same object that is held in
				// _documents.
				document.ScanBatch = new CustomProcessingScanBatch(Application, document.ScanBatch);

				ScanQueueCustomProcessingUnindexedEventArgs itemEventArgs = new ScanQueueCustomProcessingUnindexedEventArgs(ScanQueue, document){
					ScriptResult = ScanQueueCustomProcessingScriptResult.Continue
				};
				TypedEvent.OnItemExecute(Application, itemEventArgs);
				result = itemEventArgs.ScriptResult;
			}

			return result == null ? ScriptResults.Unknown : ConvertToScriptResults(result);
		}

		/// <summary>
		/// Any internal value other than Continue or Cancel maps to Unknown.
		/// </summary>
		private static ScriptResults ConvertToScriptResults(ScanQueueCustomProcessingScriptResult result) {
			switch(result.ScriptResult) {
				case ScanQueueCustomProcessingScriptResult.InternalScanQueueCustomProcessingScriptResult.Continue:
					return ScriptResults.Continue;
				case ScanQueueCustomProcessingScriptResult.InternalScanQueueCustomProcessingScriptResult.Cancel:
					return ScriptResults.Cancel;
			}
			return ScriptResults.Unknown;
		}

		private static IDictionary<long, long> SerializeDocumentResults(IDictionary<LongID, ScriptResults> rawResults) {
			Dictionary<long, long> serializedResults = new Dictionary<long, long>(rawResults.Count);
			foreach (KeyValuePair<LongID, ScriptResults> kvp in rawResults) {
				serializedResults.Add(kvp.Key, SerializeScriptResults(kvp.Value));
			}
			return serializedResults;
		}

		/// <summary>
		/// Codes match the enum's numeric values: Continue gives 1, Cancel gives 2, and Unknown or
		/// anything else gives 0.
		/// </summary>
		private static long SerializeScriptResults(ScriptResults rawResult) {
			switch(rawResult) {
				case ScriptResults.Continue:
					return 1;
				case ScriptResults.Cancel:
					return 2;
				default:
					return 0;
			}
		}
	}
}
