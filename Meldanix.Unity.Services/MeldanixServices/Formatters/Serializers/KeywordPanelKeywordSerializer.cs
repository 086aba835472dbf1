/*
 * Serializes a keyword for a keyword panel as an element named after its keyword type. The element
 * carries the type's ID and name, an IsSIKGMember flag, the value as invariant-culture text, and
 * the keyword type's mask, data type, length and related settings. Serialize calls getKeywordValue
 * for the text and then addKeywordTypePropertiesToElement for the type settings. The second call
 * throws for a Specific Currency keyword that has no currency format.
 */
using System;
using System.Globalization;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class KeywordPanelKeywordSerializer : FullSerializer<Keyword>
    {
        /// <summary>
        /// Fixed patterns with invariant culture keep the output independent of the machine's
        /// culture: four-digit year, two-digit month and day, and 24-hour time for DateTime.
        /// </summary>
        private const string DATE_FORMAT = "yyyy-MM-dd";
        private const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        protected override string ElementListName
        {
            get { return "KeywordCollection"; }
        }

        /// <summary>
        /// Set this before calling Serialize; every keyword serialized by this instance gets the
        /// same value.
        /// </summary>
        internal bool IsSIKGMember { get; set; }

        public override Element Serialize(Keyword item)
        {
            var elementProps = new Element(item.KeywordType.Name);
            elementProps.SetProperty("ID", item.KeywordType.ID);
            elementProps.SetProperty("Name", item.KeywordType.Name);
            elementProps.SetProperty("IsSIKGMember", IsSIKGMember);
            elementProps.SetProperty("Value", getKeywordValue(item));
            addKeywordTypePropertiesToElement(item, elementProps);
            return elementProps;
        }

        private static void addKeywordTypePropertiesToElement(Keyword keyword, Element e)
        {
            e["Mask"] = keyword.KeywordType.MaskedString;
            e["DataType"] = keyword.KeywordType.InternalDataType;
            e["DataLength"] = keyword.KeywordType.DataLength;
            // DistributionType and CascadingDataSetID are written as 0 for every keyword.
            e["DistributionType"] = 0;
            e["Static"] = keyword.KeywordType.Static;
            e["KeysetID"] = keyword.KeywordType.KeysetID;
            e["CascadingDataSetID"] = 0;
            if (keyword.KeywordType.DataType == KeywordDataType.SpecificCurrency)
            {
                // The keyword's own currency format takes precedence, and the keyword type's
                // format is the fallback; the call throws only when both are null.
                var format = keyword.CurrencyFormat ?? keyword.KeywordType.CurrencyFormat;
                if (format == null)
                {
                    throw new InvalidOperationException(
                        $"No CurrencyFormat was specified for Specific Currency keyword '{keyword.KeywordType.Name}: {keyword}'.");
                }
                e["CurrencyFormat"] = format.ID;
            }
        }

        private static string getKeywordValue(Keyword keyword)
        {
            // Blank keywords serialize as an empty string, whatever their data type.
            if (keyword.IsBlank)
            {
                return string.Empty;
            }
            switch (keyword.KeywordType.DataType)
            {
                case KeywordDataType.Date:
                    return keyword.DateTimeValue.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
                case KeywordDataType.DateTime:
                    return keyword.DateTimeValue.ToString(DATETIME_FORMAT, CultureInfo.InvariantCulture);
                case KeywordDataType.AlphaNumeric:
                    // Alphanumeric text is upper-cased unless the keyword type is case sensitive;
                    // for example, abc becomes ABC.
                    return keyword.KeywordType.CaseSensitive ? keyword.ToString() : keyword.ToString().ToUpper();
                case KeywordDataType.Currency:
                case KeywordDataType.Numeric20:
                case KeywordDataType.SpecificCurrency:
                    //All of the above use decimal internally
                    return ((decimal)keyword.Value).ToString(CultureInfo.InvariantCulture);
                case KeywordDataType.Numeric9:
                    // These casts unbox Value, so each one succeeds only when the boxed type
                    // matches exactly.
                    return ((long)keyword.Value).ToString(CultureInfo.InvariantCulture);
                case KeywordDataType.FloatingPoint:
                    // Invariant culture keeps a period as the decimal separator, so 1.5 is written
                    // as 1.5 and not 1,5.
                    return ((double)keyword.Value).ToString(CultureInfo.InvariantCulture);
                default:
                    return keyword.ToString();
            }
        }
    }
}
