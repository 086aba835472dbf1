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
  /// List of ROI request packet items.
  /// </summary>
  public class ROIRequestPacketItemList : DataObjectList<ROIRequestPacketItem>
  {
    /// <summary>
    /// Initializes a new instance of the ROIRequestPacketItemList class.
    /// </summary>
    public ROIRequestPacketItemList()
    {
    }
  }
}
