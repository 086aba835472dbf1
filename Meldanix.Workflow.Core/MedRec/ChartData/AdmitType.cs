using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core.MedRec.ChartData
{
	/// <summary>
	/// This class is used in compiling the chart data required for the given chart to save to the database.
	/// This class is for the Admit Type MedRec chart data. 
	/// </summary>
	class AdmitType : ChartData
	{
		/// <summary>
		/// Overloaded Constructor that sets the ChartDataProvider class object of the parent ChartData class so that any other
		/// ChartData implementing class can use it when needed for making the data access layer call.
		/// </summary>
		/// <param name="provider">The provider (i.e. container) for required chart data and chart properties.</param>
		internal AdmitType(ChartDataProvider provider)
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
			// The array stays empty when the data access reports no admit type, and never holds
			// more than one entry.
			List<string> admitType = new List<string>();
			string value;

			if (ServiceProvider.GetRequiredService<IMedicalChartDataAccess>().GetAdmitType(
					Provider.Session.DataSourceName, (long)Provider.ChartID, out value))
			{
				// The value is added as returned, so any case or whitespace in it carries into the
				// comparisons.
				admitType.Add(value);
			}

			return admitType.ToArray();
		}
	}
}
