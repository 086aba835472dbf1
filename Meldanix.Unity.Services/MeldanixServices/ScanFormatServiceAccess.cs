/*
 * Returns the scan format list through the base GetList helper on the default "Unity" provider.
 * Repeat calls are served from the application's static list cache.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
    #region Using Directives

    #endregion

    internal class ScanFormatServiceAccess : ServiceAccessBase, IScanFormatServiceAccess
    {
        public ScanFormatServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #region IScanFormatServiceAccess Members

        ScanFormatList IScanFormatServiceAccess.GetScanFormats()
        {
            // A cache hit still deserializes the cached raw list, so every call gets a fresh
            // ScanFormatList.
            return this.GetList<ScanFormat, ScanFormatList>("ScanFormat\\GetScanFormats", new ScanFormatDeserializer(Application));
        }

        #endregion
    }
}
