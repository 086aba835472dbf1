using System.Globalization;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Writes and reads amounts in a currency format, whichever class holds the format (the
    /// core's, the configuration repository's, the keyword panel's).
    /// </summary>
    public static class CurrencyFormatUtility
    {
        /// <summary>The ID of the default currency format, the one a keyword type without its own uses.</summary>
        public const long DefaultCurrencyFormatID = 0;

        /// <summary>
        /// The default currency format: the current culture's currency.
        /// </summary>
        public static ICurrencyFormat GetDefault()
        {
            return new DefaultCurrencyFormat(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The number format of a currency format: its symbols and digits, with the symbol and the
        /// minus sign placed as the currency mask says.
        /// </summary>
        public static NumberFormatInfo GetNumberFormatInfo(ICurrencyFormat format)
        {
            var info = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            CurrencyFlags mask = format.CurrencyMask;
            bool symbolAfter = (mask & CurrencyFlags.SymbolAfter) != 0;
            bool space = (mask & CurrencyFlags.Whitespace) != 0;
            info.CurrencySymbol = (mask & CurrencyFlags.CurrencySymbol) != 0 ? format.CurrencySymbol ?? string.Empty : string.Empty;
            info.CurrencyDecimalDigits = (int)format.DecimalPlaces;
            info.CurrencyDecimalSeparator = string.IsNullOrEmpty(format.DecimalSymbol) ? "." : format.DecimalSymbol;
            info.CurrencyGroupSeparator = (mask & CurrencyFlags.GroupSeparator) != 0 ? format.GroupingSymbol ?? string.Empty : string.Empty;
            info.CurrencyGroupSizes = new[] { format.GroupingDigits > 0 ? (int)format.GroupingDigits : 3 };
            info.CurrencyPositivePattern = symbolAfter ? (space ? 3 : 1) : (space ? 2 : 0);
            if ((mask & CurrencyFlags.MinusSign) != 0)
            {
                info.CurrencyNegativePattern = symbolAfter ? (space ? 8 : 5) : (space ? 9 : 1);
            }
            else
            {
                info.CurrencyNegativePattern = symbolAfter ? (space ? 15 : 4) : (space ? 14 : 0);
            }
            return info;
        }

        /// <summary>The amount written in the currency format.</summary>
        public static string GetString(ICurrencyFormat format, decimal amount)
        {
            return amount.ToString("C", format.CurrencyFormatInfo);
        }

        /// <summary>
        /// Reads an amount written in the currency format (symbol, separators and sign as it
        /// writes them).
        /// </summary>
        public static LocalizedStringParseResult TryParseLocalizedString(this ICurrencyFormat format, string value, out decimal amount)
        {
            return decimal.TryParse(value, NumberStyles.Currency, format.CurrencyFormatInfo, out amount)
                ? LocalizedStringParseResult.Success
                : LocalizedStringParseResult.Failure;
        }

        /// <summary>
        /// The culture's currency as a currency format, under the default format ID.
        /// </summary>
        private sealed class DefaultCurrencyFormat : ICurrencyFormat
        {
            private readonly NumberFormatInfo _info;
            private readonly string _isoCurrencyName;

            public DefaultCurrencyFormat(CultureInfo culture)
            {
                _info = (NumberFormatInfo)culture.NumberFormat.Clone();
                _isoCurrencyName = culture.IsNeutralCulture || culture.LCID == CultureInfo.InvariantCulture.LCID
                    ? string.Empty
                    : new RegionInfo(culture.LCID).ISOCurrencySymbol;
            }

            public long ID { get { return DefaultCurrencyFormatID; } }
            public long CurrencyFormatId { get { return DefaultCurrencyFormatID; } }
            public string CurrencyName { get { return _isoCurrencyName; } }
            public long DecimalPlaces { get { return _info.CurrencyDecimalDigits; } }
            public long GroupingDigits { get { return _info.CurrencyGroupSizes.Length > 0 ? _info.CurrencyGroupSizes[0] : 0; } }
            public string DecimalSymbol { get { return _info.CurrencyDecimalSeparator; } }
            public string GroupingSymbol { get { return _info.CurrencyGroupSeparator; } }
            public string CurrencySymbol { get { return _info.CurrencySymbol; } }
            public long InUse { get { return 1; } }
            public string IsoCurrencyName { get { return _isoCurrencyName; } }
            public NumberFormatInfo CurrencyFormatInfo { get { return _info; } }

            public CurrencyFlags CurrencyMask
            {
                get
                {
                    // Positive patterns: 0 "$n", 1 "n$", 2 "$ n", 3 "n $".
                    CurrencyFlags mask = CurrencyFlags.CurrencySymbol | CurrencyFlags.GroupSeparator;
                    if (_info.CurrencyPositivePattern == 1 || _info.CurrencyPositivePattern == 3)
                    {
                        mask |= CurrencyFlags.SymbolAfter;
                    }
                    if (_info.CurrencyPositivePattern >= 2)
                    {
                        mask |= CurrencyFlags.Whitespace;
                    }
                    // Negative patterns 0, 4, 14 and 15 are the parenthesized ones.
                    int negative = _info.CurrencyNegativePattern;
                    if (negative != 0 && negative != 4 && negative != 14 && negative != 15)
                    {
                        mask |= CurrencyFlags.MinusSign;
                    }
                    return mask;
                }
            }
        }
    }
}
