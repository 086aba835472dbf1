/*
 * Supplies the procedure codes for the provider's chart as chart data, read through
 * IMedicalChartDataAccess.
 */
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData;

internal class ProcedureCode : ChartData
{
    internal ProcedureCode(ChartDataProvider provider) : base(provider)
    {
        Guard.DoNotVerify(provider);
    }

    public override string[] GetChartDataItemValues()
    {
        var dsn = Provider.Session.DataSourceName;
        var chartId = (long)Provider.ChartID;
        var chartpat = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();
        // The whole array from the out parameter is returned as it is, so it can hold several
        // codes, unlike the single-value chart data classes.
        var dataList = chartpat.GetProcedureCodes(dsn, chartId, out var codeArray);
        return codeArray;
    }
}
