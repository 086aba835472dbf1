/*
 * Represents one document entry on a records-release request, wrapping a roirequestitems data
 * object whose columns back most properties, while display fields such as titles and document type
 * are plain in-memory values. The internal constructors bind a session and data object, and the
 * richer one then fills chart, patient and medical-record objects, with patient data taking
 * precedence over IDs derived from the chart. Persistence goes through RequestItemDataAccess,
 * created per call on the item's session, and static helpers load items for a request or purge
 * composed documents such as rejection letters. Equality and hashing use the RequestID and ItemID
 * pair.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections.Generic;
using static System.Convert;
using System.Text;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
  public class RequestItem : CoreDataObjectContainerSessionBased<roirequestitems>, IEquatable<RequestItem>, IROIDocumentValidationData
  {
    /// <summary>
    /// Backing field for ConfidentialityCodeIDs; null means it has not been loaded.
    /// </summary>
    private ValueList _confidentialityCodeIDs = null;
    public RequestItem()
    {
    }

    internal RequestItem(Session session, roirequestitems roirequestitemsDO)
    {
      Guard.VerifyArgumentNotNull(roirequestitemsDO, nameof(roirequestitemsDO));
      Guard.VerifyArgumentNotNull(session, nameof(session));
      this.Session = session;
      dataObject = roirequestitemsDO;
    }

    /// <summary>
    /// SetChart runs before SetPatient, so non-null patient and medical-record objects overwrite
    /// any IDs that SetChart copied from the chart.
    /// </summary>
    internal RequestItem(Session session, roirequestitems roirequestitemsDO, chart chartDO, mstrptindex patientDO, medrec medrecDO)
      : this(session, roirequestitemsDO)
    {
      SetChart(chartDO);
      SetPatient(patientDO, medrecDO, session);
    }

    public long RequestID
    {
      get { return dataObject.roirequestnum; }
      set { dataObject.roirequestnum = value; }
    }

    public long ItemID
    {
      get { return dataObject.itemnum; }
      set { dataObject.itemnum = value; }
    }

    public DateTime DateAdded
    {
      get { return dataObject.dateadded; }
      set { dataObject.dateadded = value; }
    }

    public long RevisionID
    {
      get { return dataObject.docrevnum; }
      set { dataObject.docrevnum = value; }
    }

    public long RenditionID
    {
      get { return dataObject.filetypenum; }
      set { dataObject.filetypenum = value; }
    }

    public long CreatorUserID
    {
      get { return dataObject.clerkusernum; }
      set { dataObject.clerkusernum = value; }
    }

    public bool IsPatientLevelDocument
    {
      // Several booleans share the flags column; SetFlag returns the updated value, which must be
      // assigned back for the change to stick.
      get { return dataObject.flags.IsFlagSet(RequestItemsFlags.PatientLevel); }
      set { dataObject.flags = dataObject.flags.SetFlag(RequestItemsFlags.PatientLevel, value); }
    }

    public bool IsRequestBillingStatement
    {
      get { return dataObject.flags.IsFlagSet(RequestItemsFlags.IsBillingStatement); }
      set { dataObject.flags = dataObject.flags.SetFlag(RequestItemsFlags.IsBillingStatement, value); }
    }

    public bool IsRequestRemittance
    {
      get { return dataObject.flags.IsFlagSet(RequestItemsFlags.IsRemittance); }
      set { dataObject.flags = dataObject.flags.SetFlag(RequestItemsFlags.IsRemittance, value); }
    }

    public long Sequence
    {
      get { return dataObject.seqnum; }
      set { dataObject.seqnum = value; }
    }

    public long MasterPatientIndexID
    {
      get { return dataObject.mpinum; }
      set { dataObject.mpinum = value; }
    }

    public string MasterPatientTitle { get; set; }

    public long MedicalRecordNumberID
    {
      get { return dataObject.mrnum; }
      set { dataObject.mrnum = value; }
    }

    public string MedicalRecordTitle { get; set; }

    public long ChartID
    {
      get { return dataObject.chtnum; }
      set { dataObject.chtnum = value; }
    }

    public bool ManuallyEntered
    {
      // Stored in an integer column, written as 1 or 0 and read back as true for any non-zero
      // value.
      get { return ToBoolean(dataObject.manuallyentered); }
      set { dataObject.manuallyentered = ToInt64(value); }
    }

    public bool IsRequestRejectionLetter
    {
      get { return dataObject.flags.IsFlagSet(RequestItemsFlags.RejectionLetter); }
      set { dataObject.flags = dataObject.flags.SetFlag(RequestItemsFlags.RejectionLetter, value); }
    }

    public long PageCount
    {
      get { return (long)dataObject.pagecount; }
      set { dataObject.pagecount = value; }
    }

    public string ExcludedPages
    {
      get { return dataObject.excludedpages; }
      set { dataObject.excludedpages = value; }
    }

    /// <summary>
    /// For example, PageCount 10 with ExcludedPages "2,4-6" gives four excluded pages and a result
    /// of 6.
    /// </summary>
    public long SelectedPageCount { get { return PageCount - ExcludedPagesList.Count; } }

    private List<long> _excludedPagesList;
    /// <summary>
    /// Parses the comma-separated ExcludedPages text into page numbers, expanding a-b ranges
    /// inclusively, so "1,3-5" yields 1, 3, 4, 5. The list is built on first read and cached, so it
    /// reflects ExcludedPages as it stood then. A range whose end is below its start adds no pages,
    /// and a non-numeric part makes ToInt64 throw.
    /// </summary>
    public List<long> ExcludedPagesList
    {
      get
      {
        if (_excludedPagesList == null)
        {
          _excludedPagesList = new List<long>();
          if (ExcludedPages.IsNotNullOrEmpty())
          {
            foreach (string excludedRange in ExcludedPages.Split(','))
            {
              var range = excludedRange.Split('-');
              if (range.Length > 1) // it's a range, add each number included in the range
              {
                var rangeStart = ToInt64(range[0]);
                var rangeEnd = ToInt64(range[1]);
                for (long pgNum = rangeStart; pgNum <= rangeEnd; pgNum++)
                {
                  _excludedPagesList.Add(pgNum);
                }
              }
              else
              {
                _excludedPagesList.Add(ToInt64(excludedRange));
              }
            }
          }
        }
        return _excludedPagesList;
      }
    }

    public long DocumentTypeID { get; set; }

    public string DocumentTypeName { get; set; }

    public string Name { get; set; }

    public DateTime DocumentDate { get; set; }

    public string ChartTitle { get; set; }

    public string AccountNumber { get; set; }

    public Chart Chart { get; set; }

    public MasterPatientIndex MasterPatientIndex { get; set; }

    public MedicalRecord MedicalRecord { get; set; }

    public bool IsDeleted { get; set; }

    public bool IsPurged { get; set; }


    /// <summary>
    /// Throws InvalidOperationException when no loader has set the value, so callers must obtain
    /// items through a path that fills it, such as GetRequestItemsForRequest, which calls
    /// SetConfidentialityCodeInformation on its list.
    /// </summary>
    public ValueList ConfidentialityCodeIDs { get 
      {
        if (null == _confidentialityCodeIDs)
          throw new System.InvalidOperationException("ConfidentialityCodeIDs is null, use a method to get Request that populates ConfidentialityCodeIDs");
        return _confidentialityCodeIDs; 
      } 
      set 
      { 
        _confidentialityCodeIDs = value; 
      }
    }

    /// <summary>
    /// Copies the chart's title and account number and, where the item's patient or medical-record
    /// ID is -1, fills that ID from the chart; IDs that are already set are kept.
    /// </summary>
    internal void SetChart(chart chartDO)
    {
      this.ChartTitle = chartDO.chttitle;
      this.AccountNumber = chartDO.chtidnumber;
      this.Chart = new Chart(chartDO, this.Session);
      // This is set so that we can add a document to the request that is not part of the search. Need to set this so that
      // it passes our validation checking
      if (MasterPatientIndexID == -1)
        MasterPatientIndexID = chartDO.mpinum;
      if (MedicalRecordNumberID == -1)
        MedicalRecordNumberID = chartDO.mrnum;
    }

    /// <summary>
    /// A null argument leaves the corresponding ID and object unchanged, so IDs taken from the
    /// chart survive.
    /// </summary>
    internal void SetPatient(mstrptindex patientDO, medrec medrecDO, Session session)
    {
      if (patientDO != null)
      {
        this.MasterPatientIndexID = patientDO.mpinum;
        this.MasterPatientIndex = new MasterPatientIndex(session, patientDO);
      }
      if (medrecDO != null)
      {
        this.MedicalRecordNumberID = medrecDO.mrnum;
        this.MedicalRecord = new MedicalRecord(session, medrecDO);
      }
    }

    /// <summary>
    /// Insert, Delete and Update each build a fresh data-access object on the item's Session, which
    /// the public parameterless constructor does not set.
    /// </summary>
    internal void Insert()
    {
      var a = new RequestItemDataAccess(this.Session);
      a.Insert(this);
    }

    internal void Delete()
    {
      var a = new RequestItemDataAccess(this.Session);
      a.Delete(this);
    }

    internal void Update()
    {
      var a = new RequestItemDataAccess(this.Session);
      a.Update(this);
    }

    internal static RequestItemList GetRequestItemsForRequest(Session session, long requestID)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));

      var a = new RequestItemDataAccess(session);
      var requestItemList = a.GetRequestItemsForRequest(requestID);
      // Items from this path have their confidentiality codes set; GetRequestItemPageCounts skips
      // this step.
      requestItemList.SetConfidentialityCodeInformation(session);
      return requestItemList;
    }

    internal static long GetRequestItemCount(Session session, long requestID)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));

      var a = new RequestItemDataAccess(session);
      return a.GetRequestItemCount(requestID);
    }

    internal static void PurgeRejectionLetter(Session session, long documentID) 
    {
      purgeComposedDocument(session, documentID, "Rejection Letter");
    }

    internal static void PurgeBillingStatement(Session session, long documentID)
    {
      purgeComposedDocument(session, documentID, "Billing Statement");
    }

    internal static void PurgeAdHocDocument(Session session, long documentID)
    {
      purgeComposedDocument(session, documentID, "Ad Hoc Document");
    }

    internal static RequestItemList GetRequestItemPageCounts(Session session, long requestID)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));

      var a = new RequestItemDataAccess(session);
      return a.GetRequestItemPageCounts(requestID);
    }

    /// <summary>
    /// Deletes a composed document only when it exists, belongs to the current session user and has
    /// a DocumentDate within the past 24 hours; each refusal is logged with the description and
    /// returns without throwing.
    /// </summary>
    private static void purgeComposedDocument(Session session, long documentID, string description)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));

      //Get Document
      var doc = Meldanix.Core.Document.FromID(session, documentID);
      if (doc == null)
      {
        ErrorViewerWriter.Write(-1, $"Error retrieving {description}.", Microsoft.Extensions.Logging.LogLevel.Error);
        return;
      }

      //Make sure we are deleteing our own document.
      if (doc.UserID != session.User.ID)
      {
        ErrorViewerWriter.Write(-1, $"Failed to delete the {description} with ID: {doc.ID}. The {description} was created by different user and cannot be deleted.", Microsoft.Extensions.Logging.LogLevel.Error);
        return;
      }

      //See if it is 24 hrs ago.
      DateTime yesterday = DateTime.Now.AddHours(-24);

      // Both bounds are checked, so a DocumentDate in the future is refused as well. With the
      // clock at 10:00, a document dated 09:00 the day before is 25 hours old and is not purged.
      if ((DateTime.Compare(doc.DocumentDate, yesterday) >= 0) &&
          (DateTime.Compare(doc.DocumentDate, DateTime.Now) <= 0))
      {
        StorageProvider sprov = new StorageProvider(session);

        // The purge privilege and the supervisor override are both lifted for this block, nested
        // so each using scope ends when the purge returns, including on an exception.
        using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.Purge))
        {
          // with Supervisor Override privilege ClientPrivilege.SupervisorOverride #147
          using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.SupervisorOverride))
          {
            // DeleteMethods are DeleteFile | DeleteDatabaseRow | AppendToTransactionLog | DeleteFromDisk
            PurgeFlags deleteMethods = PurgeFlags.DeleteFile | PurgeFlags.DeleteDatabaseRow | PurgeFlags.AppendToTransactionLog | PurgeFlags.DeleteFromDisk;
            sprov.PurgeDocument(doc, deleteMethods);
          }
        }
      }
      else
      {
        ErrorViewerWriter.Write(-1, $"Failed to delete the {description} with ID: {doc.ID}. The {description} was not created in last 24 hrs.", Microsoft.Extensions.Logging.LogLevel.Error);
      }
    }

    #region IEquatable
    /// <summary>
    /// Two items are equal when both ItemID and RequestID match; all other fields are ignored.
    /// </summary>
    public bool Equals(RequestItem other)
    {
      if (other == null)
        return false;

      if (ItemID.Equals(other.ItemID))
        return RequestID.Equals(other.RequestID);

      return false;
    }

    /// <summary>
    /// Hashes the text RequestID-ItemID, for example "42-7", so items equal under Equals get the
    /// same hash.
    /// </summary>
    public override int GetHashCode()
    {
      var key = new StringBuilder();
      key.Append(RequestID);
      key.Append("-");
      key.Append(ItemID);

      return key.ToString().GetHashCode();
    }
    #endregion
  }
}
