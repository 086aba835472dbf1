/*
 * Stores, deletes and looks up chart access requests, and lists or counts pending ones across the
 * facilities the session is authorized for. The listing and the count both fetch those facilities,
 * cut their IDs into slices for IN clauses, run one query per slice and merge the results.
 * Single-request lookups use where clauses built at call time.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal class ChartAccessRequestDataAccess : DataAccessBase
  {
    private Session _session;

    public ChartAccessRequestDataAccess(string datasourceName) : base(datasourceName)
    {
    }

    public ChartAccessRequestDataAccess(Session session) : base(session.DataSourceName)
    {
      _session = session;
    }

    protected Session Session
    {
      get { return _session; }
    }

    /// <summary>
    /// Passes the constructor's session to the data layer; nothing is set when the object was built
    /// from a datasource name.
    /// </summary>
    protected internal override void OnSessionAttach(ISessionState obj)
    {
      if (_session != null)
      {
        obj.SessionObject = _session;
      }
    }

    internal void Delete(ChartAccessRequest request)
    {
      NewDataOperation().Delete(request);
    }

    internal void Insert(ChartAccessRequest request)
    {
      NewDataOperation().Insert(request);
    }

    /// <summary>
    /// Joins each request to its chart so the filter can use the chart's facility; the four
    /// placeholders take, in order, the emergency flag, delete status, control system value and
    /// facility ID list.
    /// </summary>
    private static IQuery chartAccessRequestWithFacilityRestrictionsQuery =
      Meldanix.Data.StaticQuery.Select.Columns(chart.Columns.FACILITYNUM, chart.Columns.CHTIDNUMBER, chartaccessreq.Columns.All)
      .From<chartaccessreq>().InnerJoin<chart>().On<chartaccessreq>(chartaccessreq.Columns.CHTNUM).Equals<chart>(chart.Columns.CHTNUM)
      .Where.Column(chartaccessreq.Columns.EMERGENCYACCESS).Equals.Value
            .And.Column(chartaccessreq.Columns.DELETESTATUS).Equals.Value
            .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
            .And.Column(chart.Columns.FACILITYNUM).In.Values
      .OrderAscendingBy.Column(chartaccessreq.Columns.CHTREQUESTNUM).EndQuery;

    internal IEnumerable<AggregateDataObject> GetChartAccessRequests()
    {
      // The facility lookup uses the constructor's session, which is null when the object was
      // built from a datasource name.
      MedicalFacilityList facilities = MedicalFacility.GetAuthorizedFacilities(_session);
      List<AggregateDataObject> accessRequests = null;

      // Each slice runs as its own query, so the ascending request-number order holds within a
      // slice but not across the merged list; if slicing yields no sublists, null is returned
      // rather than an empty list.
      foreach (InClauseList sublist in facilities.Convert(f => f.ID).Slice().AsInClauseList())
      {
        IEnumerable<AggregateDataObject> dsMany = chartAccessRequestWithFacilityRestrictionsQuery.ExecuteList(NewDataOperation(), 0, 0, 205, sublist);

        if (accessRequests == null)
        {
          accessRequests = new List<AggregateDataObject>(dsMany);
        }
        else
        {
          accessRequests.AddRange(dsMany);
        }
      }
      return accessRequests;
    }

    private static IQuery _chartAccessRequestCountWithFacilityRestrictionsQuery =
      Meldanix.Data.StaticQuery.Select.Columns(FunctionExtensions.SQLCountOf(chartaccessreq.Columns.CHTREQUESTNUM))
      .From<chartaccessreq>().InnerJoin<chart>().On<chartaccessreq>(chartaccessreq.Columns.CHTNUM).Equals<chart>(chart.Columns.CHTNUM)
      .Where.Column(chartaccessreq.Columns.EMERGENCYACCESS).Equals.Value
        .And.Column(chartaccessreq.Columns.DELETESTATUS).Equals.Value
        .And.Column(chart.Columns.MRCONTROLSYS).Equals.Value
        .And.Column(chart.Columns.FACILITYNUM).In.Values
      .EndQuery;

    internal long GetChartAccessRequestCount()
    {
      MedicalFacilityList facilities = MedicalFacility.GetAuthorizedFacilities(_session);
      long total = 0;

      foreach (InClauseList sublist in facilities.Convert(f => f.ID).Slice().AsInClauseList())
      {
        // Each slice returns one aggregate row and the counts are summed, so with no slices the
        // total stays 0.
        AggregateDataObject dsi = _chartAccessRequestCountWithFacilityRestrictionsQuery.Execute(NewDataOperation(), 0, 0, 205, sublist);
        total += dsi.GetSqlCount(chartaccessreq.Columns.CHTREQUESTNUM).Value;
      }
      return total;
    }

    internal ChartAccessRequest GetChartAccessRequest(long id)
    {
      var whereClause = new WhereClause();
      whereClause.Add(chartaccessreq.Columns.CHTREQUESTNUM, id);

      return NewDataOperation().Select<ChartAccessRequest>(whereClause);
    }

    internal ChartAccessRequest GetChartAccessRequestForChart(long chartID, long userID)
    {
      var whereClause = new WhereClause();
      whereClause.Add(chartaccessreq.Columns.CHTNUM, chartID);
      whereClause.Add(chartaccessreq.Columns.REQUSERNUM, userID);
      // Only requests whose emergency flag equals the Regular request type match, so emergency
      // requests for the same chart and user are not returned.
      whereClause.Add(chartaccessreq.Columns.EMERGENCYACCESS, Convert.ToInt32(ChartAccessRequestType.Regular));

      return NewDataOperation().Select<ChartAccessRequest>(whereClause);
    }
  }
}
