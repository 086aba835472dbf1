using Meldanix.Workflow.Data;
using Meldanix.Common.Core;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData
{
	/// <summary>
	/// This class is used in compiling the chart data required for the given chart to save to the database.
	/// This class is for the Diagnose Related Groups MedRec chart data. 
	/// </summary>
	class DiagnosisRelGroups : ChartData
	{
		/// <summary>
		/// OverLoaded constructor that sets the ChartDataProvider class object of the parent ChartData class so that
		/// any other ChartData implementing class can use it when needed for making the 
		/// data access layer call. 
		/// </summary>
		/// <param name="provider">The provider (i.e. container) for required chart data and chart properties.</param>
		internal DiagnosisRelGroups(ChartDataProvider provider)
			: base(provider)
		{
			// Guard.DoNotVerify performs no check; the provider was already dereferenced in the
			// base constructor.
			Guard.DoNotVerify(provider);
		}

		/// <summary>
		/// Calls the chart data access layer to perform the data retrieval.
		/// </summary>
		/// <returns>String value corresponding to the chart data value that is expected to be returned.</returns>
		public override string[] GetChartDataItemValues()
		{
			var mcda = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();

			// A chart can have several related groups, and each group is compared separately by
			// the provider.
			string[] DiagnoseRelatedGroups = null;
			// The call's return value is ignored, so the out array is returned as written by the
			// data access.
			mcda.GetDiagnosisRelatedGroups(Provider.Session.DataSourceName, (long)Provider.ChartID, out DiagnoseRelatedGroups);
			return DiagnoseRelatedGroups;
		}
	}
}
