using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using static Meldanix.Core.MedicalRecords.MedicalRecord;
using Meldanix.Core.ReportCapture;
using Meldanix.Data.Legacy;
using static Meldanix.EnumerableUtils;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using HRMedicalRecordEntity = FenteLor.medrec;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Guard = Meldanix.Common.Guard;
using static Meldanix.StringUtils;

namespace Meldanix.Core.MedicalRecords.ROI
{
  /// <summary>
  /// List of <see cref="RequestItem" />
  /// </summary>
  public class RequestItemList : DataObjectList<RequestItem>
  {
    /// <summary>
    /// Gets the total number of attachment pages
    /// </summary>
    [Browsable(false)]
    public long PageCount => this.Sum(item => item.SelectedPageCount);

    /// <summary>
    /// Verifies this request has access to the given Charts
    /// </summary>
    /// <param name="session">Server session information.</param>
    /// <exception cref="ROIChartSecurityException">The current user session associated with the given session object does not have access to one or more charts associated with a proposed request item layout.</exception>
    /// <exception cref="ROIDocumentSecurityException">The current user session associated with the given session object does not have access to one or more documents associated with a proposed request item layout.</exception>
    internal void VerifyAccess(Session session)
    {
      Action throwException = () =>
      {
        Logger.ILogger.LogErrorProfile("The user: [" + session.User.DisplayName + "] does not have access to one of the charts associated with one of the chart documents.");
        throw new ROIChartSecurityException(session.User.DisplayName, 0);
      };

      IEnumerable<RequestItem> chartDocuments =
        this
        .Where(item => null != item
                       && item.ChartID != 0);

      IEnumerable<long> chartIDs =
        chartDocuments
        .Select(item => item.ChartID)
        .Distinct();

      ChartList chartList = Chart.GetChartsNoMRControlSys(session, chartIDs);

      // chartIDs is distinct, so items sharing a chart do not cause a mismatch. A shorter chart
      // list means at least one chart was not returned for this user, so access is refused.
      if (chartList.Count != chartIDs.Count())
      {
        throwException();
      }

      bool anyMasked;
      // Any chart masked from ROI for this session fails the whole request, not just the affected
      // item.
      chartList.FilterROIAuthorizedCharts(session, out anyMasked);

      if (anyMasked)
      {
        throwException();
      }

      // Items without a chart are checked by document type instead. Items with a DocumentTypeID of
      // zero or less are never checked here.
      IEnumerable<long> nonChartDocIDs =
        this
        .Except(chartDocuments)
        .Where(item => null != item && item.DocumentTypeID > 0)
        .Select(item => item.DocumentTypeID)
        .Distinct();

      // A HashSet keeps each lookup in the loop constant-time.
      IEnumerable<long> accessibleTypes =
        new HashSet<long>(DocumentType.GetDocumentTypes(session).Select(type => type.ID).ToList());

      foreach (long documentTypeID in nonChartDocIDs)
      {
        if (!accessibleTypes.Contains(documentTypeID))
        {
          Logger.ILogger.LogErrorProfile("The user: [" + session.User.DisplayName + "] does not have access to one of the documents.");
          throw new ROIDocumentSecurityException(session.User.DisplayName, 0);
        }
      }
    }

