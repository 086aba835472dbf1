/*
 * Exposes service methods for medical record batch indexing, each reading request properties and
 * adding output parameters to the SOA response, plus two static helpers for document types and
 * charts. GetMRMRequiredKeywords and CanCreateMRMDeficiency first check whether the medical
 * records add-on is licensed for the session's data source, and return nothing or false without
 * it. The mrmkeywordIds and charts outputs are added only when there is something to return, so
 * callers must handle their absence.
 */
using Meldanix.Core;

namespace Meldanix.Canvas.Services.BatchScanningIndexing
{
  using System.Linq;
  using Meldanix.Common.Core.Healthcare;
  using Meldanix.Common.Core.Keywords;
  using Meldanix.Core.Batch;
  using Meldanix.Core.License;
  using Meldanix.Core.MedicalRecords;
  using Meldanix.Core.MedicalRecords.Serialization;
  using Meldanix.Public;
  using Meldanix.Services;
  using Meldanix.Types;

  [ServiceClass(typeof(CanvasProvider), "Core\\MedicalRecordBatchIndexing")]
  internal class MRMBatchIndexing : ServiceClassBase
  {
    /// <summary>
    /// Currently only returns the required Patient Id keyword, but could also be used
    /// to return Encounter and other keywords that MRM will require for processing.
    /// </summary>
    [ServiceMethod("GetMRMRequiredKeywords")]
    [ServiceParameter("mrmkeywordIds", false, ServiceParameterDirection.OUT)]
    private void GetMRMRequiredKeywords()
    {
      // Without the add-on license the method returns before adding mrmkeywordIds, so the response
      // carries no such parameter at all.
      if (!LicenseManager.GetLicenseManager(this.Session.DataSourceName).IsProductLicensed(ProductType.MedicalRecordsAddOn))
      {
        return;
      }
      ElementList requiredKeywords = new ElementList("mrmRequiredKeywords");
      // When no chart metadata exists, the list stays empty but is still returned.
      ChartMetaDataList chartMetaDataList = ChartMetaData.GetChartMetaData(this.Session.DataSourceName);
      if (chartMetaDataList != null)
      {
        //This required keyword of PatientId is currently the only keyword required for MRM to work during batch indexing
        ChartMetaData patientId = chartMetaDataList[ChartMetaDataType.PatientID];
        if (patientId != null)
        {
          // Each entry is an "e" element with a keyId property: the patient ID keyword comes
          // first, then its assigning authority keyword when one is used, so there are at most two
          // entries.
          Element keywordElement = new Element("e");
          keywordElement.Properties.Add("keyId", patientId.KeywordTypeID);
          requiredKeywords.Add(keywordElement);
          if (patientId.UsesAssigningAuthority)
          {
            keywordElement = new Element("e");
            keywordElement.Properties.Add("keyId", patientId.AssigningAuthorityKeywordTypeID);
            requiredKeywords.Add(keywordElement);
          }
        }
      }

      SoaResponse.AddParameter("mrmkeywordIds", requiredKeywords);
    }

    [ServiceMethod("CanCreateMRMDeficiency")]
    [ServiceParameter("queuenum", true, ServiceParameterDirection.IN)]
    [ServiceParameter("canCreate", true, ServiceParameterDirection.OUT)]
    private void CanCreateMRMDeficiency()
    {
      // The queue is looked up only when the add-on is licensed; a missing queuenum defaults to 0.
      ScanQueue queue = LicenseManager.GetLicenseManager(this.Session.DataSourceName).IsProductLicensed(ProductType.MedicalRecordsAddOn)
        ? ScanQueue.FromID(this.Session.DataSourceName, this.GetRequestProperty("queuenum", 0L))
        : null;

      // False when unlicensed, when no queue is found, or when the queue does not allow deficiency
      // drops.
      bool canCreate = null != queue && queue.MedicalRecordDeficiencyDrop;
      this.SoaResponse.AddParameter("canCreate", canCreate);
    }

    [ServiceMethod("GetMatchingCharts")]
    [ServiceParameter("dtId", true, ServiceParameterDirection.IN)]
    [ServiceParameter("kList", true, ServiceParameterDirection.IN)]
    [ServiceParameter("charts", false, ServiceParameterDirection.OUT)]
    private void GetMatchingCharts()
    {
      // A missing dtId defaults to 0.
      DocumentType dt = DocumentType.GetDocumentTypes(this.Session).Find(this.GetRequestProperty("dtId", 0L));
      ElementList kwList = this.GetRequestElementList("kList");
      if (kwList != null)
      {
        KeywordList keywordList = BatchProcessService.GetKeywordListFromElementList(this.Session, kwList);
        if (keywordList != null)
        {
          ChartList charts = Chart.GetMatchingCharts(this.Session, dt, keywordList);
          // Charts are returned only for exactly one match, so zero or several matches leave the
          // charts parameter out.
          if (charts != null && charts.Count == 1)
          {
            Chart chart = charts.FirstOrDefault();
            if (chart != null)
            {
              ElementList chartInfo = ChartSerializer.Chart.CreateElementList(charts);
              this.SoaResponse.AddParameter("charts", chartInfo);
            }
          }
        }
      }
    }

    [ServiceMethod("HasStagedDefOnDocPage")]
    [ServiceParameter("docId", true, ServiceParameterDirection.IN)]
    [ServiceParameter("pageId", true, ServiceParameterDirection.IN)]
    [ServiceParameter("hasStagedDeficiencies", false, ServiceParameterDirection.OUT)]
    private void HasStagedDefOnDocPage()
    {
      // A missing docId defaults to 0 and a missing pageId to -1.
      StagedDocumentDeficiencyList stagedDeficiencies = StagedDocumentDeficiency.GetDeficienciesOnDocumentPage(
        this.Session,
        this.GetRequestProperty("docId", 0L),
        this.GetRequestProperty("pageId", -1L));
      // True only for a non-null, non-empty list of staged deficiencies.
      this.SoaResponse.AddParameter("hasStagedDeficiencies", null != stagedDeficiencies && stagedDeficiencies.Count > 0);
    }

    [ServiceMethod("HasPrivilegeToScanQueues")]
    [ServiceParameter("hasPrivilege", false, ServiceParameterDirection.OUT)]
    private void HasPrivilegeToScanQueues()
    {
      ScanQueueList scanQueues = ScanQueue.GetScanQueues(this.Session);
      // True when the session's scan queue lookup returns at least one queue; a null list counts
      // as none.
      this.SoaResponse.AddParameter("hasPrivilege", (scanQueues != null) ? scanQueues.Count > 0 : false);
    }

    internal static bool IsMedicalRecordDocumentType(Session session, long docTypeId)
    {
      // True when the ID is among the session's medical records document types.
      return Meldanix.Core.MedicalRecords.MedicalRecordsDocumentType.GetDocumentTypes(session).Find(docTypeId) != null;
    }

    internal static Element GetMedicalRecordDocumentChart(Session session, long docId)
    {
      ChartXItemData cxi = ChartXItemData.GetChartXItemDataForDocument(session, docId);

      // Returns null when the document has no chart link data or the link has no chart; otherwise
      // the chart is serialized into one element.
      Chart chart = null != cxi ? cxi.Chart : null;
      if (null == chart)
      {
        return null;
      }

      return ChartSerializer.Chart.CreateElement(chart);
    }
  }
}
