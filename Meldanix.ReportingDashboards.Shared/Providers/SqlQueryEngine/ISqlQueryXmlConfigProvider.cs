/*
 * Builds an ISqlQueryXmlConfig from XML given either as a string or as an XmlDocument.
 */
using System;
using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;

namespace Meldanix.ReportingDashboards.Shared.Providers.SqlQueryEngine {
    public interface ISqlQueryXmlConfigProvider {
        ISqlQueryXmlConfig CreateSqlQueryXmlConfig(string xmlDoc);

        ISqlQueryXmlConfig CreateSqlQueryXmlConfig(System.Xml.XmlDocument xmlDoc);
    }
}
