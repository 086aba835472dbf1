using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using System.Collections.Generic;
using System;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core.MedRec.ChartData
{
	/// <summary>
	/// This class is used in compiling the chart data required for the given chart to save to the database.
	/// This class is for the Discharge Date MedRec chart data. 
	/// </summary>
	class DischargeDate : ChartData
	{
		/// <summary>
		/// Overloaded Constructor that sets the ChartDataProvider class object of the parent ChartData class so that any other
		/// ChartData implementing class can use it when needed for making the data access layer call.
		/// </summary>
		/// <param name="provider">The provider (i.e. container) for required chart data and chart properties.</param>
		internal DischargeDate(ChartDataProvider provider)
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
			// The array is empty when the data access reports no discharge date, and holds one
			// entry otherwise.
			List<string> dischargeDate = new List<string>();
			DateTime value;

			if (ServiceProvider.GetRequiredService<IMedicalChartDataAccess>().GetDischargeDate(
					Provider.Session.DataSourceName, (long)Provider.ChartID, out value))
			{
				// set the value to ignore the time
				DateTime tr = new DateTime(value.Year, value.Month, value.Day);
				// The time of day is dropped and the value is formatted with the current culture,
				// for example 3/14/2021 9:30 becomes 3/14/2021 12:00:00 AM.
				dischargeDate.Add(tr.ToString());
			}

			return dischargeDate.ToArray();
		}

		/// <summary>
		/// Calls the chart data access layer to perform the data retrieval.
		/// </summary>
		/// <returns>Object holding the discharge date value.</returns>
		public override object GetChartDataValue()
		{
			// Unlike the string form, this returns the full value including the time of day.
			var mcda = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();

			// Seeded with the empty time value; the return flag is ignored, so the value returned
			// is whatever the data access leaves in the out parameter.
			DateTime dischargeDateVal = BelviZaEmptyTime.Value;
			mcda.GetDischargeDate(Provider.Session.DataSourceName, (long)Provider.ChartID, out dischargeDateVal);

			return dischargeDateVal;
		}
	}
}
