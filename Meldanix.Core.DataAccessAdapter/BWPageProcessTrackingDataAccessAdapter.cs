/*
 * Forwards page process tracking work to an IBWPageProcessTrackingContext that is injected once
 * and used by every call. Page index sets are wrapped in InClauseList before they reach the
 * context. Document id lists are split into chunks first, so each context query gets a bounded
 * list. New tracking rows are written one by one inside a single transaction, which either commits
 * all of them or rolls back on the first failed save.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DataAccessAdapter
{
    internal class BWPageProcessTrackingDataAccessAdapter : IBWPageProcessTrackingDataAccess
    {
        IBWPageProcessTrackingContext _ibwpageprocesscontext;

        internal BWPageProcessTrackingDataAccessAdapter(IBWPageProcessTrackingContext context)
        {
            _ibwpageprocesscontext = context;
        }

        /// <summary>
        /// Returns true only when the context's number for this document and page set is zero; any
        /// other value gives false. pageIndices is enumerated twice, once by the checks and once by
        /// InClauseList, so a lazy sequence is evaluated twice.
        /// </summary>
        public bool AreAllPagesProcessed(long docId, IEnumerable<long> pageIndices)
        {
            Guard.VerifyArgumentGreaterThanZero(docId, nameof(docId));

            foreach (long pageIndex in pageIndices)
            {
                // Zero passes this check, unlike docId above, which must be greater than zero.
                Guard.VerifyArgumentGreaterThanEqualZero(pageIndex, nameof(pageIndex));
            }

            var inClauseList = new InClauseList(pageIndices);
            return (_ibwpageprocesscontext.AreAllPagesProcessed(docId, inClauseList) == 0);
        }

        public void CreateProcessTrackingEntries(long documentId, IReadOnlyCollection<long> pageIds)
        {
            Guard.VerifyArgumentGreaterThanZero(documentId, nameof(documentId));
            Guard.VerifyArgumentNotNull(pageIds);
            Guard.VerifyArgumentGreaterThanZero(pageIds.Count(), nameof(pageIds));

            // Read once before the loop, so every row written by this call carries the same
            // timestamp, taken from the database rather than the local clock.
            var currentTimeStamp = _ibwpageprocesscontext.GetDatabaseDateTime();

            using (var transaction = _ibwpageprocesscontext.ObtainDatabaseTransaction())
            {
                foreach (long pageId in pageIds)
                {
                    var bwpageprocesstracking = new bwpageprocesstracking()
                    {
                        itemnum = documentId,
                        itempagenum = pageId,
                        exportedtimestamp = currentTimeStamp,
                        usagecount = 0
                    };

                    var saveSucceed = _ibwpageprocesscontext.CreateProcessTrackingEntries(bwpageprocesstracking);
                    // Rolling back before throwing undoes the rows already saved in this call.
                    // Commit is reached only when every save returned true.
                    if (!saveSucceed)
                    {
                        transaction.Rollback();
                        throw new System.InvalidOperationException($"Failed to write Brainware page process tracking entries.");
                    }
                }
                transaction.Commit();
            }
        }

        public void DeleteProcessTrackingEntriesByDocumentId(long documentId)
        {
            _ibwpageprocesscontext.DeleteProcessTrackingEntriesByDocumentId(documentId);
        }

        public IEnumerable<bwpageprocesstracking> GetTrackingEntriesForDocuments(IEnumerable<long> docIds)
        {
            Guard.VerifyArgumentNotNull(docIds);

            // Chunk splits docIds into batches, and one context query runs per batch. SelectMany
            // is deferred, so the queries run when the caller enumerates the result, and again on
            // each further enumeration.
            return BatchDataUtilities.Chunk(docIds)
                .SelectMany(chunk =>
				{
                    return _ibwpageprocesscontext.GetTrackingEntriesForDocuments(new InClauseList(chunk));
				});
        }

        public void UpdatePageUsage(long docId, IEnumerable<long> pageIndices)
        {
            var inClauseList = new InClauseList(pageIndices);
            _ibwpageprocesscontext.UpdatePageUsage(docId, inClauseList);
        }
    }
}
