using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords.ROI
{
  /// <summary>
  /// Contains all business rules and functionality required to cancel ROI requests
  /// </summary>
  internal class CancelModule : ROIPermissionsModuleBase
  {
    #region CancelModule( Session session )
    /// <summary>
    /// Constructs a new CancelModule
    /// </summary>
    /// <param name="session">The user's session</param>
    internal CancelModule( Session session ) : base( session, new[] { ROIPrivilegeType.Cancel } ) { }
    #endregion
  }
}
