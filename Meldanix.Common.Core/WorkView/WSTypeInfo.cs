/*
 * Describes one type in a tree of type descriptions: its CLR Type, XML node and name, whether it
 * is an array or complex type, its member descriptions and its parent.
 */
using System;
using System.Xml;

namespace Meldanix.Common.Core.WorkView {
    public class WSTypeInfo {
        public bool IsWVRoot { get; set; }
        public Type Type { get; set; }
        public bool IsArray { get; set; }
        public System.Collections.Generic.List<WSTypeInfo> MemberList { get; set; }
        public bool IsComplexType { get; set; }
        public XmlNode XmlNode { get; set; }
        public string Name { get; set; }
        public bool ProcessAsXmlDocument { get; set; }
        public WSTypeInfo ParentType { get; set; }
        public bool IsIn { get; set; }
    }
}
