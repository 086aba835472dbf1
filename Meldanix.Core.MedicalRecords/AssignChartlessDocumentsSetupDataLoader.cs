/*
 * Turns a chart ID and a set of chartless document IDs, stored by the constructor, into setup data
 * for assigning those documents to the chart. Nothing is read until LoadData is called with a
 * session, which fetches the chart through the medical records context and each document by ID.
 * The result pairs the chart with the documents found, and problems with individual IDs are
 * written to the error viewer.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Interfaces;
using Meldanix.Logging;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
  public class AssignChartlessDocumentsSetupDataLoader : IAssignChartlessDocumentsSetupDataLoader
  {
    private readonly long _chartID;
    private readonly long[] _chartlessDocumentIDs;

    public AssignChartlessDocumentsSetupDataLoader(long chartID, long[] chartlessDocumentIDs)
    {
      _chartID = chartID;
      _chartlessDocumentIDs = chartlessDocumentIDs;
    }

    /// <summary>
    /// Returns null when the chart ID is not positive. Document IDs that are not positive or not
    /// found are logged and skipped, so the collection may be empty while the chart is still
    /// returned.
    /// </summary>
    public AssignChartlessDocumentsSetupData LoadData(Session session)
    {
      if(_chartID > 0)
      {
        // The chart is not checked here, so whatever GetChart returns goes into the result.
        var chart = MedicalRecordsContext.GetContext(session).GetChart(_chartID);
        ICollection<IOrphanDocument> orphanDocuments = new List<IOrphanDocument>();

        // The ID array must not be null, and a duplicate ID is looked up and added again.
        foreach(var chartlessDocumentID in _chartlessDocumentIDs)
        {
          if(chartlessDocumentID <= 0)
          {
            ErrorViewerWriter.WriteMessage($"Skipping finding orphan document with ID: [{chartlessDocumentID}] because this document ID is not valid..");
            continue;
          }

          var document = OrphanDocument.FromID(session, chartlessDocumentID);

          if(document != null)
          {
            orphanDocuments.Add(document);
            // Continuing skips the not-found message below.
            continue;
          }

          ErrorViewerWriter.WriteMessage($"Orphan Document with document ID: [{chartlessDocumentID}] not found.");
        }

        return new AssignChartlessDocumentsSetupData(chart, orphanDocuments);
      }

      return null;
    }
  }
}
