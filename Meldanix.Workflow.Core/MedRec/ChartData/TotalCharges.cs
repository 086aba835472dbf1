/*
 * Supplies the total charges for the provider's chart as chart data, read through
 * IMedicalChartDataAccess with the session's data source name.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData;

internal class TotalCharges : ChartData
{
#region constructors

    internal TotalCharges(ChartDataProvider provider) : base(provider)
    {
        Guard.DoNotVerify(provider);
    }

#endregion constructors

    public override string[] GetChartDataItemValues()
    {
        var dsn = Provider.Session.DataSourceName;
        var chartId = (long)Provider.ChartID;
        var chartpat = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();
        var dataList = new List<string>();
        if (chartpat.GetTotalCharges(dsn, chartId, out var charges))
        {
            // ToString on the looked-up value gives the text that is returned, and it is added
            // only when the lookup succeeds.
            dataList.Add(charges.ToString());
        }
        return dataList.ToArray();
    }
}
