using System;

namespace Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag {
    public enum ConfigurationPropertyTypeCode {
        BoolValue = 0,
        DateTimeValue = 1,
        DoubleValue = 2,
        Int64Value = 3,
        StringValue = 4,
        BoolValueList = 5,
        DateTimeValueList = 6,
        DoubleValueList = 7,
        Int64ValueList = 8,
        StringValueList = 9,
        Unknown = 10,
        DateTime = 11,
        DateTimeEnum = 12,
        Double = 13,
        DoubleEnum = 14,
        Int64 = 15,
        Int64Enum = 16,
        Boolean = 17,
        BooleanEnum = 18,
        String = 19,
        StringEnum = 20,
    }
}
