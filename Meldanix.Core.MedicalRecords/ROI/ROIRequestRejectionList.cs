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
using FenteLor;
namespace Meldanix.Core.MedicalRecords.ROI
{
  using Meldanix.Data.Legacy;

  /// <summary>
  /// This class represents ROI Request Rejection list object.
  /// </summary>
  public class ROIRequestRejectionList : DataObjectList<ROIRequestRejection>
  {
    /// <summary>
    /// Initializes a new instance of the ROIRequestRejectionList class.
    /// </summary>
    public ROIRequestRejectionList()
    {
    }
  }
}
