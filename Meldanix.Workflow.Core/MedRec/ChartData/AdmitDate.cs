using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using System.Collections.Generic;
using System;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core.MedRec.ChartData
{
	/// <summary>
	/// This class is used in compiling the chart data required for the given chart to save to the database.
	/// This class is for the Admit Date MedRec chart data. 
	/// </summary>
	class AdmitDate : ChartData
	{
		/// <summary>
		/// Overloaded Constructor that sets the ChartDataProvider class object of the parent ChartData class so that any other
		/// ChartData implementing class can use it when needed for making the data access layer call.
		/// </summary>
		/// <param name="provider">The provider (i.e. container) for required chart data and chart properties.</param>
		internal AdmitDate(ChartDataProvider provider)
			: base(provider)
		{
			// Guard.DoNotVerify performs no check; the base constructor has already used the
			// provider to look up the data info.
			Guard.DoNotVerify(provider);
		}

		/// <summary>
		/// Calls the chart data access layer to perform the data retrieval.
		/// </summary>
		/// <returns>String value corresponding to the chart data value that is expected to be returned.</returns>
		public override string[] GetChartDataItemValues()
		{		
			// The array is empty when the data access reports no admit date, and holds one entry
			// otherwise.
			List<string> admitDate = new List<string>();
			DateTime value;

			if (ServiceProvider.GetRequiredService<IMedicalChartDataAccess>().GetAdmitDate(
					Provider.Session.DataSourceName, (long)Provider.ChartID, out value))
			{
				// set the value to ignore the time
				DateTime tr = new DateTime(value.Year, value.Month, value.Day);
				// The time of day is dropped before formatting, so the string uses the current
				// culture and always shows midnight, for example 3/14/2021 9:30 becomes 3/14/2021
				// 12:00:00 AM.
				admitDate.Add(tr.ToString());
			}

			return admitDate.ToArray();
		}

		/// <summary>
		/// Calls the DA layer to perform the data retrieval.
		/// </summary> 
		/// <returns>Object holding the admit date value.</returns>
		public override object GetChartDataValue()
		{
			// Unlike the string form, this returns the full value including the time of day.
			var mcda = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();

			// Seeded with the empty time value; whether that seed survives a failed lookup depends
			// on what the data access writes to the out parameter, and the return flag is ignored
			// here.
			DateTime admitDateVal = BelviZaEmptyTime.Value;
			mcda.GetAdmitDate(Provider.Session.DataSourceName, (long)Provider.ChartID, out admitDateVal);

			return admitDateVal;
		}
	}
}
