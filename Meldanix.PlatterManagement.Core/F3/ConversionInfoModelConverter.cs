/*
 * Holds the element-list validation and conversion steps, plus a switch that wraps a validated
 * entry's raw string in the ValueContainer subclass matching its value type. Elements are wrapped
 * as ConversionInfoModel, filtered by ModelIsValid, converted field by field with casts back to
 * the enums, and collected into a list.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.F3;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.PlatterManagement.Core.F3
{
    internal static class ConversionInfoModelConverter
    {
        /// <summary>
        /// Accepts an empty or null Value as long as the key passes IsNotNullOrEmpty and both
        /// integers name defined enum members; a ValueType number outside ConversionInfoValueType
        /// causes the entry to be dropped.
        /// </summary>
        public static bool ModelIsValid(ConversionInfoModel model)
        {
            //We're ok if an unknown type shows up. Fallback will be to use a string type
            return model.Key.IsNotNullOrEmpty() && Enum.IsDefined(typeof(ConversionInfoValueType), model.ValueType) && Enum.IsDefined(typeof(ConversionInfoCategory), model.Category);
        }

        /// <summary>
        /// Call only after ModelIsValid has passed, since these casts do not check that the
        /// integers are defined enum members.
        /// </summary>
        public static ValidatedConversionInfoValue ConvertValidatedModel(ConversionInfoModel model)
        {
            return new ValidatedConversionInfoValue
            {
                Category = (ConversionInfoCategory)model.Category,
                InfoKey = model.Key,
                InfoValue = model.Value,
                InfoValueType = (ConversionInfoValueType)model.ValueType
            };
        }

        public static List<ValidatedConversionInfoValue> ConvertElementList(ElementList extraInfoElements)
        {
            return extraInfoElements.Select(e => new ConversionInfoModel(e))
                   .Where(m => ModelIsValid(m))
                   .Select(vm => ConvertValidatedModel(vm)).ToList();
        }

        /// <summary>
        /// Gives the same mapping as ValidatedConversionInfoUtility.ConvertToValueContainer, and
        /// any defined type without its own case falls to the string container; no parsing happens
        /// here.
        /// </summary>
        public static ValueContainer ConvertToParsingType(ValidatedConversionInfoValue infoValue)
        {
            var valueStr = infoValue.InfoValue;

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
