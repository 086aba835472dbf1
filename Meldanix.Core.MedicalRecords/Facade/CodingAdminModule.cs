using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Serialization;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Facade for coding administrators: assigned and unassigned charts, reassigning coders, and
    /// approving physician queries.
    /// </summary>
    internal class CodingAdminModule : MRMModuleBase
    {
        protected override UIContextType[] AllowedDisplayColumns => new[]
                                                                    {
                                                                        UIContextType.CodingAdminTotalAssignedCharts,
                                                                        UIContextType.CodingAdminTotalUnassignedCharts
                                                                    };

        internal CodingAdminModule(Session session)
        : base(session, MedicalRecordsContextType.CodingAdmin) { }

        /// <summary>
        /// Perform the chart search for coding admin and return the results within a ChartList accounting for confidential charts
        /// that the user doesn't have access to
        /// </summary>
        /// <returns> Returns the search result charts as a ChartList of Charts </returns>
        /// <param name="fields">The search parameters</param>
        internal ChartList ExecuteChartSearch(IEnumerable<SearchField> fields)
        {
            ChartList charts = new CodingChartSearch(Session)
                .SearchAssigned(fields, out long totalCount);

            // Records on the list itself whether any charts were hidden, since this method returns
            // the list with no wrapper.
            charts.ConfidentialItemsFiltered = MRMConfidentialityHelper.FilterCharts(Session, charts);
            // The search total comes from the search, not the visible count, so it can be larger
            // than the list.
            charts.SearchResultsCount = totalCount;

            return charts;
        }

        /// <summary>
        /// Retrieve the physician queries for the coding admin are that are pending approval
        /// </summary>
        /// <returns> Returns A SearchResultsWrapper containing a PhysicianQueryList with the PhysicianQuery elements required to query the physician </returns>
        internal SearchResultsWrapper<PhysicianQueryList> GetPhysicianQueriesPendingApproval()
        {
            PhysicianQueryList queries = PhysicianQuery.GetPhysicianQueriesPendingApproval(Session);
            // The total is taken before confidential queries are filtered out.
            long TotalCount = queries.Count;

            MRMConfidentialityHelper.FilterPhysicianQueries(Session, queries, ConfidentialityFilterType.PatientsChartsandDocuments);

            return new SearchResultsWrapper<PhysicianQueryList>(TotalCount, queries.Count, queries);
        }

        /// <summary>
        /// Retrieve a list of active coders that charts can be assigned to
        /// </summary>
        /// <returns> Returns a list of users that can be assigned charts </returns>
        internal UserInfoList GetUsersToAssign()
        {
            return MedicalUserInfo.GetActiveCoders(Session);
        }

        /// <summary>
        /// Approves a given physician query and marks it as sent
        /// </summary>
        /// <param name="deficiencyID"> the deficiency id of the physician query </param>
        internal void ApprovePhysicianQuery(long deficiencyID)
        {
            PhysicianQuery.Approve(Session, deficiencyID);
        }

        /// <summary>
        /// Facade method used to reassign a list of charts currently assigned to a coder to another coder
        /// </summary>
        /// <param name="charts"> the charts being reassigned</param>
        /// <param name="newCoderID"> the userID of the coder the charts are now assigned to </param>
        /// <returns> Returns the reasons for charts that could not be reassigned </returns>
        internal List<ChangeChartFailureReason> AssignToOther(ChartList charts, long newCoderID)
        {
            return CodingChart.ChangeCodersWithChecks(Session, charts, newCoderID);
        }


        /// <summary>
        /// Approves the given coders physician query
        /// </summary>
        /// <param name="documentID"> The document ID of the Physician query to approve </param>
        /// <param name="physicianID"> the ID of the physician that was selected for query</param>
        internal void SaveAndApprovePhysicianQuery(long documentID, long physicianID)
        {
            // The physician is saved before approval so that the approved query goes to the newly
            // chosen physician.
            PhysicianQuery physicianQuery = PhysicianQuery.FromDocID(Session, MedicalRecordsContextType.Coding, documentID);
            physicianQuery.UpdateAssignedPhysician(physicianID);
            // Approval is keyed by the deficiency ID, not the document ID given by the caller.
            PhysicianQuery.Approve(Session, physicianQuery.Deficiency.ID);
        }

        /// <summary>
        /// Deletes a physician query associated with a given document.
        /// </summary>
        /// <param name="documentID">The document ID of the Physician query to delete</param>
        /// <param name="message">The message to send with the physician query.</param>
        /// <exception cref="MedicalRecordsException">Thrown if a coding message or physician query not be found with the given ID</exception>
        internal void DeletePhysicianQuery(long documentID, string message)
        {
            // Type pattern is false for null, so a missing query ends up in the exception branch.
            if (PhysicianQuery.FromDocID(Session, MedicalRecordsContextType.Coding, documentID) is PhysicianQuery query)
            {
                query.DeleteWithNotification(message);
            }
            else
            {
                throw new MedicalRecordsException(Localization.Strings.GetString("STR_RC_PHYSICIAN_QUERY_NOT_FOUND_NOT_DELETED"));
            }
        }

        /// <summary>
        /// Resubmits a physician query associated with a given deficiency.
        /// </summary>
        /// <param name="deficiencyID">The deficiency ID of the Physician query to resubmit</param>
        internal void ResubmitPhysicianQuery(long deficiencyID)
        {
            PhysicianQuery.Resubmit(Session, deficiencyID);
        }

        /// <summary>
        /// Unassigns the charts in the given list
        /// </summary>
        /// <param name="chartList">the list of charts to unassign</param>
        internal void UnassignCharts(Meldanix.Types.ElementList chartList)
        {
            CodingChart.UnassignCharts(Session, ChartQueueUser.FromElementList(Session, chartList), MedicalRecordsPrivilegeType.ViewCharts);
        }

        /// <summary>
        /// Returns all searchable chart meta data using coding admin assigned charts
        /// </summary>
        /// <returns> Returns searchable chart meta data as an ElementList </returns>
        internal Meldanix.Types.ElementList NewSearch(out ChartMetaDataList searchableMetaData)
        {
            searchableMetaData = ChartMetaData.GetSearchableChartMetaData(Session.DataSourceName, UIContextType.CodingAdminTotalAssignedCharts);
            return SearchField.Serialize(searchableMetaData.ToSearchFields(Session, UIContextType.CodingAdminTotalAssignedCharts));
        }
    }
}
