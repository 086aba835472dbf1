/*
 * Stores ROI requests and moves them between status values using guarded SQL updates on the
 * roirequest table and its link tables for charts, MPI numbers, MR numbers, item types and notes.
 * Save writes the request row first. It then reconciles each link table by deleting stored IDs the
 * request no longer lists and inserting IDs it newly lists, and it replaces the note row. Each
 * status method runs one static update whose WHERE clause names the statuses the row may currently
 * hold, returns false when no row matched, and only then copies the change onto the passed
 * ROIRequest. The session given at construction supplies the data source, the acting user and the
 * authorized facilities used to filter lists and claims.
 */
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Capture.XMLImport;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Localization;
namespace Meldanix.Core.MedicalRecords.ROI.Data
{
  /// <summary>
  /// Holds no state beyond the session. The static query fields are built once and shared by all
  /// instances, and each call passes its parameters in the order the query's Value placeholders
  /// appear, reading SET before WHERE.
  /// </summary>
  internal class RequestDataAccess : DataAccessBase
  {
    /// <summary>
    /// Its User.ID is written as work, approval or assigning user, and its authorized facilities
    /// limit which requests the list and claim methods reach.
    /// </summary>
    private Session _session;

    /// <summary>
    /// The base class gets only the session's data source name; the session itself is kept for user
    /// and facility lookups.
    /// </summary>
    public RequestDataAccess(Session session) : base(session.DataSourceName) => this._session = session;

    /// <summary>
    /// Writes the request and every link table in a fixed order and returns request.ID. The lock
    /// check runs before anything is written. The link helpers run after the base
    /// Save&lt;ROIRequest&gt; because they read request.ID from the object that Save has just
    /// handled.
    /// </summary>
    internal long Save(ROIRequest request)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      this.Save<ROIRequest>(request);
      this.SaveChartXROIRequest(request);
      this.SaveROIRequestXMPI(request);
      this.SaveROIRequestXMRN(request);
      // The note is replaced, not updated: all note rows for the request are deleted and one new
      // row holding request.Comments is inserted, even when Comments is empty.
      this.deleteRequestComment(request.ID);
      this.insertRequestComment(request.ID, request.Comments);
      // Item types are reconciled last, with the same delete-missing, insert-new pattern as the
      // chart, MPI and MRN links above.
      this.SaveROIRequestXItemType(request);
      return request.ID;
    }

    /// <summary>
    /// Claims an unassigned request for the session user. The update only matches when WORKUSERNUM
    /// is 0, the request's facility is in the authorized list, and its status is none of 80, 90 or
    /// 100. A request held by anyone, or in another facility, is left untouched and false comes
    /// back.
    /// </summary>
    internal bool AssignRequestToSelf(long id)
    {
      ROIRequest.VerifyNotLocked(this._session, id);
      // Only facility IDs are needed for the IN clause, so the authorized facilities are projected
      // to their IDs.
      List<long> inClause = ROIFacility.GetAuthorizedFacilities(this._session).Convert<ROIFacility, long>((Func<ROIFacility, long>) (f => f.ID)).ToList<long>();
      // Adding 0 lets requests whose FACILITYNUM is 0 be claimed too, and it keeps the IN list
      // from being empty.
      inClause.Add(0L);
      long rowsAffected = 0;
      // The update runs once per facility batch and the affected counts are summed. Only the batch
      // containing the request's facility can match. For example, three batches returning 0, 1 and
      // 0 give a total of 1 and true, and all zeros give false.
      foreach (InClauseList inClauseList in inClause.Slice<long>().AsInClauseList<long>())
        rowsAffected += (long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._assignRequestToSelf, this.NewDataOperation(), new object[3]
        {
          (object) this._session.User.ID,
          (object) id,
          (object) inClauseList
        });
      // True only when exactly one row changed across all batches.
      return rowsAffected == 1L;
    }

