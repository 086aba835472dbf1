using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class ConversionInfoModel {
        public ConversionInfoModel() { }
        public ConversionInfoModel(object arg1) { }
        public object Key { get; set; }
        public object ValueType { get; set; }
        public object Category { get; set; }
        public object Value { get; set; }
    }
}
