using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.ROI
{
  using Meldanix;
  using Meldanix.Common;
  using Meldanix.Common.Core;
  using Meldanix.Common.Core.Keywords;
  using Meldanix.Common.MedicalRecords.ROI;
  using Meldanix.Core.MedicalRecords.ROI.Data;
  using Meldanix.Data.Legacy;
  using Meldanix.Logging;
  using FenteLor;
  using Meldanix.Types;
  using System;
  using Meldanix.Localization;

  /// <summary>
  /// This class represents ROI Request Rejection object.
  /// </summary>
  public class ROIRequestRejection : CoreDataObjectContainerSessionBased<roirequestxrejection>
  {
    /// <summary>
    /// Gets the request id
    /// </summary>
    public long RequestID
    {
      get { return base.dataObject.roirequestnum; }
    }

    /// <summary>
    /// Gets or sets the rejection reason ID
    /// </summary>
    public long RejectReasonID
    {
      get { return base.dataObject.rejectreasonnum; }
      set { base.dataObject.rejectreasonnum = value; }
    }

    /// <summary>
    /// Gets or sets the rejection reason name
    /// </summary>
    public string RejectReasonName { get; set; }

    /// <summary>
    /// Gets or sets the rejection reason
    /// </summary>
    public string RejectReason
    {
      get { return base.dataObject.rejectreason; }
      set { base.dataObject.rejectreason = value; }
    }

    /// <summary>
    /// Gets the rejection date
    /// </summary>
    public DateTime RejectDate
    {
      get { return base.dataObject.rejecteddate; }
    }

    /// <summary>
    /// Gets the rejection user ID
    /// </summary>
    public long RejectUserID
    {
      get { return base.dataObject.rejectusernum; }
    }

    /// <summary>
    /// Gets or sets the document ID of the Rejection Letter
    /// </summary>
    public long DocumentID
    {
      get { return base.dataObject.itemnum; }
      set { base.dataObject.itemnum = value; }
    }

    /// <summary>
    /// Initializes a new instance of the ROIRequestRejection class.
    /// </summary>
    public ROIRequestRejection()
    {
    }

    /// <summary>
    /// Initializes a new instance of the ROIRequestRejection class.
    /// </summary>
    public ROIRequestRejection(Session session, long requestID)
    {
      SessionObject = session;
      base.dataObject.roirequestnum = requestID;
    }

    /// <summary>
    /// Initializes a new instance of the ROIRequestRejection class.
    /// </summary>
    public ROIRequestRejection(Session session, roirequestxrejection rejectDO, roirejectreason reason)
    {
      this.Session = session;
      base.dataObject = rejectDO;
      RejectReasonName = reason.rejectreasonname;
    }

    /// <summary>
    /// Saves this object
    /// </summary>
    public void Save()
    {
      // Date and user are always set on save, so any values held before saving are replaced.
      base.dataObject.rejecteddate = DateTime.Now;
      base.dataObject.rejectusernum = Session.User.ID;
      ROIRequestRejectionDataAccess da1 = new ROIRequestRejectionDataAccess(Session);
      // Save only inserts; each call adds a new rejection row.
      da1.Insert(this);
    }

    /// <summary>
    /// Gets the list of rejections on an ROI request
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="requestID">The request ID</param>
    /// <returns>The rejections of the request</returns>
    public static ROIRequestRejectionList GetRequestRejections(Session session, long requestID)
    {
      ROIRequestRejectionDataAccess da = new ROIRequestRejectionDataAccess(session);
      return da.GetRequestRejections(requestID);
    }

    /// <summary>
    /// Purge the Rejection Letter.
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="documentID">Doc Id of the Rejection Letter</param>
    internal static void PurgeRejectionLetter(Session session, long documentID)
    {
      // Without the rescind privilege an error is logged and nothing is purged; the method never
      // throws for this.
      if (!ROIPrivilege.HasPrivilege(session, Meldanix.Common.Core.ROIPrivilegeType.RejectionRescindAccess))
      {
        ErrorViewerWriter.Write(-1, Strings.GetString("STR_RC_ROI_REQUEST_REJECT_NO_PERMISSION"), Microsoft.Extensions.Logging.LogLevel.Error);
      }
      else
      {
           Document doc = Document.FromID(session, documentID);
           if(doc==null)
           {
                ErrorViewerWriter.Write(-1, "Error retrieving rejection letter.", Microsoft.Extensions.Logging.LogLevel.Error);
                return;
           }
           // Only the user who created the letter may purge it.
           if (doc.UserID!=session.User.ID)
           {
                ErrorViewerWriter.Write(-1, $"Failed to delete rejection letter {doc.ID}. Because the rejection letter was created by another user.", Microsoft.Extensions.Logging.LogLevel.Error);
                return;
           }
           // The letter must be dated within the last 24 hours and not in the future; for example,
           // one dated 25 hours ago is refused and logged.
           DateTime oneDayBack = DateTime.Now.AddHours(-24);
           bool isRecentRejectionLetter = DateTime.Compare(doc.DocumentDate, oneDayBack) >= 0 && DateTime.Compare(doc.DocumentDate, DateTime.Now) <= 0;
           if(isRecentRejectionLetter)
            {
               StorageProvider sp = new StorageProvider(session);
               using (session.Security.OverrideClientPrivilegeChecks(Meldanix.ClientPrivilege.DocumentPurgeAccess))
               using (session.Security.OverrideClientPrivilegeChecks(Meldanix.ClientPrivilege.WorkflowPurgeDocumentCommand))
               {
                   sp.PurgeDocument(doc, PurgeFlags.CompleteFromAllQueues |
                                         PurgeFlags.FromAllAutoDocumentTypes |
                                         PurgeFlags.FromSecurityTrustees |
                                         PurgeFlags.FromStorageDevice);
               }
            }
            else
            {
                ErrorViewerWriter.Write(-1, $"Failed to delete rejection letter {doc.ID}. Because the rejection letter was not created in last 24 hrs.", Microsoft.Extensions.Logging.LogLevel.Error);
            }
      }
    }
  }
}
