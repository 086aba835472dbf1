using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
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
