/*
 * Supplies the patient's sex for the provider's chart as chart data, read through
 * IMedicalChartDataAccess with the session's data source name.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData;

internal class PatientSex : ChartData
{
    internal PatientSex(ChartDataProvider provider) : base(provider)
    {
        Guard.DoNotVerify(provider);
    }

    public override string[] GetChartDataItemValues()
    {
        var dsn = Provider.Session.DataSourceName;
        var chartId = (long)Provider.ChartID;
        var chartpat = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();
        var dataList = new List<string>();
        if (chartpat.GetPatientSex(dsn, chartId, out var sex))
        {
            // The value from the lookup is turned into text with ToString before it is added.
            dataList.Add(sex.ToString());
        }
        return dataList.ToArray();
    }
}
