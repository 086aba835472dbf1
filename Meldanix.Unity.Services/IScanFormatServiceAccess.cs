/*
 * Returns the full list of scan formats, with no filter.
 */
namespace Meldanix.Unity.Services
{
    internal interface IScanFormatServiceAccess
    {
        ScanFormatList GetScanFormats();
    }
}
