/*
 * Reads and inserts chart access grants, counting a grant as current only while its expiry date is
 * after the present time. Queries are either built as where clauses at call time or come from one
 * static query that gets its parameters on each call. When built from a session, that session is
 * handed to the data layer whenever session state is attached.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal class ChartAccessDataAccess : DataAccessBase
  {
    private Session _session;

    public ChartAccessDataAccess(string datasourceName) : base(datasourceName)
    {
    }

    public ChartAccessDataAccess(Session session) : base(session.DataSourceName)
    {
      _session = session;
    }

    /// <summary>
    /// Matches one chart and one user; DateTime.Now is read at call time, so a grant expiring at
    /// this instant is already left out.
    /// </summary>
    internal ChartAccessList GetChartAccess(long chartID, long userID)
    {
      var whereClause = new WhereClause();
      whereClause.Add(chartaccess.Columns.CHTNUM, chartID);
      whereClause.Add(chartaccess.Columns.USERNUM, userID);
      whereClause.Add(chartaccess.Columns.ACCESSEXPIREDATE, DateTime.Now, Operator.GreaterThan);

      return NewDataOperation().SelectList<ChartAccessList>(whereClause);
    }

    internal ChartAccessList GetChartAccess(long chartID, IEnumerable<long> physicianUserIDs)
    {
      var whereClause = new WhereClause();
      var whereClauseSub = new WhereClause();

      whereClause.Add(chartaccess.Columns.CHTNUM, chartID, Connector.And);
      whereClause.Add(chartaccess.Columns.ACCESSEXPIREDATE, DateTime.Now, Operator.GreaterThan, Connector.And);

      // User IDs are OR-ed inside their own clause, which is then AND-ed with the chart and expiry
      // tests, giving chart AND expiry AND (user1 OR user2 ...).
      foreach (long userID in physicianUserIDs)
      {
        whereClauseSub.Add(chartaccess.Columns.USERNUM, userID, Connector.Or);
      }

      whereClause.Add(whereClauseSub, Connector.And);

      return NewDataOperation().SelectList<ChartAccessList>(whereClause);
    }

    internal ChartAccessList GetChartAccessForUser(long userID)
    {
      // Parameters fill the user and expiry placeholders in that order; this query uses
      // greater-or-equal, so a grant expiring exactly now still counts, unlike the two overloads
      // above.
      return _getNonExpiredChartAccessForUserQuery.ExecuteListAs<ChartAccessList>(NewDataOperation(), userID, DateTime.Now);

    }

    internal void Insert(ChartAccess access)
    {
      NewDataOperation().Insert(access);
    }

    protected Session Session
    {
      get { return _session; }
    }

    protected internal override void OnSessionAttach(ISessionState obj)
    {
      // Only the session constructor sets this field, so an object built from a datasource name
      // leaves the session state untouched.
      if (_session != null)
      {
        obj.SessionObject = _session;
      }
    }

    private static IQuery _getNonExpiredChartAccessForUserQuery =
      Meldanix.Data.StaticQuery.Select.From<chartaccess>().Where.Column(chartaccess.Columns.USERNUM).Equals.Value
      .And.Column(chartaccess.Columns.ACCESSEXPIREDATE).GreaterThanEquals.Value.EndQuery;
  }
}
