/*
 * Looks up the wcalnum linked to a life cycle, either by life cycle alone or by life cycle plus
 * institution. Each overload checks its inputs and runs one of two static queries that are built
 * once and shared by the singleton. It reads the first returned row as an lcxcalendar and returns
 * that row's wcalnum, or 0 when no row matches.
 */
using Meldanix.Data.StaticQuery;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;

namespace Meldanix.Workflow.Core.Data
{
    [ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(ICalendarDataAccess))]
    internal class CalendarDataAccess
        : DataAccessBase, ICalendarDataAccess
    {
        /// <summary>
        /// Filters lcxcalendar on LCNUM, with one bound value.
        /// </summary>
        private static readonly IQuery _getCalendarIDOfLifeCycleQuery = Select
            .From<lcxcalendar>()
            .Where.Column((DatabaseColumn)lcxcalendar.Columns.LCNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Joins businesscalendar on WCALNUM so rows can also be filtered by INSTITUTION; the two
        /// placeholders take the life cycle ID first and the institution ID second.
        /// </summary>
        private static readonly IQuery _getCalendarIDOfLifeCycleWithInstitutionQuery = Select
            .From<businesscalendar>()
            .InnerJoin<lcxcalendar>()
            .On.Column((DatabaseColumn)lcxcalendar.Columns.WCALNUM)
            .Equals.Column((DatabaseColumn)businesscalendar.Columns.WCALNUM)
            .Where.Column((DatabaseColumn)lcxcalendar.Columns.LCNUM).Equals.Value
            .And.Column((DatabaseColumn)businesscalendar.Columns.INSTITUTION).Equals.Value
            .EndQuery;

        long ICalendarDataAccess.GetCalendarIDForLifeCycle(
            string dataSourceName,
            long lifeCycleID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(
                lifeCycleID,
                nameof(lifeCycleID));

            DatabaseContext dbc = NewDatabaseContext(dataSourceName);
            // Only the first row is used, so if several calendars match, the result depends on the
            // order the query returns them in.
            lcxcalendar calendar = dbc
                .Execute(
                    _getCalendarIDOfLifeCycleQuery,
                    lifeCycleID)
                .FirstOrDefault()
                ?.GetDataObject<lcxcalendar>();

            // With no matching row, calendar stays null and 0 is returned. For example, a life
            // cycle with no lcxcalendar row yields 0, not an exception.
            return calendar?.wcalnum ?? default;
        }

        long ICalendarDataAccess.GetCalendarIDForLifeCycle(
            string dataSourceName,
            long lifeCycleID,
            long institutionID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(
                lifeCycleID,
                nameof(lifeCycleID));
            Guard.VerifyArgumentGreaterThanZero(
                institutionID,
                nameof(institutionID));

            DatabaseContext dbc = NewDatabaseContext(dataSourceName);
            // The lcxcalendar part is taken from the joined row, and the arguments must stay in
            // LCNUM-then-INSTITUTION order.
            lcxcalendar calendar = dbc
                .Execute(
                    _getCalendarIDOfLifeCycleWithInstitutionQuery,
                    lifeCycleID,
                    institutionID)
                .FirstOrDefault()
                ?.GetDataObject<lcxcalendar>();

            return calendar?.wcalnum ?? default;
        }
    }
}
