/*
 * A single string, "ScanFormat\" plus the field name.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class ScanFormat
        {
            public const string GetScanFormats = "ScanFormat\\GetScanFormats";
        }
    }
}
