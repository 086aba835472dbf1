using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI
{
  /// <summary>
  /// Specifies an ROIRejectReason which is used to set a reject reason for an ROI Request.
  /// </summary>
  public class ROIRejectReason : CoreDataObjectContainerSessionBased<roirejectreason>
  {
    #region Properties

    /// <summary>
    /// Gets the ID for the ROI Reject Reason. This value can be set.
    /// </summary>
    public long ID
    {
      get { return dataObject.rejectreasonnum; }
      set { dataObject.rejectreasonnum = value; }
    }
    /// <summary>
    /// The name of the reject
    /// </summary>
    public string Name
    {
      get { return dataObject.rejectreasonname; }
      set { dataObject.rejectreasonname = value; }
    }
    /// <summary>
    /// The associated description.
    /// </summary>
    public string Reason
    {
      get { return dataObject.rejectreason; }
      set { dataObject.rejectreason = value; }
    }
    /// <summary>
    /// Gets the ID of the facility
    /// </summary>
    public long FacilityID
    {
      get { return dataObject.facilitynum; }
      set { dataObject.facilitynum = value; }
    }

    #endregion Properties

    #region Other Methods

    /// <summary>
    /// Get all ROIRejectReasons for given Facility ID.
    /// </summary>
    /// <param name="session">The session the operation is performed on.  Must not be <c>null</c>.</param>
    /// <param name="facilityID">The ID of the facility to retrieve ROI Reject Reasons for.</param>
    /// <returns> A Meldanix.Core.MedicalRecords.ROIRejectReasonList</returns>
    public static ROIRejectReasonList GetRejectReasonsByFacility( Session session, long facilityID )
    {
      // Unlike the pricing lookups, reject reasons are read through the session each time with no
      // caching, so every call queries the data source.
      var dataAccess = new ROIRejectReasonDataAccess( session );
      return dataAccess.GetRejectReasonsByFacility( facilityID );
    }

    /// <summary>
    /// Retrieves an <c>ROIRejectReason</c> based on the provided ID.
    /// </summary>
    /// <param name="session">The <c>Session</c> that the operation is performed on.</param>
    /// <param name="id">The ID of the reason to retrieve.</param>
    /// <returns>An <c>ROIRejectReason</c> object.</returns>
    public static ROIRejectReason FromID( Session session, long id )
    {
      // Whatever the data access returns for an unknown ID is passed straight back to the caller.
      var dataAccess = new ROIRejectReasonDataAccess( session );
      return dataAccess.GetRejectReason( id );
    }

    #endregion Other Methods
  }

  /// <summary>
  /// Provides a collection of ROIRejectReason.
  /// </summary>
  public class ROIRejectReasonList : DataObjectList<ROIRejectReason>

  {
    /// <summary>
    /// Creates an empty ROIRejectReasonList
    /// </summary>
    public ROIRejectReasonList()
    {
    }
  }
}
