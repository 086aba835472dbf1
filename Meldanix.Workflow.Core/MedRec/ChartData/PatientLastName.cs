/*
 * Supplies the patient's last name for the provider's chart as chart data, read through
 * IMedicalChartDataAccess with the session's data source name.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData;

internal class PatientLastName : ChartData
{
    internal PatientLastName(ChartDataProvider provider) : base(provider)
    {
        Guard.DoNotVerify(provider);
    }

    public override string[] GetChartDataItemValues()
    {
        var dsn = Provider.Session.DataSourceName;
        var chartId = (long)Provider.ChartID;
        var chartpat = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();
        var dataList = new List<string>();
        // The array holds the name only on a successful lookup and is empty otherwise.
        if (chartpat.GetPatientLastName(dsn, chartId, out var lastName))
        {
            dataList.Add(lastName);
        }
        return dataList.ToArray();
    }
}
