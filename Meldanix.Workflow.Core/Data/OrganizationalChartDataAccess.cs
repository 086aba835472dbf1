/*
 * Reads organizational charts and the user relationship rows inside them for one data source,
 * answering who manages, assists or reports to whom. A relationship row links two user numbers
 * with a type. Across these methods, USERNUM is read as the manager, ad hoc manager or principal,
 * and RELATEDUSER as the report or assistant. Every method checks its arguments, opens a new
 * database context, runs one static query with values bound in placeholder order, and reads the
 * rows. The id methods hand back a list through an out parameter and return whether it is
 * non-empty. Charts built here receive this instance plus the user-info and role providers.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Registered as a singleton; its instance state is the three providers set in the constructor,
    /// so concurrent calls share nothing else.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IOrganizationalChartDataAccess))]
    internal class OrganizationalChartDataAccess : DataAccessBase, IOrganizationalChartDataAccess
    {

        private readonly IOrganizationalChartProvider _organizationalChartProvider;
        private readonly ICachedUserInfoProvider _cachedUserInfoProvider;
        private readonly IRoleProvider _roleProvider;

        /// <summary>
        /// Loads every chart row, with no filter.
        /// </summary>
        private static IQuery _getAllOrgCharts = Select
           .From<orgchart>()
           .EndQuery;

        /// <summary>
        /// Loads every relationship row of one chart, of any type; only GetAllUserIdsForOrgChart
        /// uses it.
        /// </summary>
        private static IQuery _getAllOrgChartUserRelationships = Select
           .From<userrelationship>()
           .Where.Column(userrelationship.Columns.ORGCHARTNUM).Equals.Value
           .EndQuery;

        private static IQuery _getAllOrgChartRelationshipsOfType = Select
           .From<userrelationship>()
           .Where.Column(userrelationship.Columns.ORGCHARTNUM).Equals.Value
           .And.Column(userrelationship.Columns.RELATIONSHIPTYPE).Equals.Value
           .EndQuery;

        /// <summary>
        /// Matches on RELATEDUSER, so for a given lower-side user it yields the USERNUM side of
        /// each link.
        /// </summary>
        private static IQuery _getOrgChartUsersFromRelatedUserCol = Select
           .From<userrelationship>()
           .Where.Column(userrelationship.Columns.ORGCHARTNUM).Equals.Value
           .And.Column(userrelationship.Columns.RELATEDUSER).Equals.Value
           .And.Column(userrelationship.Columns.RELATIONSHIPTYPE).Equals.Value.EndQuery;

        /// <summary>
        /// Matches on USERNUM, so for a given upper-side user it yields the RELATEDUSER side; both
        /// assistant and direct-report lookups use it.
        /// </summary>
        private static IQuery _getOrgChartUsersFromUserNumCol = Select
           .From<userrelationship>()
           .Where.Column(userrelationship.Columns.ORGCHARTNUM).Equals.Value
           .And.Column(userrelationship.Columns.USERNUM).Equals.Value
           .And.Column(userrelationship.Columns.RELATIONSHIPTYPE).Equals.Value
           .EndQuery;

        /// <summary>
        /// The scope wraps the two type tests in parentheses, so the filter reads chart AND user
        /// AND (type OR type), not an OR across the whole clause.
        /// </summary>
        private static IQuery _getOrgChartUsersForManagerNoExclusions = Select
           .From<userrelationship>()
           .Where.Column(userrelationship.Columns.ORGCHARTNUM).Equals.Value
           .And.Column(userrelationship.Columns.USERNUM).Equals.Value
           .And
           .BeginScope
           .Column(userrelationship.Columns.RELATIONSHIPTYPE).Equals.Value
           .Or
           .Column(userrelationship.Columns.RELATIONSHIPTYPE).Equals.Value
           .EndScope.EndQuery;

        /// <summary>
        /// Adds a NOT IN over RELATEDUSER; the list is bound as a single value after the two type
        /// values.
        /// </summary>
        private static IQuery _getOrgChartUsersForManagerWithExclusions = Select
           .From<userrelationship>()
           .Where.Column(userrelationship.Columns.ORGCHARTNUM).Equals.Value
           .And.Column(userrelationship.Columns.USERNUM).Equals.Value
           .And
           .BeginScope
           .Column(userrelationship.Columns.RELATIONSHIPTYPE).Equals.Value
           .Or
           .Column(userrelationship.Columns.RELATIONSHIPTYPE).Equals.Value
           .EndScope
           .And
           .Column(userrelationship.Columns.RELATEDUSER).NotIn.Values
           .EndQuery;

        /// <summary>
        /// Joins charts to the lifecycle link table, filtering first by lifecycle number and then
        /// by institution.
        /// </summary>
        private static IQuery _getOrganizationalChart = Select
           .From<orgchart>()
           .InnerJoin<lcxorgchart>()
           .On.Column(orgchart.Columns.ORGCHARTNUM)
           .Equals.Column(lcxorgchart.Columns.ORGCHARTNUM)
           .Where.Column(lcxorgchart.Columns.LCNUM).Equals.Value
           .And.Column(orgchart.Columns.INSTITUTION).Equals.Value
           .EndQuery;

        /// <summary>
        /// Has the same filter as the RELATEDUSER query above; the manager lookups take only its
        /// first row.
        /// </summary>
        private static IQuery _getOrgChartUsersManager = Select
           .From<userrelationship>()
           .Where.Column(userrelationship.Columns.ORGCHARTNUM).Equals.Value
           .And.Column(userrelationship.Columns.RELATEDUSER).Equals.Value
           .And.Column(userrelationship.Columns.RELATIONSHIPTYPE).Equals.Value.EndQuery;

        public OrganizationalChartDataAccess(IOrganizationalChartProvider organizationalChartProvider, ICachedUserInfoProvider cachedUserInfoProvider, IRoleProvider roleProvider)
        {
            Guard.VerifyArgumentNotNull(organizationalChartProvider, nameof(organizationalChartProvider));
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, nameof(cachedUserInfoProvider));
            Guard.VerifyArgumentNotNull(roleProvider, nameof(roleProvider));

            _organizationalChartProvider = organizationalChartProvider;
            _cachedUserInfoProvider = cachedUserInfoProvider;
            _roleProvider = roleProvider;
        }

        /// <summary>
        /// Builds a new OrganizationalChart for every row without consulting
        /// _organizationalChartProvider, unlike GetOrganizationalChart. No rows give an empty list.
        /// </summary>
        public ICoreObjectList<IOrganizationalChart> GetAllOrganizationalCharts(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            var context = NewDatabaseContext(dataSourceName);
            var orgChartResults = context.Execute(_getAllOrgCharts);

            var organizationalChartList = new CoreObjectList<IOrganizationalChart>();
            foreach (var result in orgChartResults)
            {
                var orgChart = result.GetDataObject<orgchart>();
                organizationalChartList.Add(new OrganizationalChart(dataSourceName, orgChart, this, _cachedUserInfoProvider, _roleProvider));
            }

            return organizationalChartList;
        }

        /// <summary>
        /// Reads Assistant rows where the user is USERNUM and collects each RELATEDUSER, so the out
        /// list holds that user's assistants. AddRange keeps any duplicate rows, unlike the manager
        /// methods below.
        /// </summary>
        public bool GetIdsOfAssistantsForUser(string dataSourceName, long orgchartid, long userid, out List<long> assistantids)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(orgchartid, nameof(orgchartid));
            Guard.VerifyArgumentGreaterThanZero(userid, nameof(userid));

            var context = NewDatabaseContext(dataSourceName);

            // Get assistants (userrelationship is an intersection table joining two User rows)
            assistantids = new List<long>();
            var results = context.Execute(_getOrgChartUsersFromUserNumCol,
                orgchartid, userid, (long) ORCHARTRELATIONSHIPTYPE.Assistant);
            if (results != null)
            {
                assistantids.AddRange(results.Select(i => i.GetDataObject<userrelationship>().relateduser));
            }

            return assistantids.Count > 0;
        }

        /// <summary>
        /// Is the inverse of GetIdsOfAssistantsForUser: the assistant is matched on RELATEDUSER,
        /// and the USERNUM values of the users they assist are collected.
        /// </summary>
        public bool GetIdsOfUsersForAssistant(string dataSourceName, long orgchartid, long assistantid, out List<long> userids)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(orgchartid, nameof(orgchartid));
            Guard.VerifyArgumentGreaterThanZero(assistantid, nameof(assistantid));

            var context = NewDatabaseContext(dataSourceName);

            // Get users of the assistant (userrelationship is an intersection table joining two User rows)
            userids = new List<long>();
            var results = context.Execute(_getOrgChartUsersFromRelatedUserCol,
                orgchartid, assistantid, (long) ORCHARTRELATIONSHIPTYPE.Assistant);
            if (results != null)
            {
                userids.AddRange(results.Select(i => i.GetDataObject<userrelationship>().usernum));
            }

            return userids.Count > 0;
        }

        /// <summary>
        /// Collects the lower-side user of every AdHoc row in the chart, each once, and returns
        /// true as soon as one is added. Example: AdHoc rows 3→7, 4→7 and 4→8 give [7, 8].
        /// </summary>
        public bool GetIdsOfAllUsersWithAdHocManagers(string dataSourceName, long orgchartid, out List<long> userids)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(orgchartid, nameof(orgchartid));

            var context = NewDatabaseContext(dataSourceName);
            var retVal = false;

            // Initialize list before any bail-out checks
            userids = new List<long>();

            // Get the list of users that have adhoc managers
            var results = context.Execute(_getAllOrgChartRelationshipsOfType, orgchartid, (long)ORCHARTRELATIONSHIPTYPE.AdHoc);
            if (results != null)
            {
                foreach (var result in results)
                {
                    var userRelationship = result.GetDataObject<userrelationship>();
                    // List.Contains removes duplicates while keeping first-seen order.
                    if (!userids.Contains(userRelationship.relateduser))
                    {
                        userids.Add(userRelationship.relateduser);
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns users linked below managerid by either a DirectReport or an AdHoc row. When the
        /// chart has any AdHoc rows, the NOT IN form drops every user who is the lower side of any
        /// AdHoc row in the chart, whatever their ad hoc manager; otherwise the simpler query runs.
        /// Example: manager 3 has direct reports 7 and 9, and user 7 has an AdHoc row to manager 4,
        /// so the result is [9].
        /// </summary>
        public bool GetIdsOfUsersForManager(string dataSourceName, long orgchartid, long managerid, out List<long> userids)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(orgchartid, nameof(orgchartid));
            Guard.VerifyArgumentGreaterThanZero(managerid, nameof(managerid));

            var context = NewDatabaseContext(dataSourceName);
            var retVal = false;

            // Initialize list before any bail-out checks
            userids = new List<long>();

            // Get the list of all the users that have an adhoc manager
            // Excluding the managers for people with adhoc overrides when Not Active
            IEnumerable<AggregateDataObject> results;

            // Get the population that has adHoc managers in the case that we need to exclude from these results
            List<long> adHocUserIds;
            // After managerid the values must stay in the order AdHoc, DirectReport, then the
            // in-list, to match the placeholders.
            if (GetIdsOfAllUsersWithAdHocManagers(dataSourceName, orgchartid, out adHocUserIds) && adHocUserIds.Count > 0)
            {
                // At least one user relationship in the organizational chart has an adhoc manager
                results = context.Execute(_getOrgChartUsersForManagerWithExclusions, orgchartid, managerid, (long)ORCHARTRELATIONSHIPTYPE.AdHoc,
                    (long)ORCHARTRELATIONSHIPTYPE.DirectReport, new InClauseList(adHocUserIds));
            }
            else
            {
                // No users have adhoc managers, include everyone that has this manager
                results = context.Execute(_getOrgChartUsersForManagerNoExclusions, orgchartid, managerid, (long)ORCHARTRELATIONSHIPTYPE.AdHoc,
                    (long)ORCHARTRELATIONSHIPTYPE.DirectReport);
            }

            if (results != null)
            {
                foreach (var result in results)
                {
                    var userRelationship = result.GetDataObject<userrelationship>();
                    // A user with both a DirectReport and an AdHoc row to this manager is added
                    // only once.
                    if (!userids.Contains(userRelationship.relateduser))
                    {
                        userids.Add(userRelationship.relateduser);
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads only DirectReport rows with the manager as USERNUM and returns their RELATEDUSER
        /// values. Ad hoc links are ignored and duplicates are kept.
        /// </summary>
        public bool GetIdsOfDirectReportsForManager(string dataSourceName, long orgchartid, long managerid, out List<long> userids)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(orgchartid, nameof(orgchartid));
            Guard.VerifyArgumentGreaterThanZero(managerid, nameof(managerid));

            var context = NewDatabaseContext(dataSourceName);

            userids = new List<long>();

            IEnumerable<AggregateDataObject> results;
            results = context.Execute(_getOrgChartUsersFromUserNumCol,
                orgchartid, managerid, (long) ORCHARTRELATIONSHIPTYPE.DirectReport);

            if (results != null)
            {
                userids.AddRange(results.Select(i => i.GetDataObject<userrelationship>().relateduser));
            }

            return userids.Count > 0;
        }

        /// <summary>
        /// Gathers the users appearing in the chart: every positive RELATEDUSER, plus the USERNUM
        /// of AdHoc rows. USERNUM values from other row types are not added, so a top manager
        /// appears only if some row lists them as RELATEDUSER. Example: rows DirectReport 3→7 and
        /// AdHoc 4→7 give [7, 4].
        /// </summary>
        public bool GetAllUserIdsForOrgChart(string dataSourceName, long orgchartid, out List<long> userids)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(orgchartid, nameof(orgchartid));

            var context = NewDatabaseContext(dataSourceName);

            userids = new List<long>();

            // Get the list of all the users for the organizational chart
            var results = context.Execute(_getAllOrgChartUserRelationships, orgchartid);

            if (results != null)
            {
                foreach (var result in results)
                {
                    var userRelationship = result.GetDataObject<userrelationship>();
                    // Zero or negative user numbers are skipped.
                    if (userRelationship.relateduser > 0 && !userids.Contains(userRelationship.relateduser))
                    {
                        userids.Add(userRelationship.relateduser);
                    }

                    if (userRelationship.relationshiptype == (long)ORCHARTRELATIONSHIPTYPE.AdHoc && userRelationship.usernum > 0)
                    {
                        // It was an adhoc manager, copy the actual user
                        if (!userids.Contains(userRelationship.usernum))
                        {
                            userids.Add(userRelationship.usernum);
                        }
                    }
                }
            }

            return userids.Count > 0;
        }

        /// <summary>
        /// The first DirectReport row that has the user as RELATEDUSER supplies the manager's
        /// USERNUM. If several rows match, whichever row the database returns first wins; 0 means
        /// the user has no manager row.
        /// </summary>
        public long GetIdOfUsersManager(string dataSourceName, long orgChartID, long userID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(orgChartID, nameof(orgChartID));
            Guard.VerifyArgumentGreaterThanZero(userID, nameof(userID));

            var context = NewDatabaseContext(dataSourceName);

            var result = context.Execute(_getOrgChartUsersManager, orgChartID, userID, (long) ORCHARTRELATIONSHIPTYPE.DirectReport).FirstOrDefault();
            long retVal = 0;
            if (result != null)
            {
                retVal = result.GetDataObject<userrelationship>().usernum;
            }

            return retVal;
        }

        /// <summary>
        /// Works like GetIdOfUsersManager but reads the AdHoc row, so a result of 0 tells callers
        /// the user has no ad hoc manager.
        /// </summary>
        public long GetIdOfUsersAdHocManager(string dataSourceName, long orgChartID, long userID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(orgChartID, nameof(orgChartID));
            Guard.VerifyArgumentGreaterThanZero(userID, nameof(userID));

            var context = NewDatabaseContext(dataSourceName);

            var result = context.Execute(_getOrgChartUsersManager, orgChartID, userID, (long) ORCHARTRELATIONSHIPTYPE.AdHoc).FirstOrDefault();
            long retVal = 0;
            if (result != null)
            {
                retVal = result.GetDataObject<userrelationship>().usernum;
            }

            return retVal;
        }

        /// <summary>
        /// Both ids may be zero. It takes the first chart linked to the lifecycle for the
        /// institution and prefers the provider's instance for that chart number. If the provider
        /// has none, it builds a new chart; it returns null when no link row exists.
        /// </summary>
        public IOrganizationalChart GetOrganizationalChart(string dataSourceName, long lifeCycleID, long institutionID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleID, nameof(lifeCycleID));
            Guard.VerifyArgumentGreaterThanEqualZero(institutionID, nameof(institutionID));

            var context = NewDatabaseContext(dataSourceName);
            var orgChartResult = context.Execute(_getOrganizationalChart, lifeCycleID, institutionID).FirstOrDefault();
            // The null-conditional leaves orgChart null when the query returns no row.
            var orgChart = orgChartResult?.GetDataObject<orgchart>();
            if (orgChart != null)
            {
                var returnOrgChart = _organizationalChartProvider.GetOrganizationalChart(dataSourceName, orgChart.orgchartnum);
                if (returnOrgChart == null)
                {
                    returnOrgChart = new OrganizationalChart(dataSourceName, orgChart, this, _cachedUserInfoProvider, _roleProvider);
                }

                return returnOrgChart;
            }
            return null;
        }
    }
}
