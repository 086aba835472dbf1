/*
 * Turns validated conversion info entries into typed containers. GetCategoryEntries filters a list
 * to one category and keys each entry's container by its InfoKey. ConvertToValueContainer picks
 * the container class from the entry's value type and leaves parsing to the container.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.PlatterManagement.Core.F3
{
    internal static class ValidatedConversionInfoUtility
    {
        /// <summary>
        /// Returns a mapping of keys to ValueContainer's for the specified category
        /// </summary>
        internal static Dictionary<string, ValueContainer> GetCategoryEntries(ConversionInfoCategory category, List<ValidatedConversionInfoValue> entries)
        {
            // ToDictionary throws ArgumentException if two entries of the category share a key; an
            // empty list, or one with no entries of the category, gives an empty dictionary.
            return entries.Where(e => e.Category == category)
                         .Select(e => new KeyValuePair<string, ValueContainer>(e.InfoKey, ConvertToValueContainer(e)))
                         .ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        internal static ValueContainer ConvertToValueContainer(ValidatedConversionInfoValue infoValue)
        {
            var valueStr = infoValue.InfoValue;

            // Only the tag decides the container and the text is not checked here, so a bad number
            // surfaces later as null from TryGetValue.
            switch (infoValue.InfoValueType)
            {
                case ConversionInfoValueType.String:
                    return new StringValueContainer(valueStr);
                case ConversionInfoValueType.Boolean:
                    return new BooleanValueContainer(valueStr);
                case ConversionInfoValueType.Int8:
                    return new Int8ValueContainer(valueStr);
                case ConversionInfoValueType.Int16:
                    return new Int16ValueContainer(valueStr);
                case ConversionInfoValueType.Int32:
                    return new Int32ValueContainer(valueStr);
                case ConversionInfoValueType.Int64:
                    return new Int64ValueContainer(valueStr);
                default:
                    return new StringValueContainer(valueStr);
            }
        }
    }
}
