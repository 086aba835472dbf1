/*
 * Carries the licensing outcome of application start-up plus an error message, serialized as JSON.
 */
namespace Meldanix.Controls.Web.Workview.Contracts
{
    internal class ApplicationInitData : DataContractBase
    {
        public bool LicenseAcquired { get; set; }
        public bool MaxLicensesReached { get; set; }
        public string ErrorMessage { get; set; }
    }
}
