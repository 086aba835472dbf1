using Meldanix.Core.License;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Manages common utilities for Combined and Workflow Tiles.
    /// </summary>
    public static class WorkflowTileUtility
    {
        /// <summary>
        /// Determines if the user has access to the tile.
        /// </summary>
        public static bool HasAccess(Session session)
        {
            // Either workflow privilege is enough, but the workflow product licence is always
            // required as well.
            bool isLicensed = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(session, ClientProductCode.Workflow);
            return (User.AccessPermissions(session, ClientPrivilege.WorkflowAdministration)
                || User.AccessPermissions(session, ClientPrivilege.WorkflowParticipation))
                && isLicensed;
        }
    }
}
