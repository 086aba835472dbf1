/*
 * Reacts to report-capture events raised for records-release requests, turning each capture result
 * into a batch status change, an audit entry and, on success, the attachment of the captured
 * documents to the request. ReportCaptureEventHandler filters the event and dispatches by result
 * to one of three private helpers, each of which builds its own ROIRequestXBatchDataAccess on the
 * caller's session. The batch is identified by props.BatchID and the request by SourceID converted
 * to a long. The stop and attach helpers read the current batch status first, so a batch already
 * stopped or failed is not reworked.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using static System.Convert;
using System.Linq;
using Meldanix.Logging;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Common.MedicalRecords.ROI;

namespace Meldanix.Core.MedicalRecords.ROI
{
  internal class ReportCaptureListener : IReportCaptureListener
  {
    /// <summary>
    /// Hands the static handler out as a ReportCaptureEventHandler delegate; the listener holds no
    /// state, so every instance returns an equivalent delegate.
    /// </summary>
    public ReportCaptureEventHandler GetReportCaptureEventHandler()
    {
      return ReportCaptureEventHandler;
    }

    public static void ReportCaptureEventHandler(Session session, EventManager.ReportCaptureEventType type, EventManager.ReportCaptureEventProperties props)
    {
      // Only run if sourcename is 300, type is reportcaptured, and sourceid is > 0
      if (props.SourceName == Meldanix.Common.Core.ReportCapture.ReportCaptureSource.MedicalRecordsRequest &&
        type == EventManager.ReportCaptureEventType.ReportCaptured &&
        ToInt64(props.SourceID) > 0)
      {
        // Results not listed here fall through without any change to the batch or request.
        switch (props.Result)
        {
          case EventManager.ReportCaptureEventProperties.ReportCaptureResult.SUCCESS:
          {
            AttachDocumentsToRequest(session, props);
            break;
          }
          // User and system cancellations are handled alike.
          case EventManager.ReportCaptureEventProperties.ReportCaptureResult.USERCANCELLED:
            {
              SetBatchAsStopped(session, props);
              break;
            }
          case EventManager.ReportCaptureEventProperties.ReportCaptureResult.SYSTEMCANCELLED:
            {
              SetBatchAsStopped(session, props);
              break;
            }
          case EventManager.ReportCaptureEventProperties.ReportCaptureResult.FAILED:
            {
              SetBatchAsFailed(session, props);
              break;
            } 
          case EventManager.ReportCaptureEventProperties.ReportCaptureResult.INVALID:
          {
            SetBatchAsFailed(session, props);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Marks the batch failed and audits it on every call with no check of the current status, so
    /// repeated failure events each add an audit row.
    /// </summary>
    private static void SetBatchAsFailed(Session session, EventManager.ReportCaptureEventProperties props)
    {
      var xBatchDA = new ROIRequestXBatchDataAccess(session);
      xBatchDA.UpdateBatchStatus(props.BatchID, ROIBatchStatus.RequestReportCaptureRunFailed);

      long requestId = ToInt64(props.SourceID);
      var audit = new ROIRequestAudit(session, requestId)
      {
        ActionType = ROILogActions.RequestReportCaptureRunFailed,
        ExtraInfo1 = props.BatchID
      };
      audit.Save();
    }

    private static void SetBatchAsStopped(Session session, EventManager.ReportCaptureEventProperties props)
    {
      long requestId = ToInt64(props.SourceID);
      var xBatchDA = new ROIRequestXBatchDataAccess(session);
      var xBatch = xBatchDA.GetBatch(props.BatchID);
      // Skipping a batch that is already stopped keeps repeated cancel events from writing
      // duplicate audit rows.
      if (xBatch.BatchStatus != ROIBatchStatus.RequestReportCaptureStopped)
      {
        xBatchDA.UpdateBatchStatus(props.BatchID, ROIBatchStatus.RequestReportCaptureStopped);

        var audit = new ROIRequestAudit(session, requestId)
        {
          ActionType = ROILogActions.RequestReportCaptureStopped,
          ExtraInfo1 = props.BatchID
        };
        audit.Save();
      }
    }

    private static void AttachDocumentsToRequest(Session session, EventManager.ReportCaptureEventProperties props)
    {
      var xBatchDA = new ROIRequestXBatchDataAccess(session);
      long requestId = ToInt64(props.SourceID);
      var request = ROIRequest.GetRequest(session, requestId, false);

      // Closed or canceled requests are left untouched, and the batch status is not updated for
      // them.
      if (request.Status != ROIRequestStatus.Closed && request.Status != ROIRequestStatus.Canceled)
      {
        var xBatch = xBatchDA.GetBatch(props.BatchID);
        // A success arriving after the batch was stopped or failed is only logged, so documents
        // are never attached to an abandoned batch.
        if (xBatch.BatchStatus == ROIBatchStatus.RequestReportCaptureStopped ||
            xBatch.BatchStatus == ROIBatchStatus.RequestReportCaptureRunFailed)
        {
          ErrorViewerWriter.Write(0, $"Batch {props.BatchID} is in the {xBatch.BatchStatus} state.  No further action being taken.", Microsoft.Extensions.Logging.LogLevel.Error);
          return;
        }
        var audit = new ROIRequestAudit(session, request.ID)
        {
          ActionType = ROILogActions.RequestReportCaptureCallbackReceived,
          ExtraInfo1 = props.BatchID
        };
        audit.Save();

        // The lock guards the request's document list; if it cannot be taken, the batch is marked
        // DocumentAttachFailed and nothing is attached, though the callback audit above has
        // already been saved.
        request.TryLock();
        if (!request.LockAcquired)
        {
          xBatchDA.UpdateBatchStatus(props.BatchID, ROIBatchStatus.DocumentAttachFailed);
          return;
        }

        // Documents are added under the batch's UserID, not the session user, and the lock is
        // released only after the save and the status update.
        request.AddExternalDocuments(props.DocumentsAdded.Select(d => d.DocumentID), xBatch.UserID);
        request.Save(request.Documents, true);
        xBatchDA.UpdateBatchStatus(props.BatchID, ROIBatchStatus.DocumentAttachCompleted);
        ROIRequest.ReleaseLock(session, request.ID);
      }
    }
  }
}
