/*
 * Declares an internal enum of eighteen keys, valued 0 to 17, each named after a
 * System.Globalization.NumberFormatInfo property. On that class the three GroupSizes properties
 * are int arrays and NativeDigits is a string array; the rest are single strings.
 */
using System.Linq.Expressions;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Localization;
using Meldanix.Logging.Legacy;
using Meldanix.Types;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    internal enum WorkviewViewerNumberFormatsAsStrings
    {
        CurrencyDecimalSeparator,
        CurrencyGroupSeparator,
        CurrencyGroupSizes,
        CurrencySymbol,
        NaNSymbol,
        NativeDigits,
        NegativeInfinitySymbol,
        NegativeSign,
        NumberDecimalSeparator,
        NumberGroupSeparator,
        NumberGroupSizes,
        PercentDecimalSeparator,
        PercentGroupSeparator,
        PercentGroupSizes,
        PercentSymbol,
        PerMilleSymbol,
        PositiveInfinitySymbol,
        PositiveSign
    }
}
