/*
 * Answers whether a product type is licensed for the named data source.
 */
using System;
using Meldanix;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Core {
    public interface ICoreAbsLicenseManager {
        bool IsProductLicensed(string dataSourceName, ProductType productType);
    }
}
