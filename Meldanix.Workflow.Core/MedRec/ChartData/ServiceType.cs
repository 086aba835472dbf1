/*
 * Supplies the service type for the provider's chart as chart data, read through
 * IMedicalChartDataAccess with the session's data source name.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData;

internal class ServiceType : ChartData
{
    internal ServiceType(ChartDataProvider provider) : base(provider)
    {
        Guard.DoNotVerify(provider);
    }

    public override string[] GetChartDataItemValues()
    {
        var dsn = Provider.Session.DataSourceName;
        var chartId = (long)Provider.ChartID;
        var chartpat = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();
        var dataList = new List<string>();
        // The service type is added only when the lookup succeeds, so a failed lookup gives an
        // empty array.
        if (chartpat.GetServiceType(dsn, chartId, out var value))
        {
            dataList.Add(value);
        }
        return dataList.ToArray();
    }
}
