/*
 * Reads and writes release-of-information request items, each identified by a request number plus
 * an item number, through static prebuilt queries that each run on a fresh data operation from the
 * session. GetRequestItemsForRequest does the main work. It loads a request's items joined to
 * chart, master patient index and medical record rows, and fills in patient data from the chart
 * where a join came back empty. It then looks up each item's document in bulk to copy document
 * details, flag deleted or purged items, and compute missing page counts. The GetRelated methods
 * and GetItemDatapagesForDocs batch their ids into IN-clause slices.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
  /// <summary>
  /// Data access for request items that is bound to a session, with every query run against a new
  /// data operation obtained from the base class.
  /// </summary>
  internal class RequestItemDataAccess : DataAccessBaseSessionAware
  {
    internal RequestItemDataAccess(Session session)
      : base(session)
    {
    }

    /// <summary>
    /// Selects only the item number and page count for every item of one request, so items built
    /// from it have no other columns filled.
    /// </summary>
    static IQuery _getRequestItemsPageCount = Select
        .Columns (roirequestitems.Columns.ITEMNUM, roirequestitems.Columns.PAGECOUNT)
        .From<roirequestitems>()
        .Where
        .Column(roirequestitems.Columns.ROIREQUESTNUM)
        .Equals
        .Value
        .EndQuery;

    /// <summary>
    /// Counts the items of one request; the single value parameter is the request number.
    /// </summary>
    static IQuery _getRequestItemCountForRequest = Select
        .Columns (roirequestitems.Columns.ITEMNUM.SQLCountOf())
        .From<roirequestitems>()
        .Where
        .Column(roirequestitems.Columns.ROIREQUESTNUM)
        .Equals
        .Value
        .EndQuery;

    /// <summary>
    /// Removes exactly one row, matched on both the request number and the item number.
    /// </summary>
    public void Delete(RequestItem requestItem)
    {
      _deleteRequestItem.Execute(NewDataOperation(), requestItem.RequestID, requestItem.ItemID);
    }

    public void Insert(RequestItem requestItem)
    {
      NewDataOperation().Insert(requestItem);
    }

    /// <summary>
    /// Matches the row on request number and item number and writes only the listed columns, so any
    /// other changed property on the item is not saved here.
    /// </summary>
    public void Update(RequestItem requestItem)
    {
      WhereClause keys = new WhereClause();
      keys.Add(roirequestitems.Columns.ROIREQUESTNUM, requestItem.RequestID);
      keys.Add(roirequestitems.Columns.ITEMNUM, requestItem.ItemID, Connector.And);
      NewDataOperation().Update(requestItem, keys,
        roirequestitems.Columns.SEQNUM,
        roirequestitems.Columns.CLERKUSERNUM,
        roirequestitems.Columns.DOCREVNUM,
        roirequestitems.Columns.DATEADDED,
        roirequestitems.Columns.PAGECOUNT,
        roirequestitems.Columns.EXCLUDEDPAGES,
        roirequestitems.Columns.MANUALLYENTERED);
    }

    internal long GetRequestItemCount(long requestID)
    {
      // Reads the SQL count result, which is keyed by the counted item-number column.
      return _getRequestItemCountForRequest.Execute(NewDataOperation(), requestID).GetSqlCount(roirequestitems.Columns.ITEMNUM).Value;
    }

    /// <summary>
    /// Left outer joins keep every request item even when it has no chart, patient index or medical
    /// record row, and rows come back in sequence order.
    /// </summary>
    static IQuery _getRequestItemsWithChart = Select
        .Columns (roirequestitems.Columns.All,
                      chart.Columns.CHTTITLE,
                      chart.Columns.CHTNUM,
                      chart.Columns.CHTIDNUMBER,
                      chart.Columns.FACILITYNUM,
                      chart.Columns.MRNUM,
                      chart.Columns.MPINUM,
                      mstrptindex.Columns.MPINUM,
                      mstrptindex.Columns.MPINUMBER,
                      mstrptindex.Columns.PTFIRSTNAME,
                      mstrptindex.Columns.PTLASTNAME,
                      medrec.Columns.MRNUM,
                      medrec.Columns.MEDRECNUMBER,
                      medrec.Columns.PTFIRSTNAME,
                      medrec.Columns.PTLASTNAME,
                      medrec.Columns.HL7ROOT)
        .From<roirequestitems>()
        .LeftOuterJoin<chart>()
        .On
        .Column(chart.Columns.CHTNUM)
        .Equals
        .Column(roirequestitems.Columns.CHTNUM)
        .LeftOuterJoin<mstrptindex>()
        .On
        .Column(mstrptindex.Columns.MPINUM)
        .Equals
        .Column(roirequestitems.Columns.MPINUM)
        .LeftOuterJoin<medrec>()
        .On
        .Column(medrec.Columns.MRNUM)
        .Equals
        .Column(roirequestitems.Columns.MRNUM)
        .Where
        .Column(roirequestitems.Columns.ROIREQUESTNUM)
        .Equals
        .Value
        .OrderAscendingBy
        .Column(roirequestitems.Columns.SEQNUM)
        .EndQuery;

    /// <summary>
    /// Looks up patient data by medical record number, returning all patient index columns together
    /// with the joined medical record columns.
    /// </summary>
    private static IQuery _getPatientDataForChart = Select
        .Columns(mstrptindex.Columns.All,
                 medrec.Columns.MRNUM,
                 medrec.Columns.MEDRECNUMBER,
                 medrec.Columns.PTFIRSTNAME,
                 medrec.Columns.PTLASTNAME,
                 medrec.Columns.HL7ROOT)
                 .From<mstrptindex>()
                 .LeftOuterJoin<medrec>()
                 .On
                 .Column(medrec.Columns.MPINUM)
                 .Equals
                 .Column(mstrptindex.Columns.MPINUM)
                 .Where
                 .Column(medrec.Columns.MRNUM)
                 .Equals
                 .Value
                 .EndQuery;

    internal RequestItemList GetRequestItemPageCounts(long requestID)
    {
      var result = new RequestItemList();

      result.AddRange(_getRequestItemsPageCount.ExecuteList(NewDataOperation(), requestID).As<roirequestitems, RequestItem>());
      return result;
    }

    internal RequestItemList GetRequestItemsForRequest(long requestID)
    {
      var result = new RequestItemList();

      // Each row is turned into a RequestItem in query order, that is, sorted by sequence.
      _getRequestItemsWithChart
        .ExecuteList(NewDataOperation(), requestID)
        .Action(ado =>
        {
          chart chart = ado.GetDataObject<chart>();
          mstrptindex mpi = ado.GetDataObject<mstrptindex>();
          medrec mrn = ado.GetDataObject<medrec>();

          // The fallback applies only when the item's chart joined with a positive chart number.
          if (chart.chtnum > 0)
          {
            // If either the patient index or the medical record join is empty, both objects are
            // replaced from a separate query keyed by the chart's medical record number. This runs
            // one extra query per such row.
            if (mpi.mpinum == 0 || mrn.mrnum == 0)
            {
              var patientData = _getPatientDataForChart.Execute(NewDataOperation(), chart.mrnum);
              mpi = patientData.GetDataObject<mstrptindex>();
              mrn = patientData.GetDataObject<medrec>();
            }
          }
          result.Add(new RequestItem(Session, ado.GetDataObject<roirequestitems>(), chart, mpi, mrn));
        });

      // Both overrides stay active for the whole document lookup and page-count pass, then are
      // released when the using blocks end.
      using (Session.Security.OverrideKeywordSecurityChecks())
      using (Session.Security.OverrideDocumentQuerySecurityChecks())
      {
        if (result.HasItems())
        {
          List<long> ids = result.Select(a => a.ItemID).ToList();
          var updateRecords = false;
          // The lookup holds open document results for every id and releases them when this using
          // block ends, so all access to doc must stay inside it.
          using (var dataLookup = new SlicedDocumentQuery(Session, ids))
            foreach (var requestItem in result)
            {
              var doc = dataLookup[requestItem.ItemID];
              if (doc != null)
              {
                requestItem.DocumentTypeID = doc.DocumentTypeID;
                requestItem.DocumentTypeName = doc.DocumentType.NameLocalized;
                requestItem.Name = doc.Name;
                requestItem.DocumentDate = doc.DocumentDate;
                // A deleted document gets no page count, because the else-if is skipped.
                if (doc.Status == DocumentStatus.Deleted)
                {
                  requestItem.IsDeleted = true;
                  updateRecords = true;
                }
                else if (requestItem.PageCount == 0)
                {
                  Revision rev;
                  using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewFiles))
                  {
                    rev = doc.Revisions[requestItem.RevisionID];
                    var args = new DocumentProperties.QueryParameters
                    {
                      GetPageCountForOLE = true,
                      GetPageCountForText = true
                    };
                    var docProps = DocumentProperties.GetDocumentProperties(Session, rev.DefaultRendition, DocumentProperties.QueryFlags.All, args);
                    requestItem.PageCount = docProps.RenderingInfo.PageCount;
                    if (requestItem.PageCount == 0)
                      requestItem.PageCount = rev.DefaultRendition.Pages.Count;
                  }
                  requestItem.Update();
                }
              }
              else
              {
                // Found neither as active nor as deleted, so the document is treated as purged.
                requestItem.IsPurged = true;
                updateRecords = true;
              }
            }

          // Deleted and purged items are moved to the end, keeping their relative order, and then
          // every item is renumbered from zero. For example, A (0), B deleted (1), C (2) becomes
          // A, C, B with sequences 0, 1, 2.
          if (updateRecords)
          {
            (from d in result where d.IsDeleted || d.IsPurged select d)
              .ToList()
              .Action(d =>
               {
                 result.Remove(d);
                 result.Add(d);
               });
            for (int i = 0; i < result.Count; i++)
              result[i].Sequence = i;
          }
        }
      }

      return result;
    }

    internal IEnumerable<chart> GetRelatedCharts(RequestItemList list)
    {
      // Only positive, distinct chart ids are queried. The method is an iterator, so no query runs
      // until the result is enumerated, and each IN-clause slice runs as its own query.
      IEnumerable<long> ids = (from i in list where i.ChartID > 0 select i.ChartID).Distinct();
      foreach (var inClause in ids.Slice().AsInClauseList())
        foreach (var chart in _getCharts.ExecuteList<chart>(NewDataOperation(), inClause))
        {
          yield return chart;
        }
    }

    internal IEnumerable<mstrptindex> GetRelatedMasterPatientIndexes(RequestItemList list)
    {
      // Same batching as GetRelatedCharts, keyed on positive, distinct master patient index ids.
      IEnumerable<long> ids = (from i in list where i.MasterPatientIndexID > 0 select i.MasterPatientIndexID).Distinct();
      foreach (var inClause in ids.Slice().AsInClauseList())
        foreach (var mpi in _getMstrptindexes.ExecuteList<mstrptindex>(NewDataOperation(), inClause))
        {
          yield return mpi;
        }
    }

    internal IEnumerable<medrec> GetRelatedMedicalRecords(RequestItemList list)
    {
      // Same batching as GetRelatedCharts, keyed on positive, distinct medical record ids.
      IEnumerable<long> ids = (from i in list where i.MedicalRecordNumberID > 0 select i.MedicalRecordNumberID).Distinct();
      foreach (var inClause in ids.Slice().AsInClauseList())
        foreach (var mpi in _getMedrecs.ExecuteList<medrec>(NewDataOperation(), inClause))
        {
          yield return mpi;
        }
    }

    /// <summary>
    /// Unlike the GetRelated methods, this runs all slices at once and returns a filled list. Ids
    /// are not de-duplicated, so repeated item numbers are sent to the query as given.
    /// </summary>
    internal IEnumerable<itemdatapage> GetItemDatapagesForDocs(IEnumerable<long> itemNums)
    {
      var page = new List<itemdatapage>();
      foreach (var inClause in itemNums.Slice().AsInClauseList())
        foreach (var p in _getDocDataPages.ExecuteList<itemdatapage>(NewDataOperation(), inClause))
        {
          page.Add(p);
        }
      return page;
    }

    static IModifierQuery<roirequestitems> _deleteRequestItem = Meldanix.Data.Delete<roirequestitems>
        .Where
        .Column(roirequestitems.Columns.ROIREQUESTNUM)
        .Equals
        .Value
        .And
        .Column(roirequestitems.Columns.ITEMNUM)
        .Equals
        .Value
        .EndQuery;

    private static IQuery _getCharts = Select
        .Columns(chart.Columns.CHTTITLE,
                 chart.Columns.CHTNUM,
                 chart.Columns.CHTIDNUMBER,
                 chart.Columns.FACILITYNUM,
                 chart.Columns.MRNUM,
                 chart.Columns.MPINUM)
        .From<chart>()
        .Where
        .Column(chart.Columns.CHTNUM)
        .In
        .Values
        .EndQuery;

    private static IQuery _getMstrptindexes = Select
      .From<mstrptindex>()
      .Where
      .Column(mstrptindex.Columns.MPINUM)
      .In
      .Values
      .EndQuery;

    private static IQuery _getMedrecs = Select
      .From<medrec>()
      .Where
      .Column(medrec.Columns.MRNUM)
      .In
      .Values
      .EndQuery;

    /// <summary>
    /// Returns the file type, revision and page count of each data page, for items whose number is
    /// in the IN list.
    /// </summary>
    private static IQuery _getDocDataPages = Select
      .Columns(itemdatapage.Columns.ITEMNUM,
               itemdatapage.Columns.FILETYPENUM,
               itemdatapage.Columns.DOCREVNUM,
               itemdatapage.Columns.NUMBERPAGES)
      .From<itemdatapage>()
      .Where
      .Column(itemdatapage.Columns.ITEMNUM)
      .In
      .Values
      .EndQuery;
  }
}
