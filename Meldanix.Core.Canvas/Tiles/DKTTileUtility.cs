/*
 * Holds static checks that decide whether a session may see KnowledgeTransfer tiles. Each one
 * pairs the product license for the session's data source with one or more privileges. DKTListTile
 * calls the reading group check and marks itself invalid when it fails.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Canvas;
using Meldanix.Core;
using Meldanix.Core.Collaboration.KnowledgeTransfer;

namespace Meldanix.Core.Canvas.Tiles
{
  /// <summary>
  /// Every check first requires the KnowledgeTransfer product license, and only then the listed
  /// permission.
  /// </summary>
  public static class DKTTileUtility
  {
    /// <summary>
    /// Because &amp;&amp; short-circuits, no privilege is looked up when the license is not
    /// accessible, and the || chain stops at the first privilege the user holds.
    /// </summary>
    public static bool HasAdminAccess(Session session)
    {
      // Admin access needs the license plus at least one of the four document control privileges.
      return Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, ServerProductCode.KnowledgeTransfer)
      && (Collaboration.KnowledgeTransfer.PermissionHelper.HasPermission(session, DKTPrivilegeType.DocumentControlReadingGroups) 
      || Collaboration.KnowledgeTransfer.PermissionHelper.HasPermission(session, DKTPrivilegeType.DocumentControlPolicies) 
      || Collaboration.KnowledgeTransfer.PermissionHelper.HasPermission(session, DKTPrivilegeType.DocumentControlStandards) 
      || Collaboration.KnowledgeTransfer.PermissionHelper.HasPermission(session, DKTPrivilegeType.DocumentControlApprovalQueue));
    }

    /// <summary>
    /// Reading group access and approval viewer access each rest on a single privilege, so holding
    /// only the admin privileges grants neither of them.
    /// </summary>
    public static bool HasReadingGroupAccess(Session session)
    {
      return Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, ServerProductCode.KnowledgeTransfer)
      && Collaboration.KnowledgeTransfer.PermissionHelper.HasPermission(session, DKTPrivilegeType.ViewDocumentsInReadingGroups);
    }

    public static bool HasApprovalViewerAccess(Session session)
    {
      return Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, ServerProductCode.KnowledgeTransfer)
      && Collaboration.KnowledgeTransfer.PermissionHelper.HasPermission(session, DKTPrivilegeType.ViewDocumentsInReadingQueue);
    }

  }
}
