/*
 * Decides whether the physician signature note action is licensed, once for the installation and
 * once for a session, using the same rule in both methods. The action is allowed when
 * ImagingWorkView or WorkViewLite is licensed, or when eProcess is licensed. It is also allowed
 * when OperatingRooms is licensed together with PatientAccess, PatientAccessHL7Connector,
 * ImagingWorkView or WorkViewLite.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreatePhysicianSignatureNote
{
    using Meldanix.Common.Core.Repository.Services;

    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module) { }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            // Either of the two WorkView products alone is enough.
            bool electronicProductLicensed = licenseService.IsProductLicensed(ProductType.ImagingWorkView)
                || licenseService.IsProductLicensed(ProductType.WorkViewLite);

            bool eProcessLicensed = licenseService.IsProductLicensed(ProductType.eProcess);

            bool patientAccessLicensed = licenseService.IsProductLicensed(ProductType.PatientAccess)
                || licenseService.IsProductLicensed(ProductType.PatientAccessHL7Connector);

            bool financialsLicensed = licenseService.IsProductLicensed(ProductType.ImagingWorkView)
                || licenseService.IsProductLicensed(ProductType.WorkViewLite);

            // OperatingRooms alone is not enough. For example, OperatingRooms plus PatientAccess
            // makes this true, while OperatingRooms with no other listed product leaves it false.
            bool anesthesiaLicensed = (patientAccessLicensed || financialsLicensed)
                && licenseService.IsProductLicensed(ProductType.OperatingRooms);

            return electronicProductLicensed || eProcessLicensed || anesthesiaLicensed;
        }

        /// <summary>
        /// Applies the same rule to the given session, so a licensed installation can still deny a
        /// particular session.
        /// </summary>
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            bool eProductLicensed = licenseService.IsSessionLicensedForProduct(
                        session,
                        ProductType.ImagingWorkView)
                        || licenseService.IsSessionLicensedForProduct(
                        session,
                        ProductType.WorkViewLite);

            bool eProcessLicensed = licenseService.IsSessionLicensedForProduct(session, ProductType.eProcess);

            bool patientAccessLicensed = licenseService.IsSessionLicensedForProduct(session, ProductType.PatientAccess)
                || licenseService.IsSessionLicensedForProduct(session, ProductType.PatientAccessHL7Connector);

            bool financialsLicensed = licenseService.IsSessionLicensedForProduct(session, ProductType.ImagingWorkView)
                || licenseService.IsSessionLicensedForProduct(session, ProductType.WorkViewLite);

            // The same combination as the installation check, evaluated for the session.
            bool anesthesiaLicensed = (patientAccessLicensed || financialsLicensed)
                && licenseService.IsSessionLicensedForProduct(session, ProductType.OperatingRooms);

            return eProductLicensed || eProcessLicensed || anesthesiaLicensed;
        }
    }
}
