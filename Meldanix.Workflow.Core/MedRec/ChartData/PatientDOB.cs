/*
 * Supplies the patient's date of birth for the provider's chart in two forms. One is a one-element
 * string array, which is empty when the lookup reports no date. The other is the DateTime value
 * boxed as an object.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData;

internal class PatientDOB : ChartData
{
    internal PatientDOB(ChartDataProvider provider) : base(provider)
    {
        Guard.DoNotVerify(provider);
    }

    public override string[] GetChartDataItemValues()
    {
        var dsn = Provider.Session.DataSourceName;
        var chartId = (long)Provider.ChartID;
        var chartpat = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();
        var dataList = new List<string>();
        if (chartpat.GetPatientDOB(dsn, chartId, out var dob))
        {
            // Rebuilding the date from year, month and day drops any time of day, so ToString
            // shows midnight in the current culture's format.
            var dtFull = new DateTime(dob.Year, dob.Month, dob.Day);
            dataList.Add(dtFull.ToString());
        }
        return dataList.ToArray();
    }

    public override object GetChartDataValue()
    {
        var dsn = Provider.Session.DataSourceName;
        var chartId = (long)Provider.ChartID;
        var chartpat = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();
        var dataItem = chartpat.GetPatientDOB(dsn, chartId, out var dob);
        // A DateTime is returned here rather than text, unlike the string values above.
        return dob;
    }
}
