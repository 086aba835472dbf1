using System;
using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;

namespace Meldanix.ReportingDashboards.Shared.Providers.SqlQueryEngine {
    public interface ISqlQueryXmlConfigProvider {
        ISqlQueryXmlConfig CreateSqlQueryXmlConfig(string xmlDoc);
    }
}
