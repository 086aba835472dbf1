using System;
using System.Linq;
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
	using Meldanix.Common.MedicalRecords;
	using Meldanix.Core.Healthcare;
	using System.Collections.Generic;

	/// <summary>
	/// Provide a module to handle the ProxyCompletion functionality.
	/// </summary>
	internal class ProxyCompletionModule : MRMModuleBase {
		protected override Meldanix.Common.Core.Healthcare.UIContextType[] AllowedDisplayColumns => new[] {
			Meldanix.Common.Core.Healthcare.UIContextType.Deficiencies
		};

		internal ProxyCompletionModule(Session session)
			: base(session, MedicalRecordsContextType.ProxyCompletionDeficiency) {
		}

		/// <summary>
		/// Get the deficiencies.
		/// </summary>
		/// <param name="physicianID">If non-zero, only the deficiencies for the passed in physician's ID shall be returned.</param>
		/// <returns>Return deficiencies assigned to the given physicianID</returns>
		internal SearchResultsWrapper<List<IDeficiency>> GetDeficiencies(long physicianID) {
			List<IDeficiency> deficiencies
				= Deficiency.GetDeficienciesForProxyDeficiencyView(this.Session, physicianID);
			// This count is taken before the confidentiality filter removes items from the list in
			// place.
			long initialResultsCount = deficiencies.Count;
			MRMConfidentialityHelper.FilterDeficiencies(
				this.Session,
				deficiencies,
				ConfidentialityFilterType.PatientsChartsandDocuments);

			// The pre-filter count is passed as both the initial and the unfiltered count, so the
			// wrapper never reports truncation for this view. If filtering removed any items, the
			// actual count becomes the filtered count.
			return new SearchResultsWrapper<List<IDeficiency>>(
				initialResultsCount,
				initialResultsCount,
				deficiencies.Count,
				deficiencies);
		}
	}
}
