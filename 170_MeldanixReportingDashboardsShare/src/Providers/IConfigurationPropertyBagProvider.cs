using System;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;

namespace Meldanix.ReportingDashboards.Shared.Providers {
    public interface IConfigurationPropertyBagProvider {
        IConfigurationPropertyBag CreateConfigurationPropertyBag();
    }
}
