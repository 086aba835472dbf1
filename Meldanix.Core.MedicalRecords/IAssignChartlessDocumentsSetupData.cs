/*
 * Holds the input and the outcome of assigning chartless documents. The setup data pairs a target
 * chart with the orphan documents to place on it. The result reports how many were added and which
 * failed. Both types set their get-only properties in the constructor and keep the references
 * exactly as passed.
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
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Interfaces;
using Meldanix.Types;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
  public class AssignChartlessDocumentsSetupData
  {
    public Chart Chart { get; }
    public ICollection<IOrphanDocument> OrphanDocuments { get; }

    public AssignChartlessDocumentsSetupData(Chart chart, ICollection<IOrphanDocument> orphanDocuments)
    {
      Chart = chart;
      OrphanDocuments = orphanDocuments;
    }
  }

  public class AssignChartlessDocumentsResult
  {
    public ElementList FailedDocuments { get; }

    /// <summary>
    /// NumAdded is given separately by the caller and is not computed from FailedDocuments.
    /// </summary>
    public int NumAdded { get; }

    public AssignChartlessDocumentsResult(ElementList failedDocuments, int numAdded)
    {
      FailedDocuments = failedDocuments;
      NumAdded = numAdded;
    }
  }
}
