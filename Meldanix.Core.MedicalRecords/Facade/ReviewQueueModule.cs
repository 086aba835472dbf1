using System;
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
	using System.Collections.Generic;
	using Meldanix.Common.Core.Healthcare;
	using Meldanix.Common.MedicalRecords;
	using Meldanix.Core.Healthcare;

	/// <summary>
	/// Provide a module to handle the Review Queue functionality.
	/// </summary>
	internal class ReviewQueueModule : MRMModuleBase {
		protected override UIContextType[] AllowedDisplayColumns => new[] {
			UIContextType.ReviewQueueList
		};

		internal ReviewQueueModule(Session session)
			: base(session, MedicalRecordsContextType.ReviewQueue) {

		}

		/// <summary>
		/// Mark the charts as completed review for the user with the specified queueID.
		/// </summary>
		/// <param name="queueID">The queue ID used to mark the chart as completed.</param>
		/// <param name="chartID">The chart ID to mark as completed.</param>
		internal void MarkAsComplete(long queueID, long chartID) {
			ReviewQueueChart.MarkAsComplete(this.Session, queueID, chartID);
		}

		/// <summary>
		/// Get the charts associated with a specific queueID for the current user.
		/// </summary>
		/// <param name="queueID">The queueID to use to get the charts.</param>
		/// <returns>The charts found for the specified queueID.</returns>
		internal ChartList GetChartsForQueueID(long queueID) {
			// The charts come from the current reviewer's view of the queue and are then filtered
			// in place for confidentiality.
			ChartList list = ReviewQueueChart.GetChartsForReviewer(this.Session, queueID);
			MRMConfidentialityHelper.FilterCharts(this.Session, list);
			return list;
		}

		/// <summary>
		/// Get the deficiencies filtered by doctypes.
		/// </summary>
		/// <param name="chartID">The chart to get deficiencies for.</param>
		/// <param name="reviewQueueID">The reviewQueueID used to get the doctypes for filtering.</param>
		/// <param name="chart">The chart.</param>
		/// <returns>The list of filtered deficiencies.</returns>
		internal List<IDeficiency> GetDeficienciesWithHeaders(long chartID, long reviewQueueID,
			out Chart chart) {
			// The chart is loaded with the ReviewQueue privilege, and the chart object is passed
			// back to the caller through the out parameter.
			chart = Chart.GetChart(this.Session, Meldanix.Common.Core.MedicalRecordsPrivilegeType.ReviewQueue, chartID);
			var deficiencies = chart.GetNonHistoricalDeficiencies();
			DocumentTypeList documentTypes = ReviewQueuexDocType.GetDocumentTypes(this.Session, reviewQueueID);
			// The filter changes the list in place, keeping only deficiencies allowed by the
			// queue's document types.
			deficiencies.FilterReviewQueue(documentTypes);
			return deficiencies;
		}
	}
}
