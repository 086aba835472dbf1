/*
 * Holds one keyed conversion info entry, with each value kept in ModelBase storage under its
 * property's name. Value is always a string, while ValueType and Category are stored as plain ints
 * rather than as enum types, so reading them as an enum needs a cast.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class ConversionInfoModel : ModelBase {
        public ConversionInfoModel() { }
        public ConversionInfoModel(Meldanix.Types.Element e) : base(e) { }
        public string Key {
            get { return GetValue<string>("Key"); }
            set { SetValue("Key", value); }
        }
        public int ValueType {
            get { return GetValue<int>("ValueType"); }
            set { SetValue("ValueType", value); }
        }
        public int Category {
            get { return GetValue<int>("Category"); }
            set { SetValue("Category", value); }
        }
        public string Value {
            get { return GetValue<string>("Value"); }
            set { SetValue("Value", value); }
        }
    }
}
