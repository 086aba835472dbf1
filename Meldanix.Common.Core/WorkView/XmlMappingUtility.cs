using System;

namespace Meldanix.Common.Core.WorkView {
    public class XmlMappingUtility {
        public object ResolvedMaxReceivedMessageSize { get; set; }
        public static object GetInputAttributeIDs(object arg1) { throw new NotImplementedException(); }
        public static object ProcessInputAndRefMappings(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object EmbeddedWcfProperties(object arg1) { throw new NotImplementedException(); }
        public static object EncodeString(object arg1) { throw new NotImplementedException(); }
        public static object DecodeString(object arg1) { throw new NotImplementedException(); }
        public static object GetMethodElement(object arg1) { throw new NotImplementedException(); }
        public static object EnsureXmlStructure(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object TryLoadXml(object arg1, out object arg2) { throw new NotImplementedException(); }
        public static WSTypeInfo GetTypeInfo(object arg1, object arg2, string arg3) { throw new NotImplementedException(); }
        public static object GetXsdAssemblyAndRoot(object arg1) { throw new NotImplementedException(); }
        public static object GetParameterInfoList(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetValue(object arg1) { throw new NotImplementedException(); }
    }
}
