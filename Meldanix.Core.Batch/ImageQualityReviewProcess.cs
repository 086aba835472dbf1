using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Routing;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Scanning;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Types;
using Meldanix.Core.Batch.Routing;

namespace Meldanix.Core.Batch
{
  #region ImageQualityReviewProcess
  /// <summary>
  /// ImageQualityReviewProcess class derived from ManualProcessBase.
  /// Performs necessary tasks for manual image quality review of a batch.
  /// </summary>
  public class ImageQualityReviewProcess : ManualProcessBase
  {
    #region ImageQualityReviewProcess Constructors

    /// <summary>
    /// Initialized instance of ImageQualityReviewProcess
    /// </summary>
    public ImageQualityReviewProcess(Session session, BatchScan batch, long statusStepID)
      : base(session, batch, statusStepID)
    {
    }

    /// <summary>
    /// A null rescanInfo skips the update, the audit entry and the batch rescan check together.
    /// </summary>
    public void StopImageQualityReview(ElementList rescanInfo, long documentCount, long pageCount)
    {
      if (rescanInfo != null)
      {
        // The rescan update, the audit log and the rescan marking all run under the batch query
        // override.
        using (_session.Security.OverrideBatchQuerySecurityChecks())
        {
          this.UpdateBatchDocumentsRescanInfo(rescanInfo, this.Batch);
          ScanningLogAuditEntry.LogBatchAction(this.Batch, ScanningLogAuditEntry.Actions.QaRescanComplete, null, documentCount, pageCount, 0);
          QAReviewProcess.MarkBatchForRescanIfRequired(this.Batch);
        }
      }
    }

    public BatchStatus CloseAndTransitionImageQuality(bool transition)
    {
      // The received flag is set to the transition argument before the base class closes the
      // process, including when it is false.
      this.Batch.ReceivedQaImageQuality = transition;
      return base.CloseAndTransition(transition);
    }

    #endregion

    #region ProcessBase Implemenation

    /// <summary>
    /// Performs all necessary tasks required to prepare the process to handle document
    /// actions, and retrieves the appropriate documents to be processed.
    /// </summary>
    /// <returns></returns>
    public override DocumentList GetProcessDocuments()
    {
      GetDocumentsForImageQualityReview();

      // Document pages need to be visible to the user for image quality reviews.
      IDisposable disposeableSecurity = _session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PageRead);
      GrantedProcessLevelClearanceList.Add(disposeableSecurity);
      return CoreDocuments;
    }

    #endregion // ProcessBase Implemenation

    #region Private Methods

    public override bool IsValidStatus(BatchDocumentAction action)
    {
      if (this.IsCustomProcess)
      {
        // A custom process is valid only when its status step's action matches. Otherwise the
        // batch must be in quality assurance.
        return (this.BatchDocumentSet != null && this.BatchDocumentSet.StatusStep?.Action == action) ? true : false;

      }
      else
      {
        return (this.Batch?.Status == BatchStatus.InQualityAssurance) ? true : false;
      }
    }

    /// <summary>
    /// Updates BatchDocumments based on rescan destination (document id/rendition pair) and page 
    /// destination (document id/rendition pair, page id/target rendition pair).
    /// </summary>
    /// <param name="rescanInfo"></param>
    private void UpdateBatchDocumentsRescanInfo(ElementList rescanInfo, BatchScan batch)
    {
      // Stays 0 when the batch or its scan queue is missing.
      Int64 batchScanQueueId = 0;
      if (batch != null && batch.ScanQueue != null)
      {
        batchScanQueueId = batch.ScanQueue.ID;
      }

      foreach (Element rescanItem in rescanInfo)
      {
        // Convert dynamic property type into Int64 since Meldanix.Types.Elements uses dynamic property access.
        Int64 docId = Convert.ToInt64(rescanItem.GetProperty("docId"));

        Document document = Document.FromID(_session, docId);

        if (document != null)
        {
          // Update Pages
          foreach (Element rescanPage in ((ElementList)rescanItem.Properties["pages"]))
          {
            // Info is "pageId:status", for example "4:1" is page 4 flagged. A missing or
            // unparsable status counts as not flagged.
            string[] pageInfo = Convert.ToString(rescanPage.GetProperty("info")).Split(':');
            long pageId = -1;
            int pageStatusId = 0;
            // If the ID does not parse, TryParse sets it to 0, so the page at index 0 is used.
            long.TryParse(pageInfo[0], out pageId);
            if (pageInfo.Length > 1)
            {
              int.TryParse(pageInfo[1], out pageStatusId);
            }
            bool flagged = pageStatusId == 1;

            using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RemovePagesFromDocument, DocumentPrivilege.AddPagesToDocument }))
            {
              // Out-of-range page IDs are silently skipped. For example, with 5 pages, an ID of 5
              // is ignored.
              if (pageId >(-1) && document.DefaultRenditionOfLatestRevision.Pages.Count > pageId)
              {
                document.SetPageRescanInfo(OnBaseUtility.ConvertToInt32(pageId), batchScanQueueId, flagged, false);
              }
            }
          }
        }
      }
    }

    private void GetDocumentsForImageQualityReview()
    {
      RetrieveDocumentInformation();
    }

    #endregion // Private Methods
  } // ImageQualityReviewProcess
  #endregion ImageQualityReviewProcess
}
