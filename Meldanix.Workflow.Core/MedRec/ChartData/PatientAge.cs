/*
 * Supplies the patient's age in whole years as chart data. It reads the date of birth for the
 * provider's chart through IMedicalChartDataAccess and returns one string, or an empty array when
 * no date of birth is found.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.MedRec.ChartData;

internal class PatientAge : ChartData
{
    internal PatientAge(ChartDataProvider provider) : base(provider)
    {
        Guard.DoNotVerify(provider);
    }

    public override string[] GetChartDataItemValues()
    {
        var dsn = Provider.Session.DataSourceName;
        var chartId = (long)Provider.ChartID;
        var chartpat = ServiceProvider.GetRequiredService<IMedicalChartDataAccess>();
        var dataList = new List<string>();
        if (chartpat.GetPatientDOB(dsn, chartId, out var fulldob))
        {
            var age = CalcAge(fulldob);
            dataList.Add(age.ToString());
        }
        return dataList.ToArray();
    }

    private int CalcAge(DateTime fulldob)
    {
        var age = 0;
        // Today and the birthday rebuilt from year, month and day both have no time of day, so
        // every comparison is by date only.
        var today = DateTime.Today;
        //Calculate the age.  
        var birthday = new DateTime(fulldob.Year, fulldob!.Month, fulldob.Day);
        // AddYears clamps the day, so a 29 February birthday falls on 28 February in a non-leap
        // year.
        var birthdayThisYear = birthday.AddYears(today.Year - birthday.Year);
        // A birth date of today or later leaves the age at 0.
        if (today > birthday)
        {
            age = today.Year - birthday.Year;
            // Example: a birth year 24 years back whose birthday is still ahead this year gives 24
            // - 1 = 23.
            if (birthdayThisYear > today)
            {
                age = age - 1;
            }
        }
        return age;
    }
}
