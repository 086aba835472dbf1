using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public class DataObjectUtils {
        public static object ToDataObject { get; set; }
        public static object ToElement(object arg1) { throw new NotImplementedException(); }
        public static object ToElement(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetColumnDataTypes(object arg1) { throw new NotImplementedException(); }
        public static object GetColumnName2OrdinalMap(object arg1) { throw new NotImplementedException(); }
        public static object GetColumnName2OrdinalNameMap(object arg1) { throw new NotImplementedException(); }
        public static object SerializationDefault { get; set; }
    }
}
