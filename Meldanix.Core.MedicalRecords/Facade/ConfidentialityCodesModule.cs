/*
 * Reads and updates confidentiality code assignments at three levels: chart, document and patient.
 * It runs under the settings confidentiality modify context. The chart and patient methods take a
 * chart ID, but patient codes are read and written by the chart's MPIID. Any chart with the same
 * MPIID therefore reaches the same patient code set. Chart and patient names come back through out
 * parameters alongside the code lists. GetDocumentsForChart lists a chart's documents after two
 * filtering steps.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Common.MedicalRecords;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Facade
{
  class ConfidentialityCodesModule : MRMModuleBase
  {
    internal ConfidentialityCodesModule(Session session)
        : base(session, MedicalRecordsContextType.MedicalRecordsSettingsConfidentialityModify)
    {
    }

    /// <summary>
    /// The full code list is fetched from the data source on every read of this property; nothing
    /// is held on the module.
    /// </summary>
    internal CodedEntryList ConfidentialityCodes
    {
        get
        {
            return CodedEntry.GetCodedEntriesByType(Session.DataSourceName, CodedEntryType.ConfidentialityCode);
        }
    }

    /// <summary>
    /// The chart is loaded only to return its name through chartName; the codes are queried by
    /// chart ID directly.
    /// </summary>
    internal ConfidentialityCodeXChartList GetCodesForChart(long chartID, out string chartName)
    {

        Chart chart = Chart.FromId(this.Session, chartID);
        chartName = chart.Name;

        return ConfidentialityCodeXChart.GetConfidentialityCodesByChartID(this.Session.DataSourceName, chartID);
    }

    internal ConfidentialityCodeXDocumentList GetCodesForDocument(long documentID)
    {
        return ConfidentialityCodeXDocument.GetConfidentialityCodesByDocumentID(this.Session.DataSourceName, documentID);
    }

    /// <summary>
    /// The chart ID is resolved to the patient's MPIID, and the codes returned belong to that
    /// patient, not to the chart.
    /// </summary>
    internal ConfidentialityCodeXPatientList GetCodesForPatient(long chartID, out string patientName)
    {
        Chart chart = Chart.GetChart(this.Session, chartID);
        patientName = chart.PatientNameLastFirstMiddle;

        return ConfidentialityCodeXPatient.GetConfidentialityCodesByMpiID(this.Session.DataSourceName, chart.MPIID);
    }

    internal SearchResultsWrapper<MedicalRecordsDocumentList> GetDocumentsForChart(long chartID)
    {
        Chart chart = Chart.GetChart(this.Session, chartID);
        MedicalRecordsDocumentList documents = chart.GetDocuments();
        documents.FilterSecureDocuments(Session, chart.UIPreferenceID);
        // The first count is taken after secure documents are removed but before the
        // confidentiality filter. For example, 12 documents with 2 secure and 3 confidential gives
        // counts of 10 and 7.
        long count = documents.Count;
        MRMConfidentialityHelper.FilterDocuments(Session, documents);
        return new SearchResultsWrapper<MedicalRecordsDocumentList>(count, documents.Count, documents);
    }

    internal void UpdateChartCodes(long chartID, IEnumerable<long> chartCodes)
    {
        ConfidentialityCodeXChart.UpdateConfidentialityCodes(this.Session, chartID, chartCodes);
    }

    /// <summary>
    /// key is the document ID, passed straight to the document-level update.
    /// </summary>
    internal void UpdateDocumentCodes(long key, IEnumerable<long> confidentialityCodeIDs)
    {
        ConfidentialityCodeXDocument.UpdateConfidentialityCodes(this.Session, key, confidentialityCodeIDs);
    }

    internal void UpdatePatientCodes(long chartID, IEnumerable<long> patientCodes)
    {
        Chart chart = Chart.GetChart(this.Session, chartID);
        // The update is keyed by the chart's MPIID, so it applies at patient level rather than to
        // this one chart.
        ConfidentialityCodeXPatient.UpdateConfidentialityCodes(this.Session, chart.MPIID, patientCodes);
    }
  }
}
