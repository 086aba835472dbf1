using System;

namespace Meldanix.Common.Core.ReportServices {
    public class CustomFieldInfo {
        public object ParameterType { get; set; }
        public long ID { get; set; }
        public object DefaultValue { get; set; }
        public bool IsParameterRequired { get; set; }
        public bool AllowMultiples { get; set; }
        public object DataType { get; set; }
        public object Source { get; set; }
        public string Name { get; set; }
    }
}
