/*
 * Serializes a keyword as a Keyword element carrying its keyword type ID and blank flag, plus one
 * value property chosen by the keyword type's data type when the keyword is not blank. Dates
 * travel as epoch numbers, numbers in their native types, and currency amounts together with their
 * currency format ID. Numeric9 and Numeric20 keywords send the masked text instead of the number
 * when their type has a mask and the masked value is non-empty.
 */
using System;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class KeywordSerializer : FullSerializer<Keyword>
    {
        protected override string ElementListName { get { return "KeywordCollection"; } }

        public override Meldanix.Types.Element Serialize(Keyword item)
        {
            var keywordElement = new Meldanix.Types.Element("Keyword");
            keywordElement.SetProperty("KeywordType", item.KeywordTypeID);
            keywordElement.SetProperty("IsBlank", item.IsBlank);

            // Blank keywords carry only KeywordType and IsBlank, with no value property.
            if (!item.IsBlank)
            {
                // A data type not listed in this switch writes no value property at all.
                switch (item.KeywordType.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                        string alphaNumValue = item.AlphaNumericValue;
                        keywordElement.SetProperty("AlphaNumValue", alphaNumValue);
                        break;
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        // Date and DateTime both use DateTimeValue converted to an epoch number,
                        // so both data types produce the same DateTimeValue property.
                        long dateTimeValue = Public.Utility.DateTimeToEpoch(item.DateTimeValue);
                        keywordElement.SetProperty("DateTimeValue", dateTimeValue);
                        break;
                    case KeywordDataType.FloatingPoint:
                        double floatValue = item.FloatingPointValue;
                        keywordElement.SetProperty("FloatValue", floatValue);
                        break;
                    case KeywordDataType.Numeric20:
                        // When the mask value is written, the element holds MaskValue and no
                        // DecimalValue.
                        if (TryAddMaskValueToElement(item, keywordElement))
                            break;

                        decimal decimalValue = item.Numeric20Value;
                        keywordElement.SetProperty("DecimalValue", decimalValue);
                        break;
                    case KeywordDataType.Numeric9:
                        if (TryAddMaskValueToElement(item, keywordElement))
                            break;

                        long smallNumValue = item.Numeric9Value;
                        keywordElement.SetProperty("SmallNumValue", smallNumValue);
                        break;
                    case KeywordDataType.Currency:
                    case KeywordDataType.SpecificCurrency:
                        decimal currencyValue = item.CurrencyValue;
                        keywordElement.SetProperty("DecimalValue", currencyValue);
                        // Currency and SpecificCurrency both write the currency format ID
                        // alongside the amount.
                        keywordElement.SetProperty("CurrencyFormat", item.CurrencyFormatID);
                        break;
                }
            }
            return keywordElement;
        }

        private bool TryAddMaskValueToElement(Keyword item, Meldanix.Types.Element element)
        {
            // Returns true only when the type has a mask and the masked value is non-empty; for
            // example, a masked type with an empty MaskedValue returns false, and the caller
            // writes the plain number.
            if (item.KeywordType.HasMask && !string.IsNullOrEmpty(item.MaskedValue))
            {
                element.SetProperty("MaskValue", item.MaskedValue);
                return true;
            }

            return false;
        }
    }
}
