using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class ConversionInfoModel {
        public ConversionInfoModel() { }
        public ConversionInfoModel(object arg1) { }
        public string Key { get; set; }
        public int ValueType { get; set; }
        public int Category { get; set; }
        public string Value { get; set; }
    }
}
