using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.Core.Services;

namespace Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag {
    public interface IConfigurationPropertyBag : IEnumerable<KeyValuePair<string, object>> {
        XmlDocument GetXmlDocument(string defaultXml = null);
        string Xml { get; set; }
        object this[string key] { get; set; }
        bool ContainsKey(string key);
        bool Remove(string key);
        // Copies every property into the other bag (the query engines copy a configuration so).
        void CopyTo(IConfigurationPropertyBag other);
        // A read-only view sharing this bag's values.
        IConfigurationPropertyBag AsReadOnly();
    }
}