    /// <summary>
    /// Saves the request items.
    /// </summary>
    /// <param name="session">The current server session.</param>
    /// <param name="requestID">The ROI request ID to which the items belong</param>
    /// <param name="requestItems">The request items to save.</param>
    internal void Save(Session session, long requestID, RequestItemList requestItems)
    {
      // requestID must be non-zero because it becomes each item's RequestID and the audit key.
      Guard.VerifyArgumentNotNull(requestItems, nameof(requestItems));
      Guard.VerifyArgumentNotZero(requestID, nameof(requestID));

      // set the request ID on each item
      requestItems.Action(a =>
      {
        // The request ID is set on every supplied item before the stored request is loaded and
        // compared.
        a.RequestID = requestID;
      });

      // save the request items individually (there is no request item sproc for this)
      // first, attempt to find any items that have been removed from the list since the last save and delete them
      ROIRequest existingRequest = ROIRequest.GetRequest(session, requestID, false);

      RequestItemList itemsToDelete = new RequestItemList();
      // Except, Intersect and the later Except all rely on RequestItem equality to match a
      // supplied item with a stored one. Stored items missing from the supplied list are deleted,
      // supplied items missing from storage are inserted, and matches in both are updated.
      itemsToDelete.AddRange(existingRequest.Documents.Except(requestItems));

      itemsToDelete.Action(item =>
      {
        string docName = string.Empty;
        if (!string.IsNullOrWhiteSpace(item.Name))
        {
          // The name is quoted for the audit only when present; otherwise the audit text is empty.
          docName = String.Format("'{0}'", item.Name);
        }
        // The audit entry is saved before the item is deleted.
        new ROIRequestAudit(session, requestID)
        {
          ActionType = ROILogActions.RequestDocumentDeleted,
          ExtraInfo1 = item.ItemID,
          AdditionalLogInfo = docName
        }.Save();

        // Each item needs the session assigned before Delete, Insert or Update runs.
        item.Session = session;
        item.Delete();
      });

      // second, attempt to find any items that are new since the last save and insert them
      RequestItemList newItems = new RequestItemList();
      newItems.AddRange(requestItems.Except(existingRequest.Documents));

      newItems.Action(item =>
      {
        // The audit entry is saved before the item is inserted.
        new ROIRequestAudit(session, requestID)
        {
          ActionType = ROILogActions.RequestDocumentAdded,
          ExtraInfo1 = item.ItemID,
          AdditionalLogInfo = item.Name
        }.Save();

        item.Session = session;
        item.RequestID = requestID;
        item.Insert();
      });

      // third, make sure everything else is up to date (but don't save them twice)
      RequestItemList itemsToUpdate = new RequestItemList();
      itemsToUpdate.AddRange(requestItems.Intersect(existingRequest.Documents));
      itemsToUpdate.Action(item =>
      {
        // Intersect only keeps items the stored list also holds, so a stored item with the same
        // ItemID is expected here. First throws InvalidOperationException if none exists.
        RequestItem existingItem = existingRequest.Documents.Where(itm => itm.ItemID == item.ItemID).First();
        
        if(existingItem.RevisionID != item.RevisionID)
        {
          new ROIRequestAudit(session, requestID)
          {
            ActionType = ROILogActions.RequestDocumentRevised,
            ExtraInfo1 = item.ItemID,
            ExtraInfo2 = item.RevisionID,
            AdditionalLogInfo = (existingItem.RevisionID + 1).ToString()
          }.Save();
        }

        // Excluded pages are audited only when they change. An empty value is logged with the
        // localized "none" text.
        if (existingItem.ExcludedPages != item.ExcludedPages)
        {
          new ROIRequestAudit(session, requestID)
          {
            ActionType = ROILogActions.RequestDocumentPagesExcluded,
            ExtraInfo1 = item.ItemID,
            AdditionalLogInfo = item.ExcludedPages.IsNullOrEmpty() ? Strings.GetString("STR_RC_NONE") : item.ExcludedPages
          }.Save();
        }


        item.Session = session;
        item.RequestID = requestID;
        item.Update();
      });

      // After the save, the list holds only the inserted and updated items. Deleted items are
      // dropped, and new items come before updated ones.
      this.Clear();
      this.AddRange(newItems);
      this.AddRange(itemsToUpdate);
    }

    /// <summary>
    /// Retrieves information about related charts, MPIs, and MRs for a request items
    /// </summary>
    /// <param name="session">The server session.</param>
    internal void RetrieveChartInformation(Session session)
    {
      // get detail information for relevant charts, mpis, mrs and assigning auth
      RequestItemDataAccess dataAccess = new RequestItemDataAccess(session);

      foreach (chart chart in dataAccess.GetRelatedCharts(this))
      {
        // One chart row may apply to several items, and every matching item gets it.
        this.Where(i => i.ChartID == chart.chtnum).Action(i =>
        {
          i.SetChart(chart);
        });
      }

      foreach (mstrptindex mpi in dataAccess.GetRelatedMasterPatientIndexes(this))
      {
        this.Where(i => i.MasterPatientIndexID == mpi.mpinum).Action(i =>
        {
          // MPI and medical record data are set in separate passes, each passing null for the
          // other.
          i.SetPatient(mpi, null, session);
        });
      }

      foreach (HRMedicalRecordEntity mr in dataAccess.GetRelatedMedicalRecords(this))
      {
        this.Where(i => i.MedicalRecordNumberID == mr.mrnum).Action(i =>
        {
          i.SetPatient(null, mr, session);
        });
      }

      // Titles are built only after chart, MPI and medical record data are attached, because they
      // read those values.
      GeneratePatientTitles(session);
    }

