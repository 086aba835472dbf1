using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.Facade {
	using System.Linq;
	using Meldanix.Core.MedicalRecords.Serialization;

	/// <summary>
	/// Provide a module to handle pre-analysis functionality.
	/// </summary>
	internal class PreAnalysisModule : MRMModuleBase {
		internal PreAnalysisModule(Session session)
			: base(session, Meldanix.Common.MedicalRecords.MedicalRecordsContextType.PreAnalysis) {
		}

		/// <summary>
		/// Specify the display columns that this module supports.
		/// </summary>
		protected override Meldanix.Common.Core.Healthcare.UIContextType[] AllowedDisplayColumns => new[] {
			Meldanix.Common.Core.Healthcare.UIContextType.PreAnalysis ,
			Meldanix.Common.Core.Healthcare.UIContextType.PreAnalysisDocumentList
		};

		/// <summary>
		/// Get a list of charts based on the account number.
		/// </summary>
		/// <param name="accountNumber">The account number to search.</param>
		/// <param name="state">The pre-analysis state.</param>
		/// <returns>The list of charts found by the account number.</returns>
		internal ChartList GetCharts(
			string accountNumber,
			out AnalysisChartSerializerState state) {
			// The IDs of the charts found are kept in the serializer state so that later steps can
			// tell which charts this search returned.
			ChartList charts = Chart.GetChartsForPreanalysis(this.Session, accountNumber);
			var previousIDs = charts.Convert(c => c.ID).ToList();
			state = new AnalysisChartSerializerState(this.Session, previousIDs);
			return charts;
		}
	}
}
