using System;
using System.Xml;

namespace Meldanix.Common.Core.WorkView {
    public class WSTypeInfo {
        public bool IsWVRoot { get; set; }
        public object Type { get; set; }
        public bool IsArray { get; set; }
        public object MemberList { get; set; }
        public bool IsComplexType { get; set; }
        public XmlNode XmlNode { get; set; }
        public string Name { get; set; }
        public bool ProcessAsXmlDocument { get; set; }
        public object ParentType { get; set; }
    }
}
