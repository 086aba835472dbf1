/*
 * Translates between an ElementList and a ConversionOptionalInfo. Reading wraps each element in a
 * ConversionInfoModel and drops any whose key, value, value type or category fails ModelIsValid.
 * It turns the rest into ValidatedConversionInfoValue records, maps the Logging-category ones from
 * key to ValueContainer, and reads CorrelationId from that map. Writing goes the other way for one
 * entry only: CorrelationId becomes a string-typed Logging model whose backing element is the sole
 * member of the new list. No other logging key is read or written here.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.F3;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.PlatterManagement.Core.F3
{
    /// <summary>
    /// This class encapsulates the needed functionality to convert data from Meldanix.Types to local model structures
    /// using Meldanix.Common.Core till we are allowed to use Meldanix.Common.Core from our public interface.
    /// </summary>
    public class ConversionInfoConverter : IConversionInfoConverter
    {
        /// <summary>
        /// Invalid elements are skipped, not reported, so an empty or wholly invalid list yields a
        /// LoggingInfo whose CorrelationId is an empty string.
        /// </summary>
        public ConversionOptionalInfo GetConversionOptionalInfoFromElementList(ElementList elements)
        {
            List<ValidatedConversionInfoValue> validatedConvInfo = ConvertElementList(elements);

            var optionalInfo = new ConversionOptionalInfo()
            {
                LoggingInfo = CreateLoggingInfo(validatedConvInfo)
            };

            return optionalInfo;
        }

        public ElementList GetElementListFromConversionOptionalInfo(ConversionOptionalInfo optionalInfo)
        {
            // The key written here must match the one CreateLoggingInfo reads, or a round trip
            // through both methods would lose the correlation id.
            ElementList el = new ElementList
            {
                ConversionInfoModelCreator.CreateStringValue("CorrelationId", optionalInfo.LoggingInfo.CorrelationId, ConversionInfoCategory.Logging).BackingElement
            };

            return el;
        }

        /// <summary>
        /// Unlike ConversionInfoModelConverter.ModelIsValid, this check also rejects a model whose
        /// Value fails IsNotNullOrEmpty, so an element with an empty value is dropped here.
        /// </summary>
        internal static bool ModelIsValid(ConversionInfoModel model)
        {
            //We're ok if an unknown type shows up. Fallback will be to use a string type
            return model.Key.IsNotNullOrEmpty() && model.Value.IsNotNullOrEmpty() 
                    && Enum.IsDefined(typeof(ConversionInfoValueType), model.ValueType) && Enum.IsDefined(typeof(ConversionInfoCategory), model.Category);
        }

        private static ValidatedConversionInfoValue ConvertValidatedModel(ConversionInfoModel model)
        {
            return new ValidatedConversionInfoValue
            {
                Category = (ConversionInfoCategory)model.Category,
                InfoKey = model.Key,
                InfoValue = model.Value,
                InfoValueType = (ConversionInfoValueType)model.ValueType
            };
        }

        internal static List<ValidatedConversionInfoValue> ConvertElementList(ElementList extraInfoElements)
        {
            return extraInfoElements.Select(e => new ConversionInfoModel(e))
                   .Where(m => ModelIsValid(m))
                   .Select(vm => ConvertValidatedModel(vm)).ToList();
        }

        /// <summary>
        /// A missing CorrelationId, or one stored under a non-string value type, makes
        /// TryReadStringValue return null, which is replaced by an empty string.
        /// </summary>
        internal static LoggingInfo CreateLoggingInfo(List<ValidatedConversionInfoValue> entries)
        {
            var loggingInfoEntries = ValidatedConversionInfoUtility.GetCategoryEntries(ConversionInfoCategory.Logging, entries);

            var loggingInfo = new LoggingInfo
            {
                CorrelationId = ValueContainerReader.TryReadStringValue("CorrelationId", loggingInfoEntries) ?? string.Empty
            };

            return loggingInfo;
        }
    }
}