    internal void GeneratePatientTitles(Session session)
    {
      // System settings are read only when there are items, so an empty list needs no settings
      // lookup.
      bool preferMPIOverMR = false; ;
      if (Count > 0)
      {
        preferMPIOverMR = ROISystemSettings.GetROISystemSettings(session.DataSourceName).PatientIDMethod == PatientIDMethod.MasterPatientIndex;
      }

      using (IEnumerator<RequestItem> itor = this.GetEnumerator())
      {
        while (itor.MoveNext())
        {
          RequestItem item = itor.Current;

          // Items without a patient are grouped under a shared "other documents" title and have no
          // medical record title.
          if (item.MasterPatientIndexID == 0)
          {
            // this is not empty and not the same instance as item.PatientTitle
            item.MasterPatientTitle = Strings.GetString("STR_RC_OTHER_DOCUMENTS");
            item.MedicalRecordTitle = string.Empty;
          }
          else if (item.ChartID == 0)
          {
            item.ChartTitle = Strings.GetString("STR_UC_ROI_NON_CHART_DOCUMENTS");
          }

          if (item.ChartID == 0)
          {
            item.AccountNumber = Strings.GetString("STR_UC_ROI_NON_CHART_DOCUMENTS");
          }

          // When patients are identified by master patient index, the MPI title is "Last, First
          // (number)". A medical record title is set only for chart documents.
          if (preferMPIOverMR)
          {
            if (item.MasterPatientIndexID > 0)
            {
              item.MasterPatientTitle = string.Format("{1}, {2} ({0})", item.MasterPatientIndex.MasterPatientIndexNumber, item.MasterPatientIndex.PatientLastName, item.MasterPatientIndex.PatientFirstName);
            }

            if (item.MedicalRecordNumberID > 0 && item.ChartID != 0)
            {
              item.MedicalRecordTitle = String.Format("{0}", item.MedicalRecord.MedicalRecordNumberWithAssigningAuthorityDescription);
            }
          }
          else
          {
            if (item.MasterPatientIndexID > 0)
            {
              if (item.MedicalRecordNumberID > 0)
              {
                item.MedicalRecordTitle = string.Format("{1}, {2} ({0})", item.MedicalRecord.MedicalRecordNumberWithAssigningAuthorityDescription, item.MedicalRecord.PatientLastName, item.MedicalRecord.PatientFirstName);
              }
              else
              {
                // An item with a patient but no medical record borrows the first medical record
                // found on another item for the same patient. Without one, it falls back to the
                // MPI number.
                MedicalRecord medicalRecord = this.Where(d => d.MasterPatientIndexID == item.MasterPatientIndexID).Select(d => d.MedicalRecord).Where(d => d != null).FirstOrDefault();

                if (medicalRecord != null)
                {
                  item.MedicalRecordTitle = string.Format("{1}, {2} ({0})", medicalRecord.MedicalRecordNumberWithAssigningAuthorityDescription, medicalRecord.PatientLastName, medicalRecord.PatientFirstName);
                }
                else
                {
                  item.MedicalRecordTitle = string.Format("{1}, {2} ({0})", item.MasterPatientIndex.MasterPatientIndexNumber, item.MasterPatientIndex.PatientLastName, item.MasterPatientIndex.PatientFirstName);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Retrieves confidentialty code for Request Items
    /// </summary>
    /// <param name="session">The server session.</param>
    internal void SetConfidentialityCodeInformation(Session session)
    {
      ROIConfidentialityCodesByID confidentialityCodes = ROIConfidentialityCode.GetConfidentialityCodesForDocsByRequestItems(session, this);
      using (IEnumerator<RequestItem> itor = this.GetEnumerator())
      {
        while (itor.MoveNext())
        {
          RequestItem item = itor.Current;
          // Codes are reset first, so an item with no codes ends with an empty list rather than
          // values left from a previous load.
          item.ConfidentialityCodeIDs = new ValueList();

          if (confidentialityCodes.ContainsKey(item.ItemID))
          {
            item.ConfidentialityCodeIDs.AddRange(confidentialityCodes[item.ItemID].Convert((long id) => { return new Value(id); }));
          }
        }
      }
    }

    /// <summary>
    /// Returns any ROI document types filtered to external ROI documents
    /// </summary>
    /// <returns>
    /// If Gathering Sources are available, returns Document Types filtered to external ROI Documents
    /// Otherwise, returns an empty list.
    /// </returns>
    internal DocumentTypeList GetFilteredExternalDocumentTypes(Session session)
    {
      DocumentTypeList externalDocTypes = new DocumentTypeList();
      // Without gathering of external documents enabled, an empty list is returned and the report
      // capture API is never called.
      if (ROISystemSettings.GetROISystemSettings(session.DataSourceName).EnableGatherExternalDoc)
      {
        var convertedInternalDocTypes = this.Convert(i => i.DocumentTypeID).ToList();
        var convertedExternalDocTypes = ReportCaptureAPI.FilterDocTypes(session, convertedInternalDocTypes);
        externalDocTypes.AddRange(convertedExternalDocTypes.Convert(id => DocumentType.FromID(session, id)));
      }
      return externalDocTypes;
    }

    internal void OverrideDocumentSecurityForChartDocuments(Session session)
    {
      if (this.HasItems())
      {
        RequestItemDataAccess dataAccess = new RequestItemDataAccess(session);

        foreach (chart chart in dataAccess.GetRelatedCharts(this))
        {
          // Only load UIPreference as necessary.
          UIPreference preferences = null;

          // Prevent unnecessary security checks on items if the document type should be accessible.
          HashSet<long> clearedDocTypeIDs = new HashSet<long>();

          // Preferences are loaded lazily at most once per chart, for that chart's facility. A
          // chart with no matching items never triggers the lookup.
          this.Where(i => i.ChartID == chart.chtnum).Action(item =>
          {
            if (preferences is null)
            {
              preferences = UIPreference.GetUIPreferences(session.DataSourceName).FindForFacilityID(chart.facilitynum);
            }

            // Only check security on a given document type once per chart.
            if (clearedDocTypeIDs.Contains(item.DocumentTypeID) || !UITabXDocumentType.IsDocumentTypeInaccessibleToUser(session, preferences, item.DocumentTypeID))
            {
              clearedDocTypeIDs.Add(item.DocumentTypeID);

              // Read Securing ROI Requests: Chart Tabs is the only implementation of this explicit check.
              IDisposable docOverride = session.Security.OverrideDocumentPrivilegeChecks(item.ItemID, DocumentPrivilege.Read);

              //Add document override security to dictionary to enable removal of key after save is complete.
              session.Security.AddKeyToSecurityMapList(docOverride);
            }
          });
        }
      }
    }

    /// <summary>
    /// Based on the given RequestType object sort this list
    /// </summary>
    /// <param name="requestType">type object containing all sorting and grouping information.</param>
    public void Sort(Session session, RequestType requestType, long userOrderFlags, IEnumerable<long> manualDocIDPositions)
    {
      // The manual flag wins over every other flag. If no branch matches, the current order is
      // kept but still resequenced.
      if (FlagUtility.IsFlagSet(userOrderFlags, UserAttachmentOrderFlags.ManualFlag))
      {
        sortByDocIDs(manualDocIDPositions);
      }
      else if (userOrderFlags == 0 || FlagUtility.IsFlagSet(userOrderFlags, UserAttachmentOrderFlags.DefaultFlag))
      {//if it is not set or if it is currently using the default flag then just sort by request type
        sortByRequestType(session, requestType);
      }
      else if (FlagUtility.IsFlagSet(userOrderFlags, UserAttachmentOrderFlags.SaveAsNewFlag))
      {
        sortByCustomSort(session, requestType, (UserAttachmentOrderFlags)userOrderFlags);
      }
      resequence();
    }


    #region Sorting and Comparing

    /// <summary>
    /// Sorts the list by given docIDs list, those it does not contain go to the end.
    /// </summary>
    /// <param name="docIDPositions"></param>
    private void sortByDocIDs(IEnumerable<long> docIDPositions)
    {
      RequestItemList sortedItemList = new RequestItemList();
      // Positions are followed in the given order. IDs not in this list are skipped, and
      // SingleOrDefault throws if two items share the ItemID.
      for (int i = 0; i < docIDPositions.Count(); i++)
      {
        var docID = docIDPositions.ElementAt(i);

        var foundItem = this.SingleOrDefault(item => item.ItemID == docID);
        if (foundItem != null)
        {
          sortedItemList.Add(foundItem);
        }
      }

      foreach (RequestItem documentItem in this)
      {
        // Items not named in the positions are appended, keeping their current relative order.
        if (!docIDPositions.Contains(documentItem.ItemID))
        {
          sortedItemList.Add(documentItem);
        }
      }
      
      this.Clear();
      this.AddRange(sortedItemList);
    }

    /// <summary>
    /// Sorts the list by requestTypeSort flag and IsDescending
    /// </summary>
    /// <param name="session"></param>
    /// <param name="requestType"></param>
    private void sortByRequestType(Session session, RequestType requestType)
    {
      this.Sort(new RequestItemComparer(session, requestType, this));
    }

    /// <summary>
    /// Sorts the list based on custom sort flags
    /// </summary>
    /// <param name="session"></param>
    /// <param name="requestType"></param>
    /// <param name="orderflags"></param>
    private void sortByCustomSort(Session session, RequestType requestType, UserAttachmentOrderFlags orderflags)
    {
      this.Sort(new RequestItemComparer(session, requestType, orderflags, this));
    }
    
    /// <summary>
    /// Reorganizes the sequence of the list.
    /// </summary>
    private void resequence()
    {
      for (int i = 0; i < this.Count; i++)
      {
        // Sequence is zero-based and always matches the list index after sorting. For example,
        // three items get 0, 1, 2.
        this[i].Sequence = i;
      }
    }

    
    /// <summary>
    /// A comparer for Request Items.
    /// </summary>
    private class RequestItemComparer : IComparer<RequestItem>
    {
      /// <summary>
      /// The _request type for this given list (used to determine sorting and grouping).
      /// </summary>
      private RequestType _requestType;

      /// <summary>
      /// The session.
      /// </summary>
      private Session _session;

      /// <summary>
      /// The _key word values.
      /// </summary>
      private Dictionary<long, string> _keywordValues = new Dictionary<long, string>();

      /// <summary>
      /// Initializes a new instance of the <see cref="RequestItemComparer"/> class.
      /// </summary>
      /// <param name="session">
      /// The session.
      /// </param>
      /// <param name="requestType">
      /// The request type.
      /// </param>
      /// <param name="requestItemList">
      /// The request item list.
      /// </param>
      public RequestItemComparer(Session session, RequestType requestType, RequestItemList requestItemList)
      {
        if (requestType == null)
        {
          // A null request type falls back to a default RequestType, so the comparer never
          // dereferences null.
          requestType = new RequestType();
        }

        _requestType = requestType;
        _session = session;

        if (requestType.RequestTypeSort == RequestTypeSort.Keyword)
        {
          PopulateSortKeywordValues(requestItemList);
        }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="RequestItemComparer"/> class.
      /// </summary>
      /// <param name="session">
      /// The session.
      /// </param>
      /// <param name="requestType">
      /// User type with the previous sort types.
      /// </param>
      /// <param name="orderflags">
      /// The flags that were found on the user type
      /// </param>
      /// <param name="requestItemList">
      /// RequestItem list being sorted.
      /// </param>
      public RequestItemComparer(Session session, RequestType requestType, UserAttachmentOrderFlags orderflags, RequestItemList requestItemList)
      {
        bool groupByPatient = orderflags.IsFlagSet(UserAttachmentOrderFlags.GroupByPatientFlag);
        bool groupByDocumentType = orderflags.IsFlagSet(UserAttachmentOrderFlags.GroupByDocTypeFlag);

        // DateAdded is used unless the custom sort flag is set. Among the sort flags, date added
        // beats document date, which beats keyword.
        RequestTypeSort sort = RequestTypeSort.DateAdded;
        if (orderflags.IsFlagSet(UserAttachmentOrderFlags.CustomSortFlagsFlag))
        {
          if (orderflags.IsFlagSet(UserAttachmentOrderFlags.DateAddedAscFlag))
          {
            sort = RequestTypeSort.DateAdded;
          }
          else if (orderflags.IsFlagSet(UserAttachmentOrderFlags.DocumentDateAscFlag))
          {
            sort = RequestTypeSort.DocumentDate;
          }
          else if (orderflags.IsFlagSet(UserAttachmentOrderFlags.KeywordFlag))
          {
            sort = RequestTypeSort.Keyword;
          }
        }

        ValueList docTypeIDs = new ValueList();
        if (requestType != null)
        {
          docTypeIDs.AddRange(requestType.DocTypeIDs);
        }

        _requestType = new RequestType(
          groupByPatient,
          groupByDocumentType,
          sort,
          docTypeIDs)
        {
          IsGroupByDocumentTypeSecondary = false
        };

        _session = session;
        if (_requestType.RequestTypeSort == RequestTypeSort.Keyword)
        {
          PopulateSortKeywordValues(requestItemList);
        }
      }
      /// <summary>
      /// Compares the x to y.
      /// </summary>
      /// <param name="x">
      /// The x.
      /// </param>
      /// <param name="y">
      /// The y.
      /// </param>
      /// <returns>
      /// The <see cref="int"/>.
      /// </returns>
      public int Compare(RequestItem x, RequestItem y)
      {
        int result = 0;

        // Equal ItemIDs compare as equal regardless of every other field.
        if (x.ItemID == y.ItemID)
        {
          return result;
        }

        // force deleted or purged items to the bottom of the list
        if (x.IsRequestBillingStatement || x.IsRequestRemittance || x.IsRequestRejectionLetter || x.IsDeleted || x.IsPurged)
        {
          result = 1;
        }
        else if (y.IsRequestBillingStatement || y.IsRequestRemittance || y.IsRequestRejectionLetter || y.IsDeleted || y.IsPurged)
        {
          result = -1;
        }

        // by patient
        if (_requestType.GroupByPatient)
        {
          // When grouping by patient, this result replaces the earlier one.
          result = comparePatients(x, y);
        }

        // Document type is compared either before or after the request type sort key, never both.
        bool sortByDocumentType = _requestType.GroupByDocumentType && !_requestType.IsGroupByDocumentTypeSecondary;
        bool sortByDocumentTypeSecondary = _requestType.GroupByDocumentType && _requestType.IsGroupByDocumentTypeSecondary;

        // documenttype
        if (result == 0 && sortByDocumentType)
        {
          result = compareDocTypes(x, y);
        }

        // requesttype sort type
        if (result == 0)
        {
          result = this.compareRequestTypeSort(x, y);
        }

        // documenttype secondary
        if (result == 0 && sortByDocumentTypeSecondary)
        {
          result = compareDocTypes(x, y);
        }

        // date added (secondary)
        if (result == 0)
        {
          // DateAdded and then ItemID break ties, so distinct items never compare equal. List.Sort
          // is unstable, and this keeps the order repeatable.
          result = x.DateAdded.CompareTo(y.DateAdded);
          if (result == 0)
          {
            result = x.ItemID.CompareTo(y.ItemID);
          }
        }

        return result;
      }

      /// <summary>
      /// Populate keyword values for sorting the list by keyword.
      /// </summary>
      /// <param name="requestItemList">The list of items to populate keyword values for.</param>
      private void PopulateSortKeywordValues(RequestItemList requestItemList)
      {
        IList<long> itemIds = requestItemList.Convert(item => item.ItemID).ToList();

        // With zero or one item no comparison happens, so the keyword query is skipped.
        if (itemIds.Count > 1)
        {
          // Both security overrides end when the using blocks close. Only the keyword values are
          // read while they are active.
          using (_session.Security.OverrideKeywordSecurityChecks())
          using (_session.Security.OverrideDocumentQuerySecurityChecks())
          {
            DocumentQuery query = new DocumentQuery(_session);
            query.AddIDList(itemIds);
            query.AddSortKeywordType(_requestType.KeywordID, DisplayItemOrder.Ascending);
            query.AddDisplayKeywordType(_requestType.KeywordID);

            using (var doc = query.Execute())
            {
              foreach (Document item in doc)
              {
                // Only the first display item is used. Items with an empty value or a repeated ID
                // are not stored, and a later compare treats missing values as an empty string,
                // which sorts first in ascending order.
                if (!string.IsNullOrEmpty(item?.DisplayItems?[0]?.Value) && !_keywordValues.ContainsKey(item.ID))
                {
                  _keywordValues.Add(item.ID, item.DisplayItems[0].Value);
                }
              }
            }
          }
        }
      }

      /// <summary>
      /// Compares the doc types.
      /// </summary>
      /// <param name="x">
      /// The x.
      /// </param>
      /// <param name="y">
      /// The y.
      /// </param>
      /// <returns>
      /// The <see cref="int"/>.
      /// </returns>
      private int compareDocTypes(RequestItem x, RequestItem y)
      {
        int result = 0;

        if (x.DocumentTypeID != y.DocumentTypeID)
        {
          // A type's position in the request type's list sets its rank. For example, with list [7,
          // 3], type 3 sorts after type 7.
          long xIndex = _requestType.DocTypeIDs.IndexOf(new Value(x.DocumentTypeID));
          long yIndex = _requestType.DocTypeIDs.IndexOf(new Value(y.DocumentTypeID));

          if ((xIndex >= 0) && (yIndex >= 0))
          {
            result = xIndex.CompareTo(yIndex);
          }
          else if ((xIndex < 0) && (yIndex < 0))
          {
            // Neither document type appears in the sortable list, therefore compare their names
            result = (x.DocumentTypeName ?? string.Empty).CompareTo(y.DocumentTypeName ?? string.Empty);
          }
          else if (xIndex < 0)
          {
            // x's document type is not in the sortable list but y's is, therefore x goes after y
            result = 1;
          }
          else if (yIndex < 0)
          {
            // y's document type is not in the sortable list but x's is, therefore y goes after x
            result = -1;
          }
        }

        return result;
      }

      /// <summary>
      /// Compares the patients.
      /// </summary>
      /// <param name="x">
      /// The x.
      /// </param>
      /// <param name="y">
      /// The y.
      /// </param>
      /// <returns>
      /// The <see cref="int"/>.
      /// </returns>
      private int comparePatients(RequestItem x, RequestItem y)
      {
        // Patients are grouped by MasterPatientIndexID, so items without one (zero) come first.
        return x.MasterPatientIndexID.CompareTo(y.MasterPatientIndexID);
      }

      /// <summary>
      /// Compares the request type sort.
      /// </summary>
      /// <param name="x">
      /// The x.
      /// </param>
      /// <param name="y">
      /// The y.
      /// </param>
      /// <returns>
      /// The <see cref="int"/>.
      /// </returns>
      private int compareRequestTypeSort(RequestItem x, RequestItem y)
      {
        int result = 0;

        switch (_requestType.RequestTypeSort)
        {
          case RequestTypeSort.DateAdded:
            result = x.DateAdded.CompareTo(y.DateAdded);
            break;
          case RequestTypeSort.DocumentDate:
            // Only the date part is compared, so documents from the same day tie here and fall
            // through to later criteria.
            result = x.DocumentDate.Date.CompareTo(y.DocumentDate.Date);
            break;
          case RequestTypeSort.Keyword:
            string xValue, yValue;
            if (!_keywordValues.TryGetValue(x.ItemID, out xValue))
            {
              xValue = string.Empty;
            }

            if (!_keywordValues.TryGetValue(y.ItemID, out yValue))
            {
              yValue = string.Empty;
            }
            // string.CompareTo uses the current culture's comparison rules.
            result = xValue.CompareTo(yValue);
            break;
          default:
            throw new NotSupportedException("Unknown sort type");
        }

        if (_requestType.IsDescending)
        {
          // Descending reverses only this sort key. Patient, document type, date-added and ItemID
          // ordering stay ascending.
          result *= -1;
        }

        return result;
      }
    }
    #endregion
  }
}
