/*
 * Creates property bags: an empty one, or one built from a value dictionary, XML text and a
 * read-only flag.
 */
using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;

namespace Meldanix.ReportingDashboards.Shared.Providers {
    public interface IConfigurationPropertyBagProvider {
        IConfigurationPropertyBag CreateConfigurationPropertyBag();
        IConfigurationPropertyBag CreateConfigurationPropertyBag(Dictionary<string, object> values, string xml, bool isReadOnly);
    }
}
