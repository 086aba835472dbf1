using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core.MedRec.ChartData
{
	/// <summary>
	/// This class is used in compiling the chart data required for the given chart to save to the database.
	/// This class is for the Admitting Physician Full Name MedRec chart data. 
	/// </summary>
	class AdmittingPhysicianFullName : ChartData
	{
		/// <summary>
		/// Overloaded Constructor that sets the ChartDataProvider class object of the parent ChartData class so that any other
		/// ChartData implementing class can use it when needed for making the data access layer call.
		/// </summary>
		/// <param name="provider">The provider (i.e. container) for required chart data and chart properties.</param>
		internal AdmittingPhysicianFullName(ChartDataProvider provider)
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
			// The array holds at most one entry, which is only added when the data access reports
			// that an admitting physician was found.
			List<string> conditionDesc = new List<string>();
			string value;

			if (ServiceProvider.GetRequiredService<IMedicalChartDataAccess>().GetAdmittingPhysicianFullName(
					Provider.Session.DataSourceName, (long)Provider.ChartID, out value))
			{
				// The name is passed on untouched; an empty name is later skipped by the
				// comparison loop.
				conditionDesc.Add(value);
			}

			return conditionDesc.ToArray();
		}
	}
}
