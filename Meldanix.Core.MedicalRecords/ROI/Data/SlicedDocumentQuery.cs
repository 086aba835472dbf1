/*
 * Looks up documents by id in slices of at most 10,000 ids per query, first among active documents
 * and then, for the ids not yet found, among deleted ones. The found documents are indexed by id,
 * and the indexer returns null for an id found in neither pass. Every result set is kept and
 * disposed together, so the documents should only be used before Dispose.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
  /// <summary>
  /// Necessary due to the db.xml metadata structure which limits the number of ids that can be used in an IN clause to 10K
  /// </summary>
  internal class SlicedDocumentQuery : IDisposable
  {
    private const int DOC_QUERY_SLICE_SIZE = 10000;

    private List<DocumentResults> _results = new List<DocumentResults>();
    private Dictionary<long, Document> _documentLookup = new Dictionary<long, Document>();

    public SlicedDocumentQuery(Session session, IEnumerable<long> docIds)
    {
      // Order matters here. The active pass must fill _documentLookup before the deleted pass
      // computes which ids are still unmatched.
      EnumerableUtils.Action(docIds.Slice(DOC_QUERY_SLICE_SIZE), d => findActiveDocuments(session, d));
      // Except removes ids found as active and also drops duplicate ids before slicing.
      EnumerableUtils.Action(docIds.Except(_documentLookup.Keys).Slice(DOC_QUERY_SLICE_SIZE), d => findDeletedDocuments(session, d));
    }

    public Document this[long docId]
    {
      get
      {
        Document doc;
        if(!_documentLookup.TryGetValue(docId, out doc))
          return null;
        return doc;
      }
    }

    private void findActiveDocuments(Session session, IEnumerable<long> docIds)
    {
      DocumentQuery docQuery = new DocumentQuery(session);
      docQuery.AddIDList(docIds);
      // Every result set is kept in _results so Dispose can release them all together.
      docQuery.ConsumeQuery = false;
      DocumentResults docResults = docQuery.Execute();
      _results.Add(docResults);
      foreach (Document doc in docResults)
        _documentLookup.Add(doc.ID, doc);
    }

    private void findDeletedDocuments(Session session, IEnumerable<long> docIds)
    {
      DocumentQuery docQuery = new DocumentQuery(session);
      docQuery.AddIDList(docIds);
      docQuery.ConsumeQuery = false;
      // Identical to findActiveDocuments except that only documents with deleted status are
      // searched.
      docQuery.DocumentStatus = DocumentQuery.DocumentStatusOption.Deleted;
      DocumentResults docResults = docQuery.Execute();
      _results.Add(docResults);
      foreach (Document doc in docResults)
        _documentLookup.Add(doc.ID, doc);
    }

    #region IDisposable implementation

    public void Dispose()
    {
      EnumerableUtils.Action(_results, r => r.Dispose());
    }

    #endregion
  }
}
