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
	using System.Linq;
	using Meldanix.Common;
	using Meldanix.Common.Canvas;
	using Meldanix.Common.Core.Healthcare;
	using Meldanix.Common.MedicalRecords;
	using Meldanix.Core.Healthcare;
	using ChartMetaData = Meldanix.Core.MedicalRecords.ChartMetaData;
	using ChartMetaDataList = Meldanix.Core.MedicalRecords.ChartMetaDataList;
	using Meldanix.Core.MedicalRecords.Serialization;
	using Meldanix.Types;

	/// <summary>
	/// Provide a module to handle the Review Queue Admin view functionality.
	/// </summary>
	internal class ReviewQueueAdminModule : MRMModuleBase {
		internal ReviewQueueAdminModule(Session session)
			: base(session, MedicalRecordsContextType.ReviewQueueAdministration) {

		}

		protected override UIContextType[] AllowedDisplayColumns => new[] {
			UIContextType.ReviewQueueAdministration,
			UIContextType.ReviewQueueList
		};


		/// <summary>
		/// Get the display columns for the queue list in review queue admin.
		/// </summary>
		/// <returns>The display columns for the queue list.</returns>
		internal DisplayColumnList GetDisplayColumnsForReviewQueuesAdminQueueList() {
			return DisplayColumns.GetReviewQueuesAdminQueueListColumns();
		}

		/// <summary>
		/// Check if any queues have active charts.
		/// </summary>
		/// <param name="queueIDs">The queues to check.</param>
		/// <returns>True if any queues have active charts.</returns>
		internal bool CheckActiveCharts(
			IEnumerable<long> queueIDs) {
			return ReviewQueue.CheckActiveCharts(this.Session, queueIDs);
		}

		/// <summary>
		/// Get a list of users that can be assigned to the review queue.
		/// </summary>
		/// <returns>The list of users that can be assigned to the review queue.</returns>
		internal IEnumerable<Core.UserInfo> GetAllAvailableUsers() {
			return ReviewQueue.GetReviewQueueUsers(this.Session);
		}

		/// <summary>
		/// Get the users that have been assigned to a review queue.
		/// </summary>
		/// <param name="queueID">The queue id.</param>
		/// <returns>The list of users that have been assigned.</returns>
		internal UserInfoList GetAssignedUsers(
			long queueID) {
			return UserXReviewQueue.GetReviewQueueAssignedUsers(this.Session, queueID);
		}

		/// <summary>
		/// Get the list of charts for the selected queue.
		/// </summary>
		/// <param name="queueID">The queueID to use to find the charts.</param>
		/// <returns>The charts that have been assigned to the queue.</returns>

		internal ChartList GetCharts(
			long queueID) {
			ChartList list = ReviewQueueChart.GetChartsForQueueAdmin(this.Session, queueID);
			// The filter removes confidential charts from this same list in place, so the list
			// returned holds only charts this user may see.
			MRMConfidentialityHelper.FilterCharts(this.Session, list);
			return list;
		}

		/// <summary>
		/// Get a list of document types that can be assigned to a review queue.
		/// </summary>
		/// <param name="queueID">The id of the queue to use if the doctypes have already been assigned.</param>
		/// <returns>The list of available document types.</returns>
		internal DocumentTypeList GetDocumentTypes(
			long queueID) {
			// Zero or negative marks a queue not yet saved, which has no document types.
			if(queueID <= 0) {
				return new DocumentTypeList();
			}
			return ReviewQueuexDocType.GetDocumentTypes(this.Session, queueID);
		}

		/// <summary>
		/// Add charts to the queue.
		/// </summary>
		/// <param name="reviewQueueID">The queue to add to.</param>
		/// <param name="chartIDs">The IDs of the charts to add to the queue.</param>
		/// <param name="fromDate">The effective date.</param>
		/// <param name="toDate">The expiration date.</param>
		internal void AddChartsToReviewQueue(
			long reviewQueueID, List<long> chartIDs,
			DateTime fromDate, DateTime toDate) {
			ChartXReviewQueue.Add(this.Session, reviewQueueID, chartIDs, fromDate, toDate);
		}

		/// <summary>
		/// Search charts by the specified fields.
		/// </summary>
		/// <param name="fields">The fields to search on.</param>
		/// <returns>The charts that meet the specified search criteria.</returns>
		internal ChartList SearchCharts(
			IEnumerable<SearchField> fields) {
			ChartList list = new ReviewQueueChartSearch(this.Session).SearchUnassigned(fields);
			// The filter runs after the search, so charts hidden by confidentiality are never
			// offered for adding to a queue.
			MRMConfidentialityHelper.FilterCharts(this.Session, list);
			return list;
		}

		/// <summary>
		/// Get a list of fields to use for a new search.
		/// </summary>
		/// <param name="searchableMetaData">A list of the available search fields.</param>
		/// <returns>A list of fields that can be searched.</returns>

		internal ElementList NewSearch(
			out ChartMetaDataList searchableMetaData) {

			searchableMetaData = ChartMetaData.GetSearchableChartMetaData(
				this.Session.DataSourceName, UIContextType.ReviewQueueAdministration);
			return SearchField.Serialize(
				searchableMetaData.ToSearchFields(this.Session, UIContextType.ReviewQueueAdministration));
		}

		/// <summary>
		/// Add charts to a review queue by AccountNumber.
		/// </summary>
		/// <param name="queueID">The review queue to add them to.</param>
		/// <param name="effectiveDate">The Effective date.</param>
		/// <param name="expirationDate">The Expiration date.</param>
		/// <param name="chartElements">The Chart numbers for adding.</param>
		/// <returns>The charts that were added.</returns>
		internal ChartList ManuallyAddChartsByAccountNumber(
			long queueID,
			DateTime effectiveDate,
			DateTime expirationDate,
			ElementList chartElements) {
			ChartList list = Chart.GetChartsByAccountNumbers(
				this.Session,
				chartElements.Convert<Element, string>(e => Convert.ToString(e["value"])));
			// Filtering before the add means confidential charts are never queued, and only the
			// charts left in the list are returned. Numbers that match no chart are dropped
			// without an error.
			MRMConfidentialityHelper.FilterCharts(this.Session, list);
			// All the charts share one effective date and one expiration date.
			ChartXReviewQueue.Add(
				this.Session,
				queueID,
				list.Convert(c => c.ID).ToList(),
				effectiveDate,
				expirationDate);
			return list;
		}

		/// <summary>
		/// Add charts to a review queue by MRN.
		/// </summary>
		/// <param name="queueID">The review queue to add them to.</param>
		/// <param name="effectiveDate">The Effective date.</param>
		/// <param name="expirationDate">The Expiration date.</param>
		/// <param name="chartElements">The Chart numbers for adding.</param>
		/// <returns>The charts that were added.</returns>
		internal ChartList ManuallyAddChartsByMRN(
			long queueID,
			DateTime effectiveDate,
			DateTime expirationDate,
			ElementList chartElements) {
			ChartList list = Chart.GetChartsByMRN(
				this.Session,
				chartElements.Convert<Element, string>(e => Convert.ToString(e["value"])));
			// Filtering comes before the add, as in the account-number variant.
			MRMConfidentialityHelper.FilterCharts(this.Session, list);
			ChartXReviewQueue.Add(
				this.Session,
				queueID,
				list.Convert(c => c.ID).ToList(),
				effectiveDate,
				expirationDate);
			return list;
		}

		/// <summary>
		/// Add charts to a review queue.
		/// </summary>
		/// <param name="queueID">The review queue to add them to.</param>
		/// <param name="chartElements">The Chart numbers for adding.</param>
		/// <returns>The charts that were added.</returns>
		internal ChartList AddChartsByAccountNumberAndEffectiveDates(
			long queueID,
			ElementList chartElements) {
			ChartList list = Chart.GetChartsByAccountNumbers(
				this.Session,
				chartElements.Convert<Element, string>(e => Convert.ToString(e["value"])));
			MRMConfidentialityHelper.FilterCharts(this.Session, list);
			// Here each chart takes its own dates from the element whose value matched its account
			// number.
			foreach(Chart chart in list) {
				Public.IElement element
					= chartElements.FindByProperty("value", chart.ChartIDNumber)[0];
				DateTime fromDate
					= Convert.ToDateTime(element.Properties["EffectiveDate"]);
				DateTime toDate
					= Convert.ToDateTime(element.Properties["ExpirationDate"]);
				// Charts are added one at a time, not as one batch.
				ChartXReviewQueue.Add(
					this.Session,
					queueID,
					chart.ID,
					fromDate,
					toDate);
			}
			return list;
		}

		/// <summary>
		/// Add charts to a review queue.
		/// </summary>
		/// <param name="queueID">The review queue to add them to.</param>
		/// <param name="chartElements">The Chart numbers for adding.</param>
		/// <returns>The charts that were added.</returns>
		internal ChartList AddChartsByMRNAndEffectiveDates(
			long queueID,
			ElementList chartElements) {
			ChartList list = Chart.GetChartsByMRN(
				this.Session,
				chartElements.Convert<Element, string>(e => Convert.ToString(e["value"])));
			MRMConfidentialityHelper.FilterCharts(this.Session, list);
			foreach(Chart chart in list) {
				Public.IElement element
					= chartElements.FindByProperty("value", chart.MedicalRecordNumber)[0];
				DateTime fromDate
					= Convert.ToDateTime(element.Properties["EffectiveDate"]);
				DateTime toDate
					= Convert.ToDateTime(element.Properties["ExpirationDate"]);
				ChartXReviewQueue.Add(
					this.Session,
					queueID,
					chart.ID,
					fromDate,
					toDate);
			}
			return list;
		}

		/// <summary>
		/// Add a new review queue.
		/// </summary>
		/// <param name="name">The name of the queue to add.</param>
		/// <param name="description">The description to add.</param>
		/// <param name="assignedUsers">The users to assign to this queue.</param>
		/// <param name="docTypeList">The document types to assign.</param>
		/// <returns>The newly created queue.</returns>
		internal ReviewQueue AddReviewQueue(
			string name,
			string description,
			UserList assignedUsers,
			DocumentTypeList docTypeList) {
			return ReviewQueue.AddReviewQueue(this.Session, name, description, assignedUsers, docTypeList);
		}

		/// <summary>
		/// Update the review queue to contain the new users and document types.
		/// </summary>
		/// <param name="queue">The queue that is being saved to.</param>
		/// <param name="assignedUsers">The users to assign.</param>
		/// <param name="assignedDocuments">The doctypes to assign.</param>
		internal void UpdateReviewQueue(
			ReviewQueue queue, UserList assignedUsers, DocumentTypeList assignedDocuments) {
			ReviewQueue.UpdateReviewQueue(this.Session, queue, assignedUsers, assignedDocuments);
		}

		/// <summary>
		/// Delete the queues.
		/// </summary>
		/// <param name="queueIDs">The queues to delete.</param>
		internal void DeleteReviewQueues(
			IEnumerable<long> queueIDs) {
			ReviewQueue.DeleteReviewQueues(this.Session, queueIDs);
		}

		/// <summary>
		/// Remove the charts from the review queue.
		/// </summary>
		/// <param name="queueID">The queue from which charts should be removed.</param>
		/// <param name="chartIDs">The charts to remove.</param>
		internal void RemoveChartsFromReviewQueue(
			long queueID,
			List<long> chartIDs) {
			ChartXReviewQueue.Remove(this.Session, queueID, chartIDs);
		}

		/// <summary>
		/// Get the display columns for the import account number failures.
		/// </summary>
		/// <returns>The static display columns.</returns>
		internal DisplayColumnList GetDisplayColumnsForAddReviewQueueByAccountNumberFailures() {
			return DisplayColumns.GetImportReviewQueueByAccountNumberFailuresColumns(this.Session.DataSourceName);
		}

		/// <summary>
		/// Get the display columns for the import mrn failures.
		/// </summary>
		/// <returns>The static display columns.</returns>
		internal DisplayColumnList GetDisplayColumnsForAddReviewQueueByMRNFailures() {
			return DisplayColumns.GetImportReviewQueueByMRNFailuresColumns(this.Session.DataSourceName);
		}
	}
}
