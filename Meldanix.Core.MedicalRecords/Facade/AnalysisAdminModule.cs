using System;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Serialization;
using Extensions = Meldanix.EnumerableUtils;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Provides services for Admin Chart Lists
    /// </summary>
    internal class AnalysisAdminModule : MRMModuleBase
    {
        protected override UIContextType[] AllowedDisplayColumns
        {
            get { return new UIContextType[] { UIContextType.AnalysisCharts }; }
        }

        #region - - - - - - Constructors - - - - - -

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisAdminModule"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        internal AnalysisAdminModule(Session session)
            : base(session, MedicalRecordsContextType.AnalysisAdmin)
        {
        }

        #endregion

        #region - - - - - - Methods - - - - - -

        /// <summary>
        /// Executes the specified analysis chart search and returns a list of charts.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>List of charts</returns>
        internal ChartList ExecuteChartSearch(IEnumerable<SearchField> fields)
        {
            // totalChartsCount is the count before confidentiality filtering; the list itself is
            // trimmed afterwards.
            ChartList charts = new AnalysisChartSearch(Session).SearchAssigned(fields, out long totalChartsCount);
            // The number of charts removed as confidential is kept on the list so the client can
            // report it.
            charts.ConfidentialItemsFiltered = MRMConfidentialityHelper.FilterCharts(Session, charts);
            charts.SearchResultsCount = totalChartsCount;
            return charts;
        }

        /// <summary>
        /// Unassigns the specified charts, from an analyst user.
        /// </summary>
        /// <param name="chartIDs">The chart ids.</param>
        internal void UnassignCharts(List<long> chartIDs)
        {
            // Passing 0 as the analyst ID is what unassigns the charts, logged as an unassign
            // action.
            ChartAnalysis.ReassignChartsForAnalysis(Session, chartIDs.ToArray(), 0, DeficiencyTransactionLogAction.Analysis_UnAssigned);
        }

        /// <summary>
        /// Assigns the specified charts, to an analyst user.
        /// </summary>
        /// <param name="chartIDs">The chart ids.</param>
        /// <param name="analystID">The analyst ID.</param>
        /// <returns>List of change chart failure reasons</returns>
        internal List<ChangeChartFailureReason> AssignToOther(List<long> chartIDs, long analystID)
        {
            return AnalysisChart.ReassignChartsForAnalysisWithChecks(Session, chartIDs, analystID);
        }

        /// <summary>
        /// Gets the users to assign.
        /// </summary>
        /// <returns>List of all analyst users</returns>
        internal UserInfoList GetUsersToAssign()
        {
            return MedicalUserInfo.GetActiveAnalysts(Session);
        }

        /// <summary>
        /// News the search.
        /// </summary>
        /// <param name="searchableMetaData">The searchable meta data.</param>
        /// <returns>Serialized search fields</returns>
        internal ElementList NewSearch(out ChartMetaDataList searchableMetaData)
        {
            searchableMetaData = ChartMetaData.GetSearchableChartMetaData(Session.DataSourceName, UIContextType.AnalysisCharts);
            return SearchField.Serialize(searchableMetaData.ToSearchFields(Session, UIContextType.AnalysisCharts));
        }

        #endregion
    }
}
