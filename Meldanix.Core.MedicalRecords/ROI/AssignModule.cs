using System;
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
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords.ROI
{
  /// <summary>
  /// Contains all business rules and functionality for the assigning of ROI requests
  /// </summary>
  internal class AssignModule : ROIPermissionsModuleBase
  {
    #region AssignModule( Session session )
    /// <summary>
    /// Assign Module
    /// </summary>
    /// <param name="session">The session</param>
    internal AssignModule( Session session ) : base( session, new[] { ROIPrivilegeType.Assign } ) { }
    #endregion

    #region GetUsersToAssign( IEnumerable< long > facilityIDs )
    /// <summary>
    /// Gets the list of users that could be assigned to the specified set of facilities
    /// </summary>
    /// <param name="facilityIDs">The facilities</param>
    /// <returns>The list of users</returns>
    public UserInfoList GetUsersToAssign( IEnumerable< long > facilityIDs )
      => ROIUserInfo.GetActiveFulfillRequestUsersForFacilities( Session, facilityIDs );
    #endregion
  }
}
