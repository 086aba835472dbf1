using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace Meldanix.ReportingDashboards.Shared.Data {
    /// <summary>The ordered columns of report data, found by position or by name.</summary>
    public interface IRDColumnCollection : IList<IRDColumn> {
        IRDColumn this[string columnName] { get; }
        IRDColumn Find(string columnName);
        bool Contains(string columnName);
        PropertyDescriptorCollection GetPropertyDescriptors();
        void WriteXml(XmlWriter writer);
    }
}
