/*
 * Supplies the patient type for the provider's chart as chart data, read through
 * IMedicalChartDataAccess with the session's data source name.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData;

internal class PatientType : ChartData
{
    internal PatientType(ChartDataProvider provider) : base(provider)
    {
        Guard.DoNotVerify(provider);
    }

    public override string[] GetChartDataItemValues()
    {
        var dsn = Provider.Session.DataSourceName;
        var chartId = (long)Provider.ChartID;
        var chartpat = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();
        var dataList = new List<string>();
        // The type is added only when the lookup succeeds, so a failed lookup gives an empty
        // array.
        if (chartpat.GetPatientType(dsn, chartId, out var type))
        {
            dataList.Add(type);
        }
        return dataList.ToArray();
    }
}
