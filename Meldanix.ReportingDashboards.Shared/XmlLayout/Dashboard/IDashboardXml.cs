/*
 * Defines the cloneable root of a dashboard definition, pairing its layout with the dashboard
 * identifier and a version value.
 */
using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;


namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{

    public interface IDashboardXml
    {
        IDashboardXml Clone();

        IDashboardXmlLayout Layout { get; }

        Int64 DashboardID { get; }

        DevExpressVersion DevExpressVersion { get; }


    }

}
