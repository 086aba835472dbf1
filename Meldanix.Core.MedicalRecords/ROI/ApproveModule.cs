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
  /// Contains all business rules and functionality required to approve ROI requests
  /// </summary>
  internal class ApproveModule : ROIPermissionsModuleBase
  {
    #region ApproveModule( Session session )
    /// <summary>
    /// Constructs a new ApproveModule
    /// </summary>
    /// <param name="session">The user's session</param>
    internal ApproveModule( Session session ) : base( session, new[] { ROIPrivilegeType.Approve } ) { }
    #endregion

    #region Approve( long requestId )
    /// <summary>
    /// Approve a request's pricing and set the request status to approved
    /// </summary>
    /// <param name="requestId">The id of the request to approve</param>
    public ROIRequest Approve( long requestId )
    {
      // GetRequest comes from the base class, which checks the Approve privilege passed in the
      // constructor.
      ROIRequest request = GetRequest( requestId );

      request.Approve();

      return request;
    }
    #endregion
  }
}
