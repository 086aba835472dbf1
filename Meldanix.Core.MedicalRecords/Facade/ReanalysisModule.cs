using Meldanix;
using Meldanix.Common.Core.Healthcare;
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
	using System.Linq;
	using System.Text;
	using Meldanix.Common.MedicalRecords;
	using Meldanix.Core.Healthcare;
	using Meldanix.Core.MedicalRecords.Serialization;
	using Meldanix.Localization;
	using Meldanix.Types;
	using ChartMetaDataList = Meldanix.Core.MedicalRecords.ChartMetaDataList;
	using ChartMetaData = Meldanix.Core.MedicalRecords.ChartMetaData;

	/// <summary>
	/// Provide a module to handle reanalysis functionality.
	/// </summary>
	internal class ReanalysisModule : MRMModuleBase {
		internal ReanalysisModule(Session session)
			: base(session, MedicalRecordsContextType.Reanalysis) {
			MedicalSystemSettings settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
			// This uses the same configuration guard as the reanalysis admin module, and the
			// module fails during construction.
			if(settings.UseDeficiencyBasedReanalysis) {
				throw new System.Exception(Strings.GetString("STR_RC_CONFIGERROR", Array.Empty<object>()));
			}
		}

		/// <summary>
		/// Search for more charts that have not been assigned.
		/// </summary>
		/// <param name="fields">The fields to search for.</param>
		/// <returns>The list of charts found.</returns>
		internal ChartList GetMoreCharts(IEnumerable<SearchField> fields) {
			return new ReanalysisChartSearch(this.Session).SearchUnassigned(fields);
		}

		/// <summary>
		/// Get the fields to use for a new search.
		/// </summary>
		/// <param name="searchableMetaData">The searchable meta data.</param>
		/// <returns>The list of fields to use for searching.</returns>
		internal ElementList NewSearch(
			out ChartMetaDataList searchableMetaData) {
			searchableMetaData = ChartMetaData.GetSearchableChartMetaData(
				this.Session.DataSourceName, Meldanix.Common.Core.Healthcare.UIContextType.Reanalysis);

			return SearchField.Serialize(
				searchableMetaData.ToSearchFields(this.Session, Meldanix.Common.Core.Healthcare.UIContextType.Reanalysis));
		}

		/// <summary>
		/// Resubmit a deficiency.
		/// </summary>
		/// <param name="deficiencyID">The id of the deficiency to resubmit.</param>
		/// <param name="deficiencyType">The type of deficiency that is being resubmitted.</param>
		internal void ResubmitDeficiency(
			long deficiencyID, DeficiencyType deficiencyType) {
			Deficiency.GetDeficiency(
				this.Session,
				deficiencyID,
				deficiencyType)
				.Resubmit();
		}

		/// <summary>
		/// Search charts that have been searchable by account number and if user
		/// has not been assigned to any charts then assign them to the next pending
		/// chart.
		/// </summary>
		/// <param name="accountNumber">The account id to search by.</param>
		/// <param name="chartAssigned">True if a chart has been assigned to the current user.</param>
		/// <returns>The list of charts found.</returns>
		internal ChartList SearchAndAssignChart(string accountNumber, out bool chartAssigned) {
			return Chart.SearchAndAssignReanalysisChart(this.Session, accountNumber, out chartAssigned);
		}

		/// <summary>
		/// Perform finish chart reanalysis process.
		/// </summary>
		/// <param name="chartID">The chartid to finish.</param>
		/// <param name="documentDeficienciesToConfirm">Unconfirmed document deficiencies to confirm.</param>
		/// <param name="chartDeficienciesToConfirm">Unconfirmed chart deficiencies to confirm.</param>
		/// <returns>Null, or the last chart that was assigned.</returns>
		internal Chart SetReanalysisComplete(long chartID, IEnumerable<long> documentDeficienciesToConfirm, IEnumerable<long> chartDeficienciesToConfirm) {
			Chart chart = Chart.GetChart(this.Session, Meldanix.Common.Core.MedicalRecordsPrivilegeType.Reanalysis, chartID);
			// The chart is finished before the next chart is assigned, so a failure while
			// finishing means no new chart is assigned.
			chart.FinishChartReanalysis(documentDeficienciesToConfirm, chartDeficienciesToConfirm);
			MedicalSystemSettings settings = MedicalSystemSettings.GetMedicalSystemSettings(this.Session.DataSourceName);
			ChartList nextChart = null;
			// The auto-assign setting for analysis also decides whether the next reanalysis chart
			// is assigned.
			if(settings.AutoAssignChartForAnalysis) {
				nextChart = Chart.AutoAssignChartForReanalysis(this.Session);
			}
			// Returns null when auto-assign is off or no chart was found. Otherwise only the first
			// chart is returned.
			return nextChart?.Count > 0 ? nextChart[0] : null;
		}

		/// <summary>
		/// Get the charts for the current user that has 'ChartReanalysis' privileges.
		/// </summary>
		/// <returns>The list of charts found.</returns>
		internal ChartList GetCharts() {
			return Chart.GetChartsForAnalysis(this.Session, Meldanix.Common.Core.MedicalRecordsPrivilegeType.Reanalysis);
		}

		/// <summary>
		/// Get the next chart.
		/// </summary>
		/// <returns>The next chart if found.</returns>
		internal ChartList GetNextChart() {
			return Chart.AssignNextChartForReanalysis(this.Session);
		}

		/// <summary>
		/// Unassign the charts from the current user that has assigned level privileges.
		/// </summary>
		/// <param name="chartIDs">The array of chat ids to unassign.</param>
		/// <returns>The list of charts that could not be assigned along with a reason.</returns>
		internal List<ChangeChartFailureReason> UnassignCharts(long[] chartIDs) {
			return AnalysisChart.UnassignChartsForReanalysisWithChecks(this.Session, chartIDs);
		}

		/// <summary>
		/// Get a list of users that the current user can assign the charts to.
		/// The current user will never be returned.
		/// </summary>
		/// <param name="chartID">The chart that will be reassigned.</param>
		/// <returns>The list of users the current user can assign the chart to.</returns>
		internal UserInfoList GetUsersForReanalysis(long chartID) {
			UserInfoList users = MedicalUserInfo.GetReanalystUsers(this.Session, chartID);
			// Removes the session user from the list of possible targets, so a chart cannot be
			// routed back to the same user.
			users.Remove(users.FirstOrDefault(a => a.ID == this.Session.User.ID));
			return users;
		}

		/// <summary>
		/// Assign the charts to the current user that has 'ChartReanalyst' privilege.
		/// </summary>
		/// <param name="chartIDs">The chart IDs to assign.</param>
		/// <returns>True if the charts were successfully assigned.</returns>
		internal bool AssignReanalysisCharts(long[] chartIDs) {
			bool available = false;
			// The out flag reports whether the charts were available to assign, not how many were
			// assigned.
			Chart.AssignCharts(this.Session, chartIDs, Meldanix.Common.Core.MedicalRecordsPrivilegeType.Reanalysis, out available);
			return available;
		}

		/// <summary>
		/// Brief Determines if any other users are assigned to the chart. If so, it gives details.
		/// </summary>
		/// <param name="chartID">The chart assigned.</param>
		/// <returns>A multi-reanalyst assigned message.</returns>
		internal string GetMultipleReanalystsAssignedMessage(long chartID) {
			StringBuilder message = new StringBuilder();
			List<long> reanalystIDs = ChartAnalysis.GetAssignedReanalystIDs(this.Session, chartID);

			// With one reanalyst or none, the result is an empty string, and callers can treat
			// that as "no message".
			if(reanalystIDs.Count > 1) {
				//Prepare the message that will be shown on client.
				message.Append(Strings.GetString("STR_RC_MULTPLE_REANALYSTS_ASSIGNED_MESSAGE", Array.Empty<object>()));
				message.Append(Environment.NewLine);

				foreach(long reanalystID in reanalystIDs) {
					// The session user is left out of the names, so the names listed are only the
					// other reanalysts.
					if(reanalystID != this.Session.User.ID) {
						message.Append(Environment.NewLine);
						UserInfo user = UserInfoList.GetCachedUserInfo(this.Session.DataSourceName).ActiveUsers.Find(reanalystID);
						message.Append(user.DisplayName);
					}
				}
			}

			return message.ToString();
		}

		/// <summary>
		/// Brief Reassigns a chart to another user and routes a message to that user.
		/// </summary>
		/// <param name="chartID">The chart to be reassigned and routed.</param>
		/// <param name="userID">The user to assign the chart to.</param>
		/// <param name="message">The message to write in the routing message.</param>
		internal void RouteChart(long chartID, long userID, string message) {
			// The chart is reassigned before the message is sent, so the recipient already owns
			// the chart when the message arrives. NoAction keeps this reassignment out of the
			// transaction log.
			ChartAnalysis.ReassignChartsForReanalysis(
				this.Session,
				new[] { chartID },
				userID,
				DeficiencyTransactionLogAction.NoAction);

			new RouteChartMessage(this.Session, RoutingType.Reanalysis) {
				ChartID = chartID,
				ToUserID = userID,
				Text = message
			}.Send();
		}
	}
}
