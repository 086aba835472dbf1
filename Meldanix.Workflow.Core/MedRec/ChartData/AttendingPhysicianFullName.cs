using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core.MedRec.ChartData
{
	/// <summary>
	/// This class is used in compiling the chart data required for the given chart to save to the database.
	/// This class is for the Attending Physician Name MedRec chart data. 
	/// </summary>
	class AttendingPhysicianFullName : ChartData
	{
		/// <summary>
		/// Overloaded Constructor that sets the ChartDataProvider class object of the parent ChartData class so that any other
		/// ChartData implementing class can use it when needed for making the data access layer call.
		/// </summary>
		/// <param name="provider">The provider (i.e. container) for required chart data and chart properties.</param>
		internal AttendingPhysicianFullName(ChartDataProvider provider)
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
			// that an attending physician was found.
			List<string> conditionDesc = new List<string>();
			string value;

			if (ServiceProvider.GetRequiredService<IMedicalChartDataAccess>().GetAttendingPhysicianFullName(
					Provider.Session.DataSourceName, (long)Provider.ChartID, out value))
			{
				// The name is added unmodified; an empty name is later skipped by the comparison
				// loop.
				conditionDesc.Add(value);
			}

			return conditionDesc.ToArray();
		}
	}
}
