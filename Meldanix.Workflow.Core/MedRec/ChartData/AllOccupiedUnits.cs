using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core.MedRec.ChartData
{
	/// <summary>
	/// This class is used in compiling the chart data required for the given chart to save to the database.
	/// This class is for the All Occupied Units MedRec chart data. 
	/// </summary>
	class AllOccupiedUnits : ChartData
	{
		/// <summary>
		/// Overloaded Constructor that sets the ChartDataProvider class object of the parent ChartData class so that any other
		/// ChartData implementing class can use it when needed for making the data access layer call.
		/// </summary>
		/// <param name="provider">The provider (i.e. container) for required chart data and chart properties.</param>
		internal AllOccupiedUnits(ChartDataProvider provider)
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
			// This item can yield several values, one per occupied unit name, unlike the
			// single-value items.
			var chartDataAccess = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();
			string[] OccupiedEntities = null;
			
			// Get all occupied entities
			chartDataAccess.GetAllOccupiedMedUnitNames(Provider.Session.DataSourceName, (long)Provider.ChartID, out OccupiedEntities);

			return OccupiedEntities;
		}
	}
}