    /// <summary>
    /// Hands the request to reAssignUserID whoever holds it now. There is no facility check; only
    /// the exclusion of statuses 80, 90 and 100 guards the update.
    /// </summary>
    internal bool AssignRequest(long id, long reAssignUserID)
    {
      ROIRequest.VerifyNotLocked(this._session, id);
      return StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._assignRequest, this.NewDataOperation(), new object[2]
      {
        (object) reAssignUserID,
        (object) id
      }) == 1L;
    }

    /// <summary>
    /// Releases the request only if the session user is its current work user. If someone else
    /// holds it, or it is in status 80, 90 or 100, nothing matches and false is returned.
    /// </summary>
    internal bool UnassignRequestFromSelf(long id)
    {
      ROIRequest.VerifyNotLocked(this._session, id);
      return StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._unassignRequestFromSelf, this.NewDataOperation(), new object[2]
      {
        (object) this._session.User.ID,
        (object) id
      }) == 1L;
    }

    /// <summary>
    /// Clears the work user of an assigned request. WORKUSERNUM must be non-zero, so calling this
    /// on an already unassigned request returns false.
    /// </summary>
    internal bool UnassignRequest(long id)
    {
      ROIRequest.VerifyNotLocked(this._session, id);
      return StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._unassignRequest, this.NewDataOperation(), new object[1]
      {
        (object) id
      }) == 1L;
    }

    /// <summary>
    /// Deletes only the request's chart links whose chart number is in chartIDs, one delete per
    /// batch; links to charts not listed are kept.
    /// </summary>
    private void deleteChartXRequests(long requestID, IEnumerable<long> chartIDs)
    {
      foreach (InClauseList inClauseList in chartIDs.Slice<long>().AsInClauseList<long>())
        StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._deleteChartXRequestsForChartIDs, this.NewDataOperation(), new object[2]
        {
          (object) requestID,
          (object) inClauseList
        });
    }

    /// <summary>
    /// Adds one chart link row with no duplicate check, so callers pass only chart IDs that have no
    /// stored row yet.
    /// </summary>
    private void insertChartXRequest(long requestID, long chartID)
    {
      chartxroirequest chartxroirequest = new chartxroirequest();
      chartxroirequest.chtnum = chartID;
      chartxroirequest.roirequestnum = requestID;
      this.NewDataOperation().Insert<chartxroirequest>(chartxroirequest);
    }

    /// <summary>
    /// Removes the MPI links named in mpiIDs for this request, one delete per batch of IDs.
    /// </summary>
    private void deleteRequestXMpi(long requestID, IEnumerable<long> mpiIDs)
    {
      foreach (InClauseList inClause in mpiIDs.Slice<long>().AsInClauseList<long>())
        StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._deleteRequestXMpiForMPIIDs, this.NewDataOperation(), (object[]) new object[2]
        {
          (object) requestID,
          (object) inClause
        });
    }

    /// <summary>
    /// Inserts one MPI link; SaveROIRequestXMPI calls it only for IDs not already stored.
    /// </summary>
    private void insertRequestXMpi(long requestID, long mpiID)
    {
      roirequestxmpi roirequestxmpi = new roirequestxmpi();
      roirequestxmpi.mpinum = mpiID;
      roirequestxmpi.roirequestnum = requestID;
      this.NewDataOperation().Insert<roirequestxmpi>(roirequestxmpi);
    }

    /// <summary>
    /// Removes the MRN links named in mrnIDs for this request, batched like the other link deletes.
    /// </summary>
    private void deleteRequestXMrn(long requestID, IEnumerable<long> mrnIDs)
    {
      foreach (InClauseList inClauseList in mrnIDs.Slice<long>().AsInClauseList<long>())
        StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._deleteRequestXMrnForMRNs, this.NewDataOperation(), new object[2]
        {
          (object) requestID,
          (object) inClauseList
        });
    }

    /// <summary>
    /// Inserts one MRN link; SaveROIRequestXMRN calls it only for IDs not already stored.
    /// </summary>
    private void insertRequestXMrn(long requestID, long mrnID)
    {
      roirequestxmrn roirequestxmrn = new roirequestxmrn();
      roirequestxmrn.mrnum = mrnID;
      roirequestxmrn.roirequestnum = requestID;
      this.NewDataOperation().Insert<roirequestxmrn>(roirequestxmrn);
    }

    /// <summary>
    /// Removes every note row of the request. This runs before insertRequestComment in Save,
    /// ReturnToSubmitter and SaveComments, so the request ends up with only the new note.
    /// </summary>
    private void deleteRequestComment(long id)
    {
      ROIRequest.VerifyNotLocked(this._session, id);
      StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._deleteRequestComment, this.NewDataOperation(), new object[1]
      {
        (object) id
      });
    }

    /// <summary>
    /// Inserts one note row holding the text as given, so an empty comment still produces a row.
    /// Like the delete above, it runs the lock check itself in addition to its callers.
    /// </summary>
    private void insertRequestComment(long id, string comment)
    {
      ROIRequest.VerifyNotLocked(this._session, id);
      roirequestnote roirequestnote = new roirequestnote();
      roirequestnote.roirequestnum = id;
      roirequestnote.requestnotetext = comment;
      this.NewDataOperation().Insert<roirequestnote>(roirequestnote);
    }

    /// <summary>
    /// Reconciles the chart links with request.ChartIDs. It removes stored links that are no longer
    /// listed and adds listed charts that have no stored link, leaving unchanged links untouched.
    /// </summary>
    private void SaveChartXROIRequest(ROIRequest request)
    {
      // The rows read here are the state before any delete, and both comparisons below rely on
      // that snapshot.
      DataObjectList<chartxroirequest> dataObjectList = StaticQueryExt.ExecuteList<chartxroirequest>(RequestDataAccess._getRequestCharts, this.NewDataOperation(), new object[1]
      {
        (object) request.ID
      });
      // Stored chart numbers that match no Value in request.ChartIDs. With stored {1, 2, 3} and
      // ChartIDs {2, 3, 4} this gives [1].
      List<long> list = dataObjectList.Except<chartxroirequest>((Func<chartxroirequest, bool>) (item => request.ChartIDs.Any<Value>((Func<Value, bool>) (c => c.ID == item.chtnum)))).Select<chartxroirequest, long>((Func<chartxroirequest, long>) (c => c.chtnum)).ToList<long>();
      this.deleteChartXRequests(request.ID, (IEnumerable<long>) list);
      // Chart IDs with no stored row are inserted: in the example above only 4, while 2 and 3 are
      // neither deleted nor re-inserted.
      request.ChartIDs.Except<Value>((Func<Value, bool>) (f => dataObjectList.Any<chartxroirequest>((Func<chartxroirequest, bool>) (g => g.chtnum == f.ID)))).Action<Value>((Action<Value>) (v => this.insertChartXRequest(request.ID, v.ID)));
    }

    /// <summary>
    /// Reconciles the MPI links with request.MasterPatientIndexIDs, comparing on mpinum.
    /// </summary>
    private void SaveROIRequestXMPI(ROIRequest request)
    {
      DataObjectList<roirequestxmpi> dataObjectList = StaticQueryExt.ExecuteList<roirequestxmpi>(RequestDataAccess._getRequestMPIs, this.NewDataOperation(), new object[1]
      {
        (object) request.ID
      });
      // Stored MPI numbers that the request no longer lists. For example, stored {5, 6} with
      // MasterPatientIndexIDs {6} gives [5].
      List<long> list = dataObjectList.Except<roirequestxmpi>((Func<roirequestxmpi, bool>) (item => request.MasterPatientIndexIDs.Any<Value>((Func<Value, bool>) (c => c.ID == item.mpinum)))).Select<roirequestxmpi, long>((Func<roirequestxmpi, long>) (c => c.mpinum)).ToList<long>();
      this.deleteRequestXMpi(request.ID, (IEnumerable<long>) list);
      // Listed MPI numbers with no stored row are inserted one at a time.
      request.MasterPatientIndexIDs.Except<Value>((Func<Value, bool>) (f => dataObjectList.Any<roirequestxmpi>((Func<roirequestxmpi, bool>) (g => g.mpinum == f.ID)))).Action<Value>((Action<Value>) (v => this.insertRequestXMpi(request.ID, v.ID)));
    }

    /// <summary>
    /// Reconciles the MRN links with request.MedicalRecordIDs, comparing on mrnum.
    /// </summary>
    private void SaveROIRequestXMRN(ROIRequest request)
    {
      DataObjectList<roirequestxmrn> dataObjectList = StaticQueryExt.ExecuteList<roirequestxmrn>(RequestDataAccess._getRequestMRNs, this.NewDataOperation(), new object[1]
      {
        (object) request.ID
      });
      // Stored MRN numbers missing from MedicalRecordIDs; an empty MedicalRecordIDs list marks
      // every stored MRN link for deletion.
      List<long> list = dataObjectList.Except<roirequestxmrn>((Func<roirequestxmrn, bool>) (item => request.MedicalRecordIDs.Any<Value>((Func<Value, bool>) (c => c.ID == item.mrnum)))).Select<roirequestxmrn, long>((Func<roirequestxmrn, long>) (c => c.mrnum)).ToList<long>();
      this.deleteRequestXMrn(request.ID, (IEnumerable<long>) list);
      request.MedicalRecordIDs.Except<Value>((Func<Value, bool>) (f => dataObjectList.Any<roirequestxmrn>((Func<roirequestxmrn, bool>) (g => g.mrnum == f.ID)))).Action<Value>((Action<Value>) (v => this.insertRequestXMrn(request.ID, v.ID)));
    }

    /// <summary>
    /// Reconciles the item-type links with request.DocTypeIDs, comparing on itemtypenum.
    /// </summary>
    private void SaveROIRequestXItemType(ROIRequest request)
    {
      DataObjectList<roirequestxitemtype> dataObjectList = StaticQueryExt.ExecuteList<roirequestxitemtype>(RequestDataAccess._getRequestItemTypes, this.NewDataOperation(), new object[1]
      {
        (object) request.ID
      });
      // Stored item types no longer in DocTypeIDs are collected for deletion; new ones are
      // inserted on the next line.
      List<long> list = dataObjectList.Except<roirequestxitemtype>((Func<roirequestxitemtype, bool>) (item => request.DocTypeIDs.Any<Value>((Func<Value, bool>) (c => c.ID == item.itemtypenum)))).Select<roirequestxitemtype, long>((Func<roirequestxitemtype, long>) (c => c.itemtypenum)).ToList<long>();
      this.deleteSelectedDocTypes(request.ID, (IEnumerable<long>) list);
      request.DocTypeIDs.Except<Value>((Func<Value, bool>) (f => dataObjectList.Any<roirequestxitemtype>((Func<roirequestxitemtype, bool>) (g => g.itemtypenum == f.ID)))).Action<Value>((Action<Value>) (v => this.insertSelectedDocType(request.ID, v.ID)));
    }

    /// <summary>
    /// Deletes the request's item-type links for the given item-type numbers, one delete per batch.
    /// </summary>
    private void deleteSelectedDocTypes(long requestID, IEnumerable<long> docTypeIDs)
    {
      foreach (InClauseList inClauseList in docTypeIDs.Slice<long>().AsInClauseList<long>())
        StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._deleteRequestDocTypesForDocTypeIDs, this.NewDataOperation(), new object[2]
        {
          (object) requestID,
          (object) inClauseList
        });
    }

    /// <summary>
    /// Adds one item-type link; SaveROIRequestXItemType calls it only for types with no stored row.
    /// </summary>
    private void insertSelectedDocType(long requestId, long docTypeId)
    {
      roirequestxitemtype roirequestxitemtype = new roirequestxitemtype();
      roirequestxitemtype.roirequestnum = requestId;
      roirequestxitemtype.itemtypenum = docTypeId;
      this.NewDataOperation().Insert<roirequestxitemtype>(roirequestxitemtype);
    }

    /// <summary>
    /// Loads one request with its note, location flags and every link list. When no row has that
    /// ID, it returns a new, unsaved request set to Initiated, with the session user as creator and
    /// an empty document list.
    /// </summary>
    internal ROIRequest GetRequest(long id)
    {
      // The outer joins can yield several rows for one ID, for instance when several note rows
      // exist; only the first row is read below.
      IEnumerable<AggregateDataObject> aggregateDataObjects = StaticQueryExt.ExecuteList(RequestDataAccess._getRequest, this.NewDataOperation(), new object[1]
      {
        (object) id
      });
      ROIRequest request;
      if (aggregateDataObjects != null && aggregateDataObjects.Any<AggregateDataObject>())
      {
        // The constructor gets the request row and the joined location row, of which the query
        // selects only FLAGS.
        request = new ROIRequest(this._session, aggregateDataObjects.First<AggregateDataObject>().GetDataObject<roirequest>(), aggregateDataObjects.First<AggregateDataObject>().GetDataObject<roirequestloc>());
        request.Comments = aggregateDataObjects.First<AggregateDataObject>().GetDataObject<roirequestnote>().requestnotetext;
        // The lists are cleared before filling, so they hold exactly the stored links and nothing
        // the constructor may have put in them.
        request.ChartIDs.Clear();
        request.MasterPatientIndexIDs.Clear();
        request.MedicalRecordIDs.Clear();
        foreach (chartxroirequest chartxroirequest in (DataObjectListBase<chartxroirequest>) StaticQueryExt.ExecuteList<chartxroirequest>(RequestDataAccess._getRequestCharts, this.NewDataOperation(), new object[1]
        {
          (object) id
        }))
          request.ChartIDs.Add(new Value(chartxroirequest.chtnum));
        foreach (roirequestxmpi roirequestxmpi in (DataObjectListBase<roirequestxmpi>) StaticQueryExt.ExecuteList<roirequestxmpi>(RequestDataAccess._getRequestMPIs, this.NewDataOperation(), new object[1]
        {
          (object) id
        }))
          request.MasterPatientIndexIDs.Add(new Value(roirequestxmpi.mpinum));
        foreach (roirequestxmrn roirequestxmrn in (DataObjectListBase<roirequestxmrn>) StaticQueryExt.ExecuteList<roirequestxmrn>(RequestDataAccess._getRequestMRNs, this.NewDataOperation(), new object[1]
        {
          (object) id
        }))
          request.MedicalRecordIDs.Add(new Value(roirequestxmrn.mrnum));
        // Item-type links are read by request.ID, which comes from the loaded row.
        foreach (roirequestxitemtype roirequestxitemtype in (DataObjectListBase<roirequestxitemtype>) StaticQueryExt.ExecuteList<roirequestxitemtype>(RequestDataAccess._getRequestItemTypes, this.NewDataOperation(), new object[1]
        {
          (object) request.ID
        }))
        {
          long itemtypenum = roirequestxitemtype.itemtypenum;
          // Item-type numbers of 0 or less are skipped and never reach DocTypeIDs.
          if (itemtypenum > 0L)
            request.DocTypeIDs.Add(new Value(itemtypenum));
        }
      }
      else
      {
        // This constructor takes no session, so Session is assigned on the new object directly.
        request = new ROIRequest();
        request.Comments = string.Empty;
        request.Documents = new RequestItemList();
        request.CreatorUserID = this._session.User.ID;
        request.Status = ROIRequestStatus.Initiated;
        request.Session = this._session;
      }
      return request;
    }
    /// <summary>
    /// Lists requests of all authorized facilities whose status is not 80, 90 or 100, with one
    /// query per facility batch. Results are sorted by request number only within each batch, so
    /// with more than one batch the combined list has no single overall order.
    /// </summary>
    internal ROIRequestList GetRequests()
    {
      ROIRequestList requests = new ROIRequestList();
      // No 0 is added to these facility IDs, unlike AssignRequestToSelf, so requests with
      // FACILITYNUM 0 are not listed.
      foreach (InClauseList inClause in ROIFacility.GetAuthorizedFacilities(this._session).Convert<ROIFacility, long>((Func<ROIFacility, long>) (f => f.ID)).Slice<long>().AsInClauseList<long>())
      {
        // Parameters follow the placeholder order of _getRequests: the excluded statuses, then the
        // facility batch.
        foreach (AggregateDataObject aggregateDataObject in StaticQueryExt.ExecuteList(RequestDataAccess._getRequests, this.NewDataOperation(), new object[2]
        {
          (object) RequestDataAccess._EXCLUDED_STATUSES,
          (object) inClause
        }))
        {
          ROIRequest roiRequest = new ROIRequest(this._session, aggregateDataObject.GetDataObject<roirequest>());
          // Note text comes from the left-joined note row of the same result row.
          roiRequest.Comments = aggregateDataObject.GetDataObject<roirequestnote>().requestnotetext;
          // LatestInvoiceDocId is the item number of the left-joined roirequestxdcitem row with
          // TEMPLATETYPE 1.
          roiRequest.LatestInvoiceDocId = aggregateDataObject.GetDataObject<roirequestxdcitem>().itemnum;
          requests.Add(roiRequest);
        }
      }
      return requests;
    }

    /// <summary>
    /// Loads bare request rows by ID, without note, invoice or link data and with no facility or
    /// status filter.
    /// </summary>
    internal ROIRequestList GetRequests(IEnumerable<long> ids)
    {
      ROIRequestList requests = new ROIRequestList();
      // When ids has no items, no query runs and an empty list is returned.
      if (ids.HasItems<long>())
      {
        foreach (InClauseList inClause in ids.Slice<long>().AsInClauseList<long>())
        {
          // Each batch query returns rows ordered by request number; IDs with no row are skipped,
          // so the result may be shorter than ids.
          foreach (roirequest roirequest in (DataObjectListBase<roirequest>) StaticQueryExt.ExecuteList<roirequest>(RequestDataAccess._getAllRequestsByIDs, this.NewDataOperation(), new object[1]
          {
            (object) inClause
          }))
            requests.Add(new ROIRequest(this._session, roirequest));
        }
      }
      return requests;
    }

    /// <summary>
    /// Requests whose work user is the session user and whose status is not 80, 90 or 100. There is
    /// no facility filter here, so the list is not limited to authorized facilities.
    /// </summary>
    internal ROIRequestList GetAssignedRequests()
    {
      ROIRequestList assignedRequests = new ROIRequestList();
      // Parameters in placeholder order: the user ID for WORKUSERNUM, then the excluded statuses
      // for the NotIn list.
      foreach (AggregateDataObject aggregateDataObject in StaticQueryExt.ExecuteList(RequestDataAccess._getAssignedRequests, this.NewDataOperation(), new object[2]
      {
        (object) this._session.User.ID,
        (object) RequestDataAccess._EXCLUDED_STATUSES
      }))
      {
        ROIRequest roiRequest = new ROIRequest(this._session, aggregateDataObject.GetDataObject<roirequest>());
        roiRequest.Comments = aggregateDataObject.GetDataObject<roirequestnote>().requestnotetext;
        roiRequest.LatestInvoiceDocId = aggregateDataObject.GetDataObject<roirequestxdcitem>().itemnum;
        assignedRequests.Add(roiRequest);
      }
      return assignedRequests;
    }

    /// <summary>
    /// Requests nobody holds (WORKUSERNUM 0) in authorized facilities, excluding statuses 80, 90
    /// and 100, built one facility batch at a time.
    /// </summary>
    internal ROIRequestList GetUnassignedRequests()
    {
      ROIRequestList unassignedRequests = new ROIRequestList();
      foreach (InClauseList inClause in ROIFacility.GetAuthorizedFacilities(this._session).Convert<ROIFacility, long>((Func<ROIFacility, long>) (f => f.ID)).Slice<long>().AsInClauseList<long>())
      {
        foreach (AggregateDataObject aggregateDataObject in StaticQueryExt.ExecuteList(RequestDataAccess._getUnassignedRequests, this.NewDataOperation(), new object[2]
        {
          (object) RequestDataAccess._EXCLUDED_STATUSES,
          (object) inClause
        }))
        {
          ROIRequest roiRequest = new ROIRequest(this._session, aggregateDataObject.GetDataObject<roirequest>());
          roiRequest.Comments = aggregateDataObject.GetDataObject<roirequestnote>().requestnotetext;
          roiRequest.LatestInvoiceDocId = aggregateDataObject.GetDataObject<roirequestxdcitem>().itemnum;
          unassignedRequests.Add(roiRequest);
        }
      }
      return unassignedRequests;
    }

    /// <summary>
    /// Requests of authorized facilities whose status is exactly 50, the value _markBilled writes.
    /// </summary>
    internal ROIRequestList GetBillingRequests()
    {
      ROIRequestList billingRequests = new ROIRequestList();
      foreach (InClauseList inClause in ROIFacility.GetAuthorizedFacilities(this._session).Convert<ROIFacility, long>((Func<ROIFacility, long>) (f => f.ID)).Slice<long>().AsInClauseList<long>())
      {
        // Only the facility batch is passed, since status 50 is a constant inside
        // _getBillingRequests.
        foreach (AggregateDataObject aggregateDataObject in StaticQueryExt.ExecuteList(RequestDataAccess._getBillingRequests, this.NewDataOperation(), new object[1]
        {
          (object) inClause
        }))
        {
          ROIRequest roiRequest = new ROIRequest(this._session, aggregateDataObject.GetDataObject<roirequest>());
          roiRequest.Comments = aggregateDataObject.GetDataObject<roirequestnote>().requestnotetext;
          roiRequest.LatestInvoiceDocId = aggregateDataObject.GetDataObject<roirequestxdcitem>().itemnum;
          billingRequests.Add(roiRequest);
        }
      }
      return billingRequests;
    }

    /// <summary>
    /// Cancels the request if its current status is one of those listed in _cancelRequest. The
    /// update writes the reason, status 90 and the session user as approval user.
    /// </summary>
    internal bool CancelRequest(ROIRequest request, string reason)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      // Parameters follow the placeholder order of _cancelRequest: reason, approval user, then
      // request ID.
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._cancelRequest, this.NewDataOperation(), new object[3]
      {
        (object) reason,
        (object) this._session.User.ID,
        (object) request.ID
      }) <= 0L)
        return false;
      // The in-memory request takes the same values only after a matched row, so a false result
      // leaves the object unchanged.
      request.ApprovalUserID = this._session.User.ID;
      request.RejectReason = reason;
      request.Status = ROIRequestStatus.Cancelled;
      return true;
    }

    /// <summary>
    /// Writes the cost figures and moves the request to status 50, but only from status 10, 40 or
    /// 50. Billing an already billed request therefore updates its amounts again.
    /// </summary>
    internal bool MarkBilled(ROIRequest request)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      // An unset original invoice date is stamped with the current time before the update, so
      // re-billing keeps the first invoice date. This assignment stays on the object even when the
      // update then matches no row.
      if (BelviZaEmptyTime.IsBelviZaNull(request.OriginalInvoiceDate))
        request.OriginalInvoiceDate = DateTime.Now;
      // Seven parameters in the order of the Value placeholders of _markBilled: cost, adjustment,
      // tax, shipping, total, invoice date, then the ID in the WHERE clause.
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._markBilled, this.NewDataOperation(), new object[7]
      {
        (object) request.Cost,
        (object) request.CostAdjustment,
        (object) request.TaxAmount,
        (object) request.ShippingCost,
        (object) request.TotalCost,
        (object) request.OriginalInvoiceDate,
        (object) request.ID
      }) <= 0L)
        return false;
      request.Status = ROIRequestStatus.Billed;
      return true;
    }

    /// <summary>
    /// Rejects the request from any status in _rejectRequest's list. It records reason number,
    /// reason text and approver, writes status 100 and unassigns it.
    /// </summary>
    internal bool RejectRequest(ROIRequest request, long reasonID, string reason)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      // Parameters in placeholder order: reason number, reason text, approval user, request ID.
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._rejectRequest, this.NewDataOperation(), new object[4]
      {
        (object) reasonID,
        (object) reason,
        (object) this._session.User.ID,
        (object) request.ID
      }) <= 0L)
        return false;
      // After a matched row, the object mirrors the query, including WorkUserID set to 0 because
      // the query clears WORKUSERNUM.
      request.ApprovalUserID = this._session.User.ID;
      request.RejectReason = reason;
      request.RejectReasonID = reasonID;
      request.Status = ROIRequestStatus.Rejected;
      request.WorkUserID = 0L;
      return true;
    }

    /// <summary>
    /// Only a request in status 30 is approved. The query writes status 35 and the session user as
    /// approver, and the object is updated after a match.
    /// </summary>
    internal bool Approve(ROIRequest request)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._approveRequest, this.NewDataOperation(), new object[2]
      {
        (object) this._session.User.ID,
        (object) request.ID
      }) <= 0L)
        return false;
      request.ApprovalUserID = this._session.User.ID;
      request.Status = ROIRequestStatus.Approved;
      return true;
    }

    /// <summary>
    /// Picks the next status after the request has been set up: PendingApproval when approval is
    /// required, otherwise Approved. A request that skips approval must have complete packet
    /// configuration on its facility.
    /// </summary>
    internal bool Finalize(ROIRequest request)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      ROIRequestStatus roiRequestStatus = ROIRequestStatus.Approved;
      // Returns null when the request's facility is not among the authorized ones; SingleOrDefault
      // throws if that facility ID occurs more than once.
      ROIFacility facility = ROIFacility.GetAuthorizedFacilities(this._session).SingleOrDefault<ROIFacility>((Func<ROIFacility, bool>) (f => f.ID == request.FacilityID));
      bool requireApproval = false;
      // A facility with OverrideRequireApproval decides on its own; otherwise the data source's
      // ROI system setting applies. For example, a facility overriding with RequireApproval false
      // skips approval even when the system setting is true.
      if (facility != null && facility.OverrideRequireApproval)
        requireApproval = facility.RequireApproval;
      else
        requireApproval = ROISystemSettings.GetROISystemSettings(this._session.DataSourceName).RequireApproval;
      if (requireApproval)
        roiRequestStatus = ROIRequestStatus.PendingApproval;
      // The packet check applies only to the Approved path. A null facility, or one whose resolved
      // packet document type or packet template is 0, throws MedicalRecordsException before any
      // write; with approval required the check is skipped.
      if (roiRequestStatus == ROIRequestStatus.Approved && (facility == null || facility.PacketDocumentTypeIDResolved == 0L || facility.PacketTemplateID == 0L))
        throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_PACKET_CONFIGURATION_INVALID"));
      // The chosen status is cast to long for the Value placeholder, and the row must currently be
      // in status 10 or 15.
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._finalize, this.NewDataOperation(), new object[2]
      {
        (object) (long) roiRequestStatus,
        (object) request.ID
      }) <= 0L)
        return false;
      request.Status = roiRequestStatus;
      return true;
    }

    /// <summary>
    /// Moves a request from status 30 to 15, recording the session user as approval user, then
    /// replaces the note with comments. The note changes only when the status update matched, so a
    /// false result leaves the old comment in place.
    /// </summary>
    internal bool ReturnToSubmitter(long id, string comments)
    {
      ROIRequest.VerifyNotLocked(this._session, id);
      // Takes only an ID, so no in-memory request object is updated here.
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._returnToSubmitter, this.NewDataOperation(), new object[2]
      {
        (object) this._session.User.ID,
        (object) id
      }) <= 0L)
        return false;
      // Same delete-then-insert replacement as in Save, so the request ends with only the new
      // comment.
      this.deleteRequestComment(id);
      this.insertRequestComment(id, comments);
      return true;
    }

    /// <summary>
    /// Stamps the shipped date and sets REQUESTSENDSTATUS to 100. The query has no status
    /// condition, so any existing request ID matches.
    /// </summary>
    internal bool MarkReleased(ROIRequest request)
    {
      // One captured time is written to the row and to request.ShippedDate, so both hold the same
      // value.
      DateTime now = DateTime.Now;
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._markReleased, this.NewDataOperation(), new object[2]
      {
        (object) now,
        (object) request.ID
      }) <= 0L)
        return false;
      request.ShippedDate = now;
      request.SendStatus = RequestSendStatus.Released;
      return true;
    }

    /// <summary>
    /// Moves a request from status 10 to 40; any other current status makes the update match
    /// nothing and returns false.
    /// </summary>
    internal bool MarkPendingBilling(ROIRequest request)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._markPendingBilling, this.NewDataOperation(), new object[1]
      {
        (object) request.ID
      }) <= 0L)
        return false;
      request.Status = ROIRequestStatus.PendingBilling;
      return true;
    }

    /// <summary>
    /// Moves any status other than 80 to 80; a request already at 80 matches nothing and false is
    /// returned.
    /// </summary>
    internal bool MarkCompleted(ROIRequest request)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._markCompleted, this.NewDataOperation(), new object[1]
      {
        (object) request.ID
      }) <= 0L)
        return false;
      request.Status = ROIRequestStatus.Completed;
      return true;
    }

    /// <summary>
    /// Turns on the completion-action bits for the chosen actions. For example, sentToWorkflow true
    /// and sentToHL7 false sets only RequestFlags.SentToWorkflow.
    /// </summary>
    internal bool UpdateCompletionActions(ROIRequest request, bool sentToWorkflow, bool sentToHL7)
    {
      RequestFlags flags = RequestFlags.None;
      if (sentToWorkflow)
        flags |= RequestFlags.SentToWorkflow;
      if (sentToHL7)
        flags |= RequestFlags.SentToHL7;
      return this.setRequestFlags(request, flags);
    }

    /// <summary>
    /// Computes the new flags from request.Flags with FlagUtility.SetFlag and writes the whole
    /// FLAGS column with no status condition. The object's Flags changes only after a matched row.
    /// </summary>
    private bool setRequestFlags(ROIRequest request, RequestFlags flags, bool on = true)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      // on defaults to true, and UpdateCompletionActions relies on that default to set bits rather
      // than clear them.
      long on1 = FlagUtility.SetFlag<long>(request.Flags, (long) flags, on);
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._updateRequestFlags, this.NewDataOperation(), new object[2]
      {
        (object) on1,
        (object) request.ID
      }) <= 0L)
        return false;
      request.Flags = on1;
      return true;
    }

    /// <summary>
    /// Sets flag value 32 in request.Flags and writes it together with request.PacketID, but only
    /// while the status is 80 or 60.
    /// </summary>
    internal bool MarkFullPacketArchived(ROIRequest request)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      // The new value is derived from the in-memory Flags, so request.Flags must be current before
      // this call.
      long on = FlagUtility.SetFlag<long>(request.Flags, 32L, true);
      // Parameters in placeholder order: new flags, packet item number, request ID.
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._markFullPacketArchived, this.NewDataOperation(), new object[3]
      {
        (object) on,
        (object) request.PacketID,
        (object) request.ID
      }) <= 0L)
        return false;
      request.Flags = on;
      return true;
    }

    /// <summary>
    /// Records packetID on the row with no status condition, and on the object after a matched row.
    /// </summary>
    internal bool SetPacket(ROIRequest request, long packetID)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._setPacketForRequest, this.NewDataOperation(), new object[2]
      {
        (object) packetID,
        (object) request.ID
      }) <= 0L)
        return false;
      request.PacketID = packetID;
      return true;
    }

    /// <summary>
    /// Works only from status 100. It puts the row back to 10 and clears reject reason, reject
    /// reason number, approval user and work user. It takes an ID, so no object is updated, and it
    /// returns true if any row changed.
    /// </summary>
    internal bool Restore(long id)
    {
      ROIRequest.VerifyNotLocked(this._session, id);
      return StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._restore, this.NewDataOperation(), new object[1]
      {
        (object) id
      }) > 0L;
    }

    /// <summary>
    /// Puts a request in status 10 or 15 on hold by writing 20; the object's Status changes only
    /// after a match.
    /// </summary>
    internal bool PlaceHold(ROIRequest request)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._placeHold, this.NewDataOperation(), new object[1]
      {
        (object) request.ID
      }) <= 0L)
        return false;
      request.Status = ROIRequestStatus.Hold;
      return true;
    }

    /// <summary>
    /// Releases a hold, which must be at status 20, and sets a new due date. The status it returns
    /// to depends on the request's approval history as held on the object.
    /// </summary>
    internal bool RemoveHold(ROIRequest request, DateTime newDueDate)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      ROIRequestStatus roiRequestStatus = ROIRequestStatus.Initiated;
      // An approval user with no reject reason returns the request as ReturnedToSubmitter;
      // otherwise it goes back to Initiated. For example, ApprovalUserID 7 with an empty
      // RejectReason gives ReturnedToSubmitter, while ApprovalUserID 0 gives Initiated.
      if (request.ApprovalUserID > 0L && string.IsNullOrEmpty(request.RejectReason))
        roiRequestStatus = ROIRequestStatus.ReturnedToSubmitter;
      // Parameters in placeholder order: chosen status, new due date, request ID.
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._removeHold, this.NewDataOperation(), new object[3]
      {
        (object) roiRequestStatus,
        (object) newDueDate,
        (object) request.ID
      }) <= 0L)
        return false;
      request.Status = roiRequestStatus;
      request.DueDate = newDueDate;
      return true;
    }

    /// <summary>
    /// Works only from status 50. It moves the request to 60, records payment type, description and
    /// time, and adds paidAmount to the stored paid column in SQL instead of overwriting it.
    /// </summary>
    internal bool MarkFullPaymentReceived(
      ROIRequest request,
      ROIPaymentType paymentType,
      string paymentDesc,
      Decimal paidAmount)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      DateTime now = DateTime.Now;
      // The payment type is cast to long for its Value placeholder; the same timestamp goes to the
      // row and to PaidDate.
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._markFullPaymentReceived, this.NewDataOperation(), new object[5]
      {
        (object) (long) paymentType,
        (object) paymentDesc,
        (object) now,
        (object) paidAmount,
        (object) request.ID
      }) <= 0L)
        return false;
      request.PaymentDescription = paymentDesc;
      request.PaymentType = paymentType;
      request.PaidDate = now;
      // The object's total grows the same way. For example, 40.00 already paid plus 60.00 gives
      // 100.00 in both the row and the object when they matched beforehand.
      request.AmountPaid = request.AmountPaid + paidAmount;
      request.Status = ROIRequestStatus.Paid;
      return true;
    }

    /// <summary>
    /// Records a payment while the request stays in status 50, so later partial payments or a final
    /// full payment can follow. Like the full payment, it adds paidAmount to the stored total.
    /// </summary>
    internal bool MarkPartialPaymentReceived(
      ROIRequest request,
      ROIPaymentType paymentType,
      string paymentDesc,
      Decimal paidAmount)
    {
      ROIRequest.VerifyNotLocked(this._session, request.ID);
      DateTime now = DateTime.Now;
      if ((long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._markPartialPaymentReceived, this.NewDataOperation(), new object[5]
      {
        (object) (long) paymentType,
        (object) paymentDesc,
        (object) now,
        (object) paidAmount,
        (object) request.ID
      }) <= 0L)
        return false;
      request.PaymentDescription = paymentDesc;
      request.PaymentType = paymentType;
      request.PaidDate = now;
      // The object's paid total grows by paidAmount, mirroring the column addition; Status is left
      // as it was.
      request.AmountPaid = request.AmountPaid + paidAmount;
      return true;
    }

    /// <summary>
    /// Resets a request in status 30, 35, 40, 50 or 60 back to 10. It zeroes approval user, payment
    /// type and description, send status, tax, shipping, adjustment and packet, and sets the three
    /// dates to BelviZaEmptyTime.Value. ROICOST, ROITOTALAMOUNT and ROIPAIDAMOUNT are not in the
    /// SET list and keep their values; the passed object is not modified.
    /// </summary>
    internal bool RevertToInitiated(ROIRequest request)
    {
      return (long) StaticQueryExt.Execute((IModifierQuery) RequestDataAccess._revertToInitiated, this.NewDataOperation(), new object[1]
      {
        (object) request.ID
      }) > 0L;
    }

    /// <summary>
    /// Replaces the note as Save does and returns true whenever no exception is raised.
    /// </summary>
    internal bool SaveComments(long id, string comments)
    {
      ROIRequest.VerifyNotLocked(this._session, id);
      this.deleteRequestComment(id);
      this.insertRequestComment(id, comments);
      return true;
    }

    /// <summary>
    /// Statuses 90, 80 and 100, the values written by _cancelRequest, _markCompleted and
    /// _rejectRequest. They are passed as the NotIn list of the open-request list queries; being
    /// static, one instance serves every call.
    /// </summary>
    private static InClauseList _EXCLUDED_STATUSES = new InClauseList((ICollection) new List<long>()
    {
      90L,
      80L,
      100L
    });
    /// <summary>
    /// Outer-joins the note and the location row onto the request, reading only FLAGS from
    /// roirequestloc. A request without a note or location still returns a row; its one parameter
    /// is the request ID.
    /// </summary>
    private static IQuery _getRequest = Select.Columns(new DatabaseColumn[3]
    {
      (DatabaseColumn) roirequestnote.Columns.All,
      (DatabaseColumn) roirequest.Columns.All,
      (DatabaseColumn) roirequestloc.Columns.FLAGS
    }).From<roirequest>().LeftOuterJoin<roirequestnote>().On.Column((DatabaseColumn) roirequestnote.Columns.ROIREQUESTNUM).Equals.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).LeftOuterJoin<roirequestloc>().On.Column((DatabaseColumn) roirequestloc.Columns.ROILOCATIONNUM).Equals.Column((DatabaseColumn) roirequest.Columns.ROILOCATIONNUM).Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;
    /// <summary>
    /// Returns all chart link rows of one request ID; GetRequest and SaveChartXROIRequest use it.
    /// The three queries below do the same for MPI, MRN and item-type links.
    /// </summary>
    private static IQuery _getRequestCharts = Select.From<chartxroirequest>().Where.Column((DatabaseColumn) chartxroirequest.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;
    private static IQuery _getRequestMPIs = Select.From<roirequestxmpi>().Where.Column((DatabaseColumn) roirequestxmpi.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;
    private static IQuery _getRequestMRNs = Select.From<roirequestxmrn>().Where.Column((DatabaseColumn) roirequestxmrn.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;
    private static IQuery _getRequestItemTypes = Select.From<roirequestxitemtype>().Where.Column((DatabaseColumn) roirequestxitemtype.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;
    /// <summary>
    /// Open requests of a facility batch. The invoice join is limited to TEMPLATETYPE 1 in its ON
    /// clause, so requests without such a row still appear, and a request with several such rows
    /// appears once per row. Parameters: excluded statuses, then facility IDs.
    /// </summary>
    private static IQuery _getRequests = Select.Columns(new DatabaseColumn[3]
    {
      (DatabaseColumn) roirequest.Columns.All,
      (DatabaseColumn) roirequestxdcitem.Columns.All,
      (DatabaseColumn) roirequestnote.Columns.All
    }).From<roirequest>().LeftOuterJoin<roirequestxdcitem>().On.Column((DatabaseColumn) roirequestxdcitem.Columns.ROIREQUESTNUM).Equals.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).And.Column((DatabaseColumn) roirequestxdcitem.Columns.TEMPLATETYPE).Equals.ConstantValue((object) 1L).LeftOuterJoin<roirequestnote>().On.Column((DatabaseColumn) roirequestnote.Columns.ROIREQUESTNUM).Equals.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Where.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotIn.Values.And.Column((DatabaseColumn) roirequest.Columns.FACILITYNUM).In.Values.OrderAscendingBy.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).EndQuery;
    /// <summary>
    /// Bare request rows for one batch of IDs, ordered by request number.
    /// </summary>
    private static IQuery _getAllRequestsByIDs = Select.From<roirequest>().Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).In.Values.OrderAscendingBy.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).EndQuery;
    /// <summary>
    /// Claims the request for a user only if it is unassigned, in a listed facility and not in
    /// status 80, 90 or 100. Parameters: user ID, request ID, facility batch.
    /// </summary>
    private static IModifierQuery<roirequest> _assignRequestToSelf = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).Equals.ConstantValue((object) 0).And.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.FACILITYNUM).In.Values.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 80L).And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 90L).And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 100L).EndQuery;
    /// <summary>
    /// Sets any work user on a request not in status 80, 90 or 100. Parameters: new user ID,
    /// request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _assignRequest = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 80L).And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 90L).And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 100L).EndQuery;
    /// <summary>
    /// Clears the work user only where it equals the given user. Parameters: user ID, request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _unassignRequestFromSelf = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).Equals.ConstantValue((object) 0).Where.Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 80L).And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 90L).And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 100L).EndQuery;
    /// <summary>
    /// Clears the work user of any assigned request not in status 80, 90 or 100; its one parameter
    /// is the request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _unassignRequest = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).Equals.ConstantValue((object) 0).Where.Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).NotEquals.ConstantValue((object) 0).And.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 80L).And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 90L).And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 100L).EndQuery;
    /// <summary>
    /// Same columns and joins as _getRequests, but filtered by work user instead of facility.
    /// Parameters: user ID, excluded statuses.
    /// </summary>
    private static IQuery _getAssignedRequests = Select.Columns(new DatabaseColumn[3]
    {
      (DatabaseColumn) roirequest.Columns.All,
      (DatabaseColumn) roirequestxdcitem.Columns.All,
      (DatabaseColumn) roirequestnote.Columns.All
    }).From<roirequest>().LeftOuterJoin<roirequestxdcitem>().On.Column((DatabaseColumn) roirequestxdcitem.Columns.ROIREQUESTNUM).Equals.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).And.Column((DatabaseColumn) roirequestxdcitem.Columns.TEMPLATETYPE).Equals.ConstantValue((object) 1L).LeftOuterJoin<roirequestnote>().On.Column((DatabaseColumn) roirequestnote.Columns.ROIREQUESTNUM).Equals.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Where.Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotIn.Values.OrderAscendingBy.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).EndQuery;
    /// <summary>
    /// Unassigned open requests of a facility batch. Parameters: excluded statuses, facility batch.
    /// </summary>
    private static IQuery _getUnassignedRequests = Select.Columns(new DatabaseColumn[3]
    {
      (DatabaseColumn) roirequest.Columns.All,
      (DatabaseColumn) roirequestxdcitem.Columns.All,
      (DatabaseColumn) roirequestnote.Columns.All
    }).From<roirequest>().LeftOuterJoin<roirequestxdcitem>().On.Column((DatabaseColumn) roirequestxdcitem.Columns.ROIREQUESTNUM).Equals.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).And.Column((DatabaseColumn) roirequestxdcitem.Columns.TEMPLATETYPE).Equals.ConstantValue((object) 1L).LeftOuterJoin<roirequestnote>().On.Column((DatabaseColumn) roirequestnote.Columns.ROIREQUESTNUM).Equals.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Where.Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).Equals.ConstantValue((object) 0).And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotIn.Values.And.Column((DatabaseColumn) roirequest.Columns.FACILITYNUM).In.Values.OrderAscendingBy.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).EndQuery;
    /// <summary>
    /// Requests in status 50 for a facility batch, with the same invoice and note joins as the
    /// other list queries.
    /// </summary>
    private static IQuery _getBillingRequests = Select.Columns(new DatabaseColumn[3]
    {
      (DatabaseColumn) roirequest.Columns.All,
      (DatabaseColumn) roirequestxdcitem.Columns.All,
      (DatabaseColumn) roirequestnote.Columns.All
    }).From<roirequest>().LeftOuterJoin<roirequestxdcitem>().On.Column((DatabaseColumn) roirequestxdcitem.Columns.ROIREQUESTNUM).Equals.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).And.Column((DatabaseColumn) roirequestxdcitem.Columns.TEMPLATETYPE).Equals.ConstantValue((object) 1L).LeftOuterJoin<roirequestnote>().On.Column((DatabaseColumn) roirequestnote.Columns.ROIREQUESTNUM).Equals.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Where.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 50L).And.Column((DatabaseColumn) roirequest.Columns.FACILITYNUM).In.Values.OrderAscendingBy.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).EndQuery;
    /// <summary>
    /// Writes reason, status 90 and approver when the current status is 10, 15, 20, 30, 35, 40, 60
    /// or 50. Parameters: reason, approver, request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _cancelRequest = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REJECTREASON).Equals.Value.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 90L).Column((DatabaseColumn) roirequest.Columns.APPROVALUSERNUM).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.BeginScope.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 10L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 15L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 20L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 30L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 35L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 40L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 60L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 50L).EndScope.EndQuery;
    /// <summary>
    /// Writes reason number, reason, status 100 and approver, and clears the work user, from the
    /// same status set as cancel. Parameters: reason number, reason, approver, request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _rejectRequest = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REJECTREASONNUM).Equals.Value.Column((DatabaseColumn) roirequest.Columns.REJECTREASON).Equals.Value.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 100L).Column((DatabaseColumn) roirequest.Columns.APPROVALUSERNUM).Equals.Value.Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).Equals.ConstantValue((object) 0).Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.BeginScope.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 10L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 15L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 20L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 30L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 35L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 40L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 60L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 50L).EndScope.EndQuery;
    /// <summary>
    /// Moves status 10 to 40; its one parameter is the request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _markPendingBilling = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 40L).Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 10L).EndQuery;
    /// <summary>
    /// Writes status 50 and six billing columns when the current status is 10, 40 or 50; the ID is
    /// the seventh parameter.
    /// </summary>
    private static IModifierQuery<roirequest> _markBilled = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 50L).Column((DatabaseColumn) roirequest.Columns.ROICOST).Equals.Value.Column((DatabaseColumn) roirequest.Columns.COSTADJUSTMENT).Equals.Value.Column((DatabaseColumn) roirequest.Columns.ROITAX).Equals.Value.Column((DatabaseColumn) roirequest.Columns.ROISHIPPINGCOST).Equals.Value.Column((DatabaseColumn) roirequest.Columns.ROITOTALAMOUNT).Equals.Value.Column((DatabaseColumn) roirequest.Columns.ORIGBILLDATE).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.BeginScope.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 10L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 40L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 50L).EndScope.EndQuery;
    /// <summary>
    /// Moves status 30 to 35 and records the approver. Parameters: approver, request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _approveRequest = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 35L).Column((DatabaseColumn) roirequest.Columns.APPROVALUSERNUM).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 30L).EndQuery;
    /// <summary>
    /// Writes a caller-chosen status when the current status is 10 or 15. Parameters: status,
    /// request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _finalize = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.BeginScope.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 10L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 15L).EndScope.EndQuery;
    /// <summary>
    /// Moves status 30 to 15 and records the approving user. Parameters: user ID, request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _returnToSubmitter = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 15L).Column((DatabaseColumn) roirequest.Columns.APPROVALUSERNUM).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 30L).EndQuery;
    /// <summary>
    /// Writes 80 unless the status is already 80, so a repeat call affects no row.
    /// </summary>
    private static IModifierQuery<roirequest> _markCompleted = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 80L).Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).NotEquals.ConstantValue((object) 80L).EndQuery;
    private static IModifierQuery<roirequest> _markCompleteWithActions = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 80L).Column((DatabaseColumn) roirequest.Columns.FLAGS).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.BeginScope.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 60L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 80L).EndScope.EndQuery;
    /// <summary>
    /// Writes FLAGS with no status condition. Parameters: flags value, request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _updateRequestFlags = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.FLAGS).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;
    /// <summary>
    /// Writes FLAGS and PACKETITEMNUM only while the status is 80 or 60. Parameters: flags, packet
    /// item number, request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _markFullPacketArchived = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.FLAGS).Equals.Value.Column((DatabaseColumn) roirequest.Columns.PACKETITEMNUM).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.BeginScope.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 80L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 60L).EndScope.EndQuery;
    /// <summary>
    /// Writes PACKETITEMNUM with no status condition. Parameters: packet ID, request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _setPacketForRequest = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.PACKETITEMNUM).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;
    /// <summary>
    /// Writes the shipped date and send status 100 for any request ID. Parameters: date, request
    /// ID.
    /// </summary>
    private static IModifierQuery<roirequest> _markReleased = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.SHIPPEDDATE).Equals.Value.Column((DatabaseColumn) roirequest.Columns.REQUESTSENDSTATUS).Equals.ConstantValue((object) 100L).Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;
    /// <summary>
    /// Moves status 100 back to 10 and clears reject and assignment columns; its one parameter is
    /// the request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _restore = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 10L).Column((DatabaseColumn) roirequest.Columns.REJECTREASON).Equals.ConstantValue((object) string.Empty).Column((DatabaseColumn) roirequest.Columns.REJECTREASONNUM).Equals.ConstantValue((object) 0).Column((DatabaseColumn) roirequest.Columns.APPROVALUSERNUM).Equals.ConstantValue((object) 0).Column((DatabaseColumn) roirequest.Columns.WORKUSERNUM).Equals.ConstantValue((object) 0).Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 100L).EndQuery;
    /// <summary>
    /// Moves status 10 or 15 to 20; its one parameter is the request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _placeHold = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 20L).Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.BeginScope.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 10L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 15L).EndScope.EndQuery;
    /// <summary>
    /// Leaves status 20 for a caller-chosen status and due date. Parameters: status, due date,
    /// request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _removeHold = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.Value.Column((DatabaseColumn) roirequest.Columns.ROIDUEDATE).Equals.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 20L).EndQuery;
    /// <summary>
    /// Moves 50 to 60 and adds the paid amount to ROIPAIDAMOUNT through ThisColumn.Plus.
    /// Parameters: type, description, date, amount, request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _markFullPaymentReceived = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 60L).Column((DatabaseColumn) roirequest.Columns.PAYMENTTYPE).Equals.Value.Column((DatabaseColumn) roirequest.Columns.PAYMENTDESC).Equals.Value.Column((DatabaseColumn) roirequest.Columns.PAIDDATE).Equals.Value.Column((DatabaseColumn) roirequest.Columns.ROIPAIDAMOUNT).Equals.ThisColumn.Plus.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 50L).EndQuery;
    /// <summary>
    /// Same as the full-payment query but without the status change, so it can run repeatedly while
    /// the status is 50.
    /// </summary>
    private static IModifierQuery<roirequest> _markPartialPaymentReceived = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.PAYMENTTYPE).Equals.Value.Column((DatabaseColumn) roirequest.Columns.PAYMENTDESC).Equals.Value.Column((DatabaseColumn) roirequest.Columns.PAIDDATE).Equals.Value.Column((DatabaseColumn) roirequest.Columns.ROIPAIDAMOUNT).Equals.ThisColumn.Plus.Value.Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 50L).EndQuery;
    /// <summary>
    /// Deletes the request's chart links whose chart number is in the batch. Parameters: request
    /// ID, chart ID batch.
    /// </summary>
    private static IModifierQuery<chartxroirequest> _deleteChartXRequestsForChartIDs = Meldanix.Data.Delete<chartxroirequest>.Where.Column((DatabaseColumn) chartxroirequest.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) chartxroirequest.Columns.CHTNUM).In.Values.EndQuery;
    /// <summary>
    /// Deletes the request's MPI links whose MPI number is in the batch. Parameters: request ID,
    /// MPI batch.
    /// </summary>
    private static IModifierQuery<roirequestxmpi> _deleteRequestXMpiForMPIIDs = Meldanix.Data.Delete<roirequestxmpi>.Where.Column((DatabaseColumn) roirequestxmpi.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequestxmpi.Columns.MPINUM).In.Values.EndQuery;
    /// <summary>
    /// Deletes the request's MRN links whose MRN is in the batch. Parameters: request ID, MRN
    /// batch.
    /// </summary>
    private static IModifierQuery<roirequestxmrn> _deleteRequestXMrnForMRNs = Meldanix.Data.Delete<roirequestxmrn>.Where.Column((DatabaseColumn) roirequestxmrn.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequestxmrn.Columns.MRNUM).In.Values.EndQuery;
    /// <summary>
    /// Deletes every note row of one request; its one parameter is the request ID.
    /// </summary>
    private static IModifierQuery<roirequestnote> _deleteRequestComment = Meldanix.Data.Delete<roirequestnote>.Where.Column((DatabaseColumn) roirequestnote.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;
    /// <summary>
    /// Deletes the request's item-type links for a batch of item-type numbers. Parameters: request
    /// ID, item-type batch.
    /// </summary>
    private static IModifierQuery<roirequestxitemtype> _deleteRequestDocTypesForDocTypeIDs = Meldanix.Data.Delete<roirequestxitemtype>.Where.Column((DatabaseColumn) roirequestxitemtype.Columns.ROIREQUESTNUM).Equals.Value.And.Column((DatabaseColumn) roirequestxitemtype.Columns.ITEMTYPENUM).In.Values.EndQuery;
    /// <summary>
    /// Resets a request in status 30, 35, 40, 50 or 60 to 10 and blanks payment, shipping, packet
    /// and billing-date columns; its one parameter is the request ID.
    /// </summary>
    private static IModifierQuery<roirequest> _revertToInitiated = Meldanix.Data.Update<roirequest>.Set.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 10L).Column((DatabaseColumn) roirequest.Columns.APPROVALUSERNUM).Equals.ConstantValue((object) 0).Column((DatabaseColumn) roirequest.Columns.PAYMENTTYPE).Equals.ConstantValue((object) 0).Column((DatabaseColumn) roirequest.Columns.PAYMENTDESC).Equals.ConstantValue((object) string.Empty).Column((DatabaseColumn) roirequest.Columns.PAIDDATE).Equals.ConstantValue((object) BelviZaEmptyTime.Value).Column((DatabaseColumn) roirequest.Columns.REQUESTSENDSTATUS).Equals.ConstantValue((object) 0).Column((DatabaseColumn) roirequest.Columns.SHIPPEDDATE).Equals.ConstantValue((object) BelviZaEmptyTime.Value).Column((DatabaseColumn) roirequest.Columns.ROITAX).Equals.ConstantValue((object) 0).Column((DatabaseColumn) roirequest.Columns.ROISHIPPINGCOST).Equals.ConstantValue((object) 0).Column((DatabaseColumn) roirequest.Columns.COSTADJUSTMENT).Equals.ConstantValue((object) 0).Column((DatabaseColumn) roirequest.Columns.PACKETITEMNUM).Equals.ConstantValue((object) 0).Column((DatabaseColumn) roirequest.Columns.ORIGBILLDATE).Equals.ConstantValue((object) BelviZaEmptyTime.Value).Where.Column((DatabaseColumn) roirequest.Columns.ROIREQUESTNUM).Equals.Value.And.BeginScope.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 30L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 35L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 40L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 50L).Or.Column((DatabaseColumn) roirequest.Columns.REQUESTBILLSTATUS).Equals.ConstantValue((object) 60L).EndScope.EndQuery;
  }
}
