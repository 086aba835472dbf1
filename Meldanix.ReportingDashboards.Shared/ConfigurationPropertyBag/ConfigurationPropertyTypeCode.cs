/*
 * Defines the value types a configuration property can hold. Codes 0 to 4 are the five scalar
 * kinds, 5 to 9 are their list forms in the same order, and 10 is Unknown. Every later member is
 * an alias for one of these codes.
 */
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
        // The service's and the data providers' names for the same codes.
        DateTime = DateTimeValue,
        /// <summary>
        /// Each alias has the same value as its target, so Enum.ToString may return either name.
        /// Compare these values, not their names.
        /// </summary>
        DateTimeEnum = DateTimeValueList,
        Double = DoubleValue,
        DoubleEnum = DoubleValueList,
        Int64 = Int64Value,
        Int64Enum = Int64ValueList,
        Boolean = BoolValue,
        BooleanEnum = BoolValueList,
        String = StringValue,
        StringEnum = StringValueList,
        BoolList = BoolValueList,
        BooleanType = BoolValue,
        DateTimeList = DateTimeValueList,
        DateTimeType = DateTimeValue,
        DoubleList = DoubleValueList,
        DoubleType = DoubleValue,
        IntegerList = Int64ValueList,
        IntegerType = Int64Value,
        StringList = StringValueList,
        StringType = StringValue,
    }
}
