using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.Facade {
	using System;
	using System.Collections.Generic;
	using Meldanix.Common.Core.Healthcare;
	using Meldanix.Common.MedicalRecords;
	using Meldanix.Core.Healthcare;
	using ChartMetaData = Meldanix.Core.MedicalRecords.ChartMetaData;
	using ChartMetaDataList = Meldanix.Core.MedicalRecords.ChartMetaDataList;
	using Meldanix.Core.MedicalRecords.Serialization;
	using Meldanix.Localization;
	using Meldanix.Types;

	/// <summary>
	/// Provide a module to handle the Reanalysis administration view functionality.
	/// </summary>
	internal class ReanalysisAdminModule : MRMModuleBase {
		protected override UIContextType[] AllowedDisplayColumns => new[] {
			UIContextType.ReanalysisAdmin
		};

		internal ReanalysisAdminModule(Session session)
			: base(session, MedicalRecordsContextType.ReanalysisAdministration) {
			// This view is refused when deficiency-based reanalysis is on, and the module fails
			// during construction.
			MedicalSystemSettings settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
			if(settings.UseDeficiencyBasedReanalysis) {
				throw new System.Exception(Strings.GetString("STR_RC_CONFIGERROR", Array.Empty<object>()));
			}
		}

		/// <summary>
		/// Execute a charts search.
		/// </summary>
		/// <param name="fields">The fields to search.</param>
		/// <returns>The list of charts found.</returns>
		internal ChartList ExecuteChartSearch(IEnumerable<SearchField> fields) {
			ChartList charts = new ReanalysisChartSearch(this.Session).SearchAssigned(
				fields, out long searchResultsCount);
			// The confidentiality filter edits the list in place, while the search count is the
			// one from before filtering. For example, 50 found with 3 hidden gives a list of 47
			// and a count of 50.
			charts.ConfidentialItemsFiltered
				= MRMConfidentialityHelper.FilterCharts(this.Session, charts);
			charts.SearchResultsCount = searchResultsCount;
			return charts;
		}

		/// <summary>
		/// Get fields for a new search.
		/// </summary>
		/// <param name="searchableMetaData">The searchable meta data.</param>
		/// <returns>The list of elements to search.</returns>
		internal ElementList NewSearch(
			out ChartMetaDataList searchableMetaData) {
			searchableMetaData = ChartMetaData.GetSearchableChartMetaData(
				this.Session.DataSourceName, UIContextType.ReanalysisAdmin);


			return SearchField.Serialize(
				searchableMetaData.ToSearchFields(this.Session, UIContextType.ReanalysisAdmin));
		}

		/// <summary>
		/// Unassign the charts.
		/// </summary>
		/// <param name="chartIDs">The chart IDs of the charts to unassign.</param>
		internal void UnassignCharts(
			List<long> chartIDs) {
			// A user ID of 0 unassigns the charts, and the action is logged as an administrator
			// unassign.
			ChartAnalysis.ReassignChartsForReanalysis(this.Session, chartIDs.ToArray(), 0, DeficiencyTransactionLogAction.ReanalysisAdministratorUnassign);
		}

		/// <summary>
		/// Assign the charts to a different reanalyst.
		/// </summary>
		/// <param name="chartIDs">The chart IDs of the charts to assign.</param>
		/// <param name="reanalystID">The user to assign the charts to.</param>
		/// <returns>A list of reasons the charts could not be assigned.</returns>
		internal List<ChangeChartFailureReason> AssignToOther(
			List<long> chartIDs,
			long reanalystID) {
			// Failures are returned per chart rather than thrown, so some charts can be reassigned
			// while others are not.
			return AnalysisChart.ReassignChartsForReanalysisWithChecks(
				this.Session, chartIDs, reanalystID);
		}

		/// <summary>
		/// Get the users with reanalyst permissions.
		/// </summary>
		/// <returns>The list of users with reanalyst permission.</returns>
		internal UserInfoList GetUsersToAssign() {
			return MedicalUserInfo.GetActiveReanalysts(this.Session);
		}
	}
}
