/*
 * Holds documents at a routing step until enough have gathered, then merges their batches and
 * hands routing to another strategy. DetermineRoutes collects the document sets at the source step
 * and scan queue, and counts their documents and the batches whose non-group-1 documents are all
 * present. Below both minimums it returns the source documents unrouted, unless it is not waiting
 * for new imports and no other set could still reach the step. Otherwise two or more complete
 * batches are merged into a new one, several sets are fused, and the default strategy routes the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning.Data;

namespace Meldanix.Core.Batch.Routing.Strategies
{
    internal class WaitingQueueRoutingStrategy : IRoutingStrategy
    {
        private readonly WaitingQueueSettings _settings;
        private readonly IRoutingStrategy _defaultStrategy;

        public WaitingQueueRoutingStrategy(WaitingQueueSettings settings, IRoutingStrategy defaultStrategy = null)
        {
            Guard.VerifyArgumentNotNull(settings, nameof(settings), null);
            _settings = settings;
            _defaultStrategy = defaultStrategy ?? new DefaultRoutingStrategy();
        }

        /// <summary>
        /// Tells whether documents elsewhere in the scan process could still arrive. Routes are
        /// built from the source step over all steps and evaluators of its scan process; each step
        /// on them other than the source is searched for sets in the same scan queue, limited to
        /// batchID when given, and the result is true at the first other set that holds a document.
        /// </summary>
        private static bool CanExistingDocumentsReachStep(Session session, BatchDocumentSet sourceSet, BatchDocumentStep sourceStep, long? batchID)
        {
            var batchDocumentDataAccess = new BatchDocumentDataAccess(session);
            IReadOnlyCollection<BatchDocumentStep> steps = EnumerableUtils.ToReadOnlyCollection(BatchDocumentStep.GetStepsByScanProcessID(session, sourceStep.ScanProcessXScanQueueID));
            IReadOnlyCollection<Evaluator> evaluators = EnumerableUtils.ToReadOnlyCollection<Evaluator>((IEnumerable<Evaluator>)StatusEvaluatorDataAccessRegistry.Instance.GetService().Create(session).GetEvaluatorsByScanProcessID(sourceStep.ScanProcessXScanQueueID));
            return RouteBuilder.BuildRoutes(steps, new BatchDocumentStep[1] { sourceStep }, steps, evaluators).SelectMany((Func<Route, IEnumerable<BatchDocumentStep>>)((Route route) => route.Items.OfType<BatchDocumentStep>())).Where((Func<BatchDocumentStep, bool>)((BatchDocumentStep step) => step.ID != sourceStep.ID)).Distinct()
                .SelectMany((Func<BatchDocumentStep, IEnumerable<BatchDocumentSet>>)((BatchDocumentStep step) => batchDocumentDataAccess.GetDocumentSetsByStatusStepAndScanQueue(step.ID, sourceSet.ScanQueueID, batchID)))
                .Where((Func<BatchDocumentSet, bool>)((BatchDocumentSet set) => set.DocumentSetID != sourceSet.DocumentSetID))
                .Any((Func<BatchDocumentSet, bool>)((BatchDocumentSet set) => set.GetDocumentCount(session) > 0));
        }

        public RoutingResult DetermineRoutes(Session session, BatchDocumentSet sourceSet, BatchDocumentStep sourceStep, bool isManualTransition)
        {
            if (isManualTransition)
            {
                return _defaultStrategy.DetermineRoutes(session, sourceSet, sourceStep, isManualTransition);
            }
            // With CombineBatches the batch filter is null, so sets from every batch at this step
            // and queue are gathered; otherwise only those of the source batch.
            IList<BatchDocumentSet> documentSetsByStatusStepAndScanQueue = new BatchDocumentDataAccess(session).GetDocumentSetsByStatusStepAndScanQueue(sourceStep.ID, sourceSet.ScanQueueID, _settings.CombineBatches ? ((long?)null) : sourceSet.BatchID);
            BatchDocumentList allDocuments = BatchDocumentSetList.GetDocumentsFromDocSetIDList(session, documentSetsByStatusStepAndScanQueue.Select((BatchDocumentSet set) => set.DocumentSetID));
            // A batch counts only if it still exists and each of its non-group-1 documents is in
            // allDocuments; batches with documents still elsewhere are neither counted nor merged.
            List<BatchScan> allMatchingBatches = (from batchID in documentSetsByStatusStepAndScanQueue.Select((BatchDocumentSet set) => set.BatchID).Distinct()
                select BatchScan.FromID(session, batchID) into b
                where b != null && AllBatchDocumentsAreHere(b, allDocuments.Select((BatchDocument doc) => doc.DocumentID).ToArray())
                select b).ToList();
            // Example with MinimumBatchCount 3 and MinimumDocumentCount 50: two complete batches
            // with 40 documents fall short of both, so they wait if WaitForNewImports is set or
            // other sets can still arrive; otherwise they move on anyway.
            if (!(allMatchingBatches.Count >= _settings.MinimumBatchCount || allDocuments.Count >= _settings.MinimumDocumentCount)
                && (_settings.WaitForNewImports || CanExistingDocumentsReachStep(session, sourceSet, sourceStep, _settings.CombineBatches ? ((long?)null) : sourceSet.BatchID)))
            {
                RoutingResult routingResult = new RoutingResult();
                routingResult.UnroutedDocuments.AddRange(sourceSet.GetDocuments(session));
                return routingResult;
            }
            if (allMatchingBatches.Count > 1)
            {
                BatchScan combinedBatch = BatchScan.CreateBatch(session, ScanQueue.FromID(session.DataSourceName, sourceSet.ScanQueueID), CustomBatchFlags.NoCustomProcess);
                // The merged batch takes the most common source name; on a tie, the name seen
                // first wins, since GroupBy keeps first-appearance order and the descending sort
                // is stable. Example: names A, B, A give A.
                combinedBatch.Name = (from g in allMatchingBatches.GroupBy((Func<BatchScan, string>)((BatchScan b) => b.Name))
                    orderby g.Count() descending
                    select g).First().Key;
                combinedBatch.StartDate = allMatchingBatches.Min((Func<BatchScan, DateTime>)((BatchScan b) => b.StartDate));
                combinedBatch.SetStatus(BatchStatus.R, false);
                sourceSet.BatchID = combinedBatch.ID;
                sourceSet.Save(session);
                foreach (BatchDocument item in allDocuments)
                {
                    Document document = Document.FromID(session, item.DocumentID);
                    // Documents that no longer exist, or that belong to a batch not being merged, are skipped.
                    if (document != null && allMatchingBatches.Any((BatchScan b) => b.ID == document.BatchID))
                    {
                        combinedBatch.AddDocument(document, document.Status);
                    }
                }
                AddSystemDocumentsToTheCombinedBatch(allMatchingBatches, combinedBatch);
                combinedBatch.UpdateUnindexedAndTotalDocumentCount();
                combinedBatch.AutoName();
                combinedBatch.Save();
                foreach (BatchScan sourceBatch in allMatchingBatches)
                {
                    sourceBatch.PurgeIfEmpty(false);
                }
            }
            // After a merge sourceSet.BatchID is the new batch, so fusing targets it; a null
            // result keeps the original set.
            if (documentSetsByStatusStepAndScanQueue.Count > 1)
            {
                sourceSet = (DocumentRouter.FuseBatchDocuments(session, sourceSet.BatchID, sourceStep.ID, sourceSet.ScanQueueID) ?? sourceSet);
            }
            return _defaultStrategy.DetermineRoutes(session, sourceSet, sourceStep, isManualTransition);
        }

        /// <summary>
        /// True only when the batch has at least one non-group-1 document and all of them are in
        /// documentsHere. Example: documents 5 and 6 plus group 1 document 7, with documentsHere
        /// {5, 6}, gives true.
        /// </summary>
        private static bool AllBatchDocumentsAreHere(BatchScan batch, IReadOnlyCollection<long> documentsHere)
        {
            using DocumentResults documentResults = batch.Documents;
            IReadOnlyCollection<Document> batchDocuments = EnumerableUtils.ToReadOnlyCollection(documentResults.Where((Document doc) => doc.DocumentTypeGroupID != 1));
            if (batchDocuments.Count() > 0)
            {
                return batchDocuments.All((Document doc) => documentsHere.Contains(doc.ID));
            }
            return false;
        }

        /// <summary>
        /// Moves each group 1 document of every source batch into the merged batch, saving its new
        /// BatchID before AddDocument.
        /// </summary>
        private static void AddSystemDocumentsToTheCombinedBatch(List<BatchScan> allBatches, BatchScan combinedBatch)
        {
            foreach (BatchScan batch in allBatches)
            {
                using DocumentResults documentResults = batch.Documents;
                foreach (Document document in (IEnumerable<Document>)documentResults)
                {
                    if (document.DocumentTypeGroupID == 1)
                    {
                        document.BatchID = combinedBatch.ID;
                        document.Save();
                        combinedBatch.AddDocument(document, document.Status);
                    }
                }
            }
        }
    }
}
