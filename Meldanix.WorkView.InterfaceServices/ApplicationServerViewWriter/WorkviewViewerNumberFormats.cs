/*
 * Declares an internal enum of four keys, valued 0 to 3, each named after a
 * System.Globalization.NumberFormatInfo property.
 */
using System.Linq.Expressions;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Localization;
using Meldanix.Logging.Legacy;
using Meldanix.Types;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    internal enum WorkviewViewerNumberFormats
    {
        CurrencyDecimalDigits,
        NumberDecimalDigits,
        PercentDecimalDigits,
        DigitSubstitution
    }
}
