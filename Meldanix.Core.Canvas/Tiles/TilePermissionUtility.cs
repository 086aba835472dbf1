using System.Linq;
using Meldanix.Common.Core.Canvas;
using Meldanix.Core.License;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// A utility class for checking Tile functionality against a user's license and permission.
    /// </summary>
    public static class TilePermissionUtility
    {
        /// <summary>
        /// Determines whether the specified session has an image pro license.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasImagingLicense(Session session)
        {
            if (session.User.LicenseOptions.NamedProductionDocumentImagingTwainUser ||
                session.User.LicenseOptions.NamedDesktopDocumentImagingUnlimitedUser)
            {
                return true;
            }

            // Check for the concurrent licenses
            var registeredProducts = session.Workstation.RegisteredProducts;
            return registeredProducts.Any(
                registeredProduct =>
                ImagingHelper.ClientProductCodesForImaging
                .Intersect(License.ProductInformationMap.GetClientProductCodes(registeredProduct.ProductType))
                .Any());
        }

        /// <summary>
        /// Determines whether the specified session has permission to edit E-signature types and methods.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasSignatureAdminPermission(Session session)
        {
            return LicenseManager.GetLicenseManager(session.DataSourceName)
                .IsProductLicenseAccessible(session, ProductType.ESignature)
                && session.HasPermission(ClientPrivilege.SignatureAdmin);
        }

        /// <summary>
        /// Determines whether the specified session has permission to edit Records Management Administration settings.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasRecordsManagementAdminPermission(Session session)
        {
            return LicenseManager.GetLicenseManager(session.DataSourceName)
                .IsProductLicenseAccessible(session, ProductType.RecordsManager)
                && session.HasPermission(ClientPrivilege.AdministerRecordsManagement);
        }

        /// <summary>
        /// Determines whether the specified session has permission to use the Unity Forms designer.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasUnityFormsDesignerPermission(Session session)
        {
            return LicenseManager.GetLicenseManager(session.DataSourceName)
                                 .IsProductLicenseAccessible(session, ProductType.UnityForms)
                && session.HasPermission(ConfigurationRight.UnityFormsDesigner);
        }

        /// <summary>
        /// Determines whether the specified session has permission to use unity workflow.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasWorkflowPermission(Session session)
        {
            return WorkflowTileUtility.HasAccess(session);
        }

        /// <summary>
        /// Determines whether the specified session has permission to use the DKT Approval Viewer.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasDktApprovalPermission(Session session)
        {
            return DKTTileUtility.HasApprovalViewerAccess(session);
        }

        /// <summary>
        /// Determines whether the specified session has permission to manage DKT Admin settings.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasDktAdminPermission(Session session)
        {
            return DKTTileUtility.HasAdminAccess(session);
        }

        /// <summary>
        /// Determines whether the specified session has permission to upload documents.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasUploadPermission(Session session)
        {
            return session.HasPermission(ClientPrivilege.UploadDocuments);
        }

        /// <summary>
        /// Determines whether the specified session has permission to retrieve documents.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasRetrievalPermission(Session session)
        {
            return session.HasPermission(ClientPrivilege.RetrieveDocuments);
        }

        /// <summary>
        /// Determines whether the specified session has permission to manage Policies.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasPolicyConfigurationPermission(Session session)
        {
            return session.HasPermission(ClientPrivilege.ConfigurePolicies);
        }

        /// <summary>
        /// Determines whether the specified session has permission to perform Plan Reviews.
        /// </summary>
        /// <param name="session">The session.</param>
        public static bool HasPlanReviewPermission(Session session)
        {
            var licenseMgr = LicenseManager.GetLicenseManager(session.DataSourceName);
            bool hasPlanReviewLicense = licenseMgr.IsProductLicensed(ProductType.ElectronicPlanReview)
                    && session.User.LicenseOptions.NamedElectronicPlanReviewUser;

            if (!hasPlanReviewLicense && User.AccessPermissions(session, ClientPrivilege.ManagePlanReviewFunctions))
            {
                hasPlanReviewLicense = licenseMgr.IsProductLicensed(ProductType.ElectronicPlanReviewUser);
            }

            return hasPlanReviewLicense;
        }
    }
}
