using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords.ROI
{
  /// <summary>
  /// Contains all business rules and functionality required to create ROI requests
  /// </summary>
  internal class CreateModule : ROIPermissionsModuleBase
  {
    #region CreateModule( Session session )
    /// <summary>
    /// Constructs a new CreateModule
    /// </summary>
    /// <param name="session">The user's session</param>
    internal CreateModule( Session session ) : base( session, new[] { ROIPrivilegeType.Create } ) { }
    #endregion
  }
}
