/*
 * Offers three ways to build a select list. A global list comes from XML text. A named list over
 * an XmlDocument takes its items either from static labeled values or from select SQL.
 */
using System.Collections.Generic;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.Structs;

namespace Meldanix.ReportingDashboards.Shared.Providers.SqlQueryEngine {
    /// <summary>Creates the select lists of SQL query configurations.</summary>
    public interface ISelectListProvider {
        ISelectList CreateGlobalSelectList(string xml, string name);
        ISelectList CreateSelectList(XmlDocument xmlDoc, string name, IEnumerable<LabeledValue> staticValues);
        ISelectList CreateSelectList(XmlDocument xmlDoc, string name, string selectSql);
    }
}
