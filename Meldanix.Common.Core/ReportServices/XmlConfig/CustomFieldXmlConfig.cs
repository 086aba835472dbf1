using System;
using System.Collections.Generic;
using Meldanix.Common.Core.ReportServices;

namespace Meldanix.Common.Core.ReportServices.XmlConfig {
    public class CustomFieldXmlConfig {
        public CustomFieldXmlConfig() { }
        public CustomFieldXmlConfig(object arg1) { }
        public IEnumerable<CustomFieldInfo> Where(Delegate arg1) { throw new NotImplementedException(); }
        public bool TryGetField(object arg1, object arg2, out object arg3) { throw new NotImplementedException(); }
        public bool Converted { get; set; }
        public string Version { get; set; }
        public void Add(object arg1, object arg2, object arg3, object arg4) { throw new NotImplementedException(); }
        public string Xml { get; set; }
        public void Remove(object arg1) { throw new NotImplementedException(); }
        public object Configuration { get; set; }
        public object GetXmlDocument() { throw new NotImplementedException(); }
        public object ReportingDataSource { get; set; }
    }
}
