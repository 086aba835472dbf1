/*
 * Builds ConversionInfoModel instances from typed values, storing the value as its ToString text
 * and the value type and category as integers. Each public creator fixes the
 * ConversionInfoValueType that later tells readers which ValueContainer should parse the text.
 */
using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.PlatterManagement.Core.F3
{
    internal static class ConversionInfoModelCreator
    {
        internal static ConversionInfoModel CreateStringValue(string key, string val, ConversionInfoCategory category)
        {
            return CreateInfoModel(key, val, ConversionInfoValueType.String, category);
        }

        internal static ConversionInfoModel CreateBooleanValue(string key, bool val, ConversionInfoCategory category)
        {
            // bool.ToString yields "True" or "False", which BooleanValueContainer reads back with
            // bool.TryParse.
            return CreateInfoModel(key, val.ToString(), ConversionInfoValueType.Boolean, category);
        }

        internal static ConversionInfoModel CreateInt8Value(string key, byte val, ConversionInfoCategory category)
        {
            // The Int8 tag is paired with an unsigned byte, so the text is always in 0 to 255; for
            // example 200 becomes "200".
            return CreateInfoModel(key, val.ToString(), ConversionInfoValueType.Int8, category);
        }

        internal static ConversionInfoModel CreateInt16Value(string key, short val, ConversionInfoCategory category)
        {
            return CreateInfoModel(key, val.ToString(), ConversionInfoValueType.Int16, category);
        }

        internal static ConversionInfoModel CreateInt32Value(string key, int val, ConversionInfoCategory category)
        {
            return CreateInfoModel(key, val.ToString(), ConversionInfoValueType.Int32, category);
        }

        internal static ConversionInfoModel CreateInt64Value(string key, long val, ConversionInfoCategory category)
        {
            return CreateInfoModel(key, val.ToString(), ConversionInfoValueType.Int64, category);
        }

        /// <summary>
        /// Enums are cast to int here and cast back in the converters, so both sides must use the
        /// same enum definitions.
        /// </summary>
        private static ConversionInfoModel CreateInfoModel(string key, string val, ConversionInfoValueType infoValueType, ConversionInfoCategory infoCategory)
        {
            return new ConversionInfoModel
            {
                Category = (int)infoCategory,
                Key = key,
                Value = val,
                ValueType = (int)infoValueType
            };
        }
    }
}
