/*
 * Builds a conversion service client for the given server URL.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3ServiceClientFactory
    {
        IF3ServiceClient GetF3ServiceClient(string conversionServerUrl);
    }
}
