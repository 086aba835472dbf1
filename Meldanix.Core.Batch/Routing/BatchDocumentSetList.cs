namespace Meldanix.Core.Batch.Routing
{
    using System.Collections.Generic;
    using Meldanix.Common;
    using Meldanix.Core.Data;

    /// <summary>
    /// Encapsulate a collection class of BatchDocumentSet.
    /// </summary>
    public class BatchDocumentSetList : List<BatchDocumentSet>
    {
        /// <summary>
        /// Return a map of batch document set IDs to batch documents in the set.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="setIDs">The ids of the document sets</param>
        /// <returns>A Dictionary of <see cref="long"/> set numbers and collections of <see cref="BatchDocument"/>s.</returns>
        public static Dictionary<long, ICollection<BatchDocument>> GetDocumentsByDocSetIDList(Session session, IEnumerable<long> setIDs)
        {
            // Each set ID maps to that set's batch documents, so one query serves many sets.
            var da = new BatchDocumentDataAccess(session);
            return da.GetDocumentsByDocSetIDList(setIDs);
        }

        /// <summary>
        /// Retrieve all of the batch documents contained in a list of document sets.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="setIDs">The ids of the document sets</param>
        /// <returns>Gets the <see cref="BatchDocumentList"/> of <see cref="BatchDocument"/>s.</returns>
        public static BatchDocumentList GetDocumentsFromDocSetIDList(Session session, IEnumerable<long> setIDs)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetDocumentsOnlyByDocSetIDList(setIDs);
        }
    }
}
