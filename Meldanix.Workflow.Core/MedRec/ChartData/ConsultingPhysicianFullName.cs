using Meldanix.Workflow.Data;
using Meldanix.Common.Core;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData
{
	/// <summary>
	/// The class is used in compiling the chart data required for the given chart to save to the database.
	/// This class is for the Consulting Physician Full Name MedRec chart data. 
	/// </summary>
	class ConsultingPhysicianFullName : ChartData
	{
		/// <summary>
		/// Overloaded Constructor that sets the ChartDataProvider class object of the parent ChartData class so that any other
		/// ChartData implementing class can use it when needed for making the data access layer call.
		/// </summary>
		/// <param name="provider">The provider (i.e. container) for required chart data and chart properties.</param>
		internal ConsultingPhysicianFullName(ChartDataProvider provider)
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
			// This item may return several names at once.
			string[] consultingPhysicianFullName;

			// The call's return flag is ignored, so whatever array the data access writes to the
			// out parameter is returned as is.
			ServiceProvider.GetRequiredService<IMedicalChartDataAccess>().GetConsultingPhysicianFullName(
					Provider.Session.DataSourceName, (long)Provider.ChartID, out consultingPhysicianFullName);

			return consultingPhysicianFullName;
		}
	}
}
