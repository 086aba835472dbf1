using System;
using System.Collections.Generic;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;

namespace Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag {
    public interface IConfigurationPropertyBag {
        IConfigurationPropertyBag Configuration { get; set; }
        XmlDocument GetXmlDocument(string defaultXml = null);
        bool TryGetApprovalPath(object arg1, out object arg2);
        bool TryGetApprovalRule(object arg1, out object arg2);
        string OrderedApprovalPaths { get; set; }
        string Xml { get; set; }
        IEnumerable<IDataProviderInputColumn> DataProvider { get; set; }
        object ReportingDataSource { get; set; }
        bool Get(object arg1, object arg2);
        object GetList(object arg1, object arg2);
        bool ContainsKey(string key);
        bool Remove(string key);
        object DisplayColumns { get; set; }
        IParameterDefinition FindInputParameter(object arg1);
        object Where(Delegate arg1);
    }
}
