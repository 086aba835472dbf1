/*
 * Reports whether the Epic integration is licensed.
 */
namespace Meldanix.Epic.ROI.Services
{
    internal interface ILicenseProvider
    {
        bool IsEpicIntegrationLicensed();
    }
}
