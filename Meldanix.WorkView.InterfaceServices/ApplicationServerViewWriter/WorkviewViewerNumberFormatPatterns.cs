/*
 * Declares an internal enum of five keys, named for number, currency and percent sign patterns and
 * valued 0 to 4 in declaration order.
 */
using System.Linq.Expressions;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Localization;
using Meldanix.Logging.Legacy;
using Meldanix.Types;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    internal enum WorkviewViewerNumberFormatPatterns
    {
        NumericNegativePattern,
        CurrencyPositivePattern,
        CurrencyNegativePattern,
        PercentPositivePattern,
        PercentNegativePattern
    }
}
