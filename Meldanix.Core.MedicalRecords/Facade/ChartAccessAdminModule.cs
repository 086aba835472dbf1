using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;
using Extensions = Meldanix.EnumerableUtils;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Provides services for Chart Access Admin module
    /// </summary>
    internal class ChartAccessAdminModule : MRMModuleBase
    {
        #region - - - - - - Constructors - - - - - -

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAccessAdminModule"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        internal ChartAccessAdminModule(Session session)
            : base(session, MedicalRecordsContextType.ChartAccessAdmin)
        {
        }

        #endregion

        #region - - - - - - Properties - - - - - -
        protected override UIContextType[] AllowedDisplayColumns
        {
            get { return new UIContextType[] { UIContextType.Adhoc }; }
        }
        #endregion


        #region - - - - - - Methods - - - - - -

        /// <summary>
        /// Allows access for users to the specified charts.
        /// </summary>
        /// <param name="charts">The charts.</param>
        /// <param name="userIDs">The user ids.</param>
        /// <param name="comments">The comments.</param>
        /// <param name="expirationDate">The expiration date.</param>
        internal void AllowAccess(ChartList charts, List<long> userIDs, string comments, DateTime expirationDate)
        {
            GrantChartAccess.AllowAccess(Session, charts, userIDs, comments, expirationDate);
        }

        /// <summary>
        /// Executes the patient chart search.
        /// </summary>
        /// <param name="searchFields">The search fields.</param>
        /// <returns>a list of charts</returns>
        internal SearchResultsWrapper<ChartList> ChartAccessAdminSearch(IEnumerable<SearchField> searchFields)
        {
            var charts = new ChartAccessAdminSearch(Session).GetCharts(searchFields, out long totalChartsCount);
            // The count here is taken after the search and before confidentiality filtering, so
            // three counts reach the client.
            var filteredResults = charts.Count;
            MRMConfidentialityHelper.FilterCharts(Session, charts);
            return new SearchResultsWrapper<ChartList>(totalChartsCount, filteredResults, charts.Count, charts);
        }

        /// <summary>
        /// Gets all the active users.
        /// </summary>
        /// <returns>active users</returns>
        internal UserInfoList GetActiveUsers()
        {
            return UserInfoList.GetCachedUserInfo(Session.DataSourceName).ActiveUsers;
        }

        /// <summary>
        /// News the search.
        /// </summary>
        /// <param name="searchableMetaData">The searchable meta data.</param>
        /// <returns>new search</returns>
        internal ElementList NewSearch(out ChartMetaDataList searchableMetaData)
        {
            searchableMetaData = ChartMetaData.GetSearchableChartMetaData(Session.DataSourceName, UIContextType.Adhoc);
            return SearchField.Serialize(searchableMetaData.ToSearchFields(Session, UIContextType.Adhoc));
        }
        #endregion
    }
}
