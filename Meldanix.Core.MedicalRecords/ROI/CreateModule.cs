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
