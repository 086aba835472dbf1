namespace Meldanix.Controls.Web.AppEnabler
{
    /// <summary>
    /// The codes the Application Enabler sends with its License\AcquireLicense request to the
    /// service layer: which licence it asks for on document launch. The service layer decides;
    /// a request it refuses leaves the control unlicensed.
    /// </summary>
    public static class LicenseService
    {
        public enum LicenseTypeCode : long
        {
            Client = 1,
        }

        public enum LicenseSubTypeCode : long
        {
            None = 0,
        }

        public enum LicenseServiceCode : long
        {
            DtdDocumentLaunchEnabled = 1,
        }
    }
}
