using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;
using CustomBatchFlags = Meldanix.Common.Core.CustomBatchFlags;

namespace Meldanix.Core.Batch.Routing
{
    public class BatchSplitterProcessor : ScanProcessorBase
    {
        private BatchSplitterType _type;
        private int _docCountPerBatch;
        private long _matchKeywordID;

        public BatchSplitterProcessor(IProcessorSettings settings) : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
            // Only the document count split is carried out; a processor configured for keyword
            // matching does nothing here.
            switch (_type)
            {
                case BatchSplitterType.OnDocCount:
                    this.SplitOnDocumentCount(session, documentSet.GetDocuments(session));
                    break;
            }
        }

        /// <summary>
        /// Takes a the documents out of the current scan batch and puts them into new batches.
        /// </summary>
        /// <param name="session">For data accessors.</param>
        /// <param name="documents">The documents from the current batch.</param>
        public List<long> SplitOnDocumentCount(Session session, ICollection<BatchDocument> documents)
        {
            // A count below one would make slicing meaningless, so the split refuses to run.
            if (this._docCountPerBatch < 1)
            {
                throw new InvalidOperationException("document count per batch must be greater than 0");
            }

            if (Settings.ScanQueueID < 1)
            {
                throw new InvalidOperationException("scan queue ID must be greater than 0");
            }

            if (documents == null)
            {
                throw new InvalidOperationException("documents cannot be null");
            }

            List<long> newBatchIDs = new List<long>();
            // A batch with no more documents than the per-batch count is left untouched and an
            // empty list is returned.
            if (documents.Count > _docCountPerBatch)
            {

                // The last document and the first will always be on two different batches.
                // So always start with the extra documents.
                IEnumerable<BatchDocument> extraDocuments = documents.Skip(_docCountPerBatch);
                // The first _docCountPerBatch documents stay in the current batch; the rest go out
                // in groups of that size. For example, 25 documents at 10 per batch keep 10 and
                // create two new batches of 10 and 5.
                foreach (var doc in extraDocuments.Slice(_docCountPerBatch))
                {
                    // Each new batch is created in the configured scan queue, with advanced
                    // settings skipped.
                    var newBatch = BatchScan.CreateBatch(session, ScanQueue.FromID(session.DataSourceName, Settings.ScanQueueID), CustomBatchFlags.SkipAdvancedSettings);

                    foreach (var document in doc)
                    {
                        var legacyDocument = Document.FromID(session, document.DocumentID);
                        // Documents are added with their current status so the status is carried
                        // over to the new batch.
                        newBatch.AddDocument(legacyDocument, legacyDocument.Status);
                    }
                    newBatch.Save();
                    // The ID is recorded only after the batch is saved.
                    newBatchIDs.Add(newBatch.ID);
                }
            }

            return newBatchIDs;
        }

        public void ConfigureOnDocCount(int docCount)
        {
            _type = BatchSplitterType.OnDocCount;
            _docCountPerBatch = docCount;
        }

        public void ConfigureOnKeywordMatch(long matchKeywordID)
        {
            this._matchKeywordID = matchKeywordID;
            _type = BatchSplitterType.OnKeywordMatches;
        }

        public override void ValidateCurrentSettings()
        {
            // This type is set in ConfigureOnDocCount or ConfigureOnKeywordMatch depending on the 
            // server settings for what to use to change batch.
            if (_type == BatchSplitterType.Unknown)
            {
                throw new InvalidConfigurationException("Batch Splitter Type must be configured.");
            }

            // A document count split with a count below one is rejected here, before
            // ExecuteProcess reaches the same check.
            if (_type == BatchSplitterType.OnDocCount && _docCountPerBatch < 1)
            {
                throw new InvalidConfigurationException("Document Count Per Batch must be greater than 0.");
            }
        }
    }
}
