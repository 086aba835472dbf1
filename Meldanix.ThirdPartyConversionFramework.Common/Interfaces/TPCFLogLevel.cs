/*
 * Diagnostic log severities; Verbose through Fatal rise in value, and Info comes last.
 */
namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public enum TPCFLogLevel
    {
        Verbose,
        Debug,
        Information,
        Warning,
        Error,
        Fatal,
        Info,
    }
}
