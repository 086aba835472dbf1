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
namespace Meldanix.Core.MedicalRecords.ROI
{
  using Meldanix.Data.Legacy;
  using FenteLor;

  /// <summary>
  /// This class represents ROI Request packet item object.
  /// </summary>
  public class ROIRequestPacketItem : DataObjectContainer<roirequestitemxpacket>
  {
    /// <summary>
    /// Gets or sets Item id
    /// </summary>
    public long ItemID
    {
      get
      {
        return base.dataObject.itemnum;
      }
      set
      {
        base.dataObject.itemnum = value;
      }
    }

    /// <summary>
    /// Gets or sets packet id
    /// </summary>
    public long PacketID
    {
      get
      {
        return base.dataObject.roirequestpktnum;
      }
      set
      {
        base.dataObject.roirequestpktnum = value;
      }
    }

    /// <summary>
    /// Gets or sets item sequence
    /// </summary>
    public long Sequence
    {
      get
      {
        return base.dataObject.seqnum;
      }
      set
      {
        base.dataObject.seqnum = value;
      }
    }

    /// <summary>
    /// Not stored in the packet item row; it is only summed into the packet's TotalPages.
    /// </summary>
    public long PageCount { get; set; }

    /// <summary>
    /// Gets the request item
    /// </summary>
    public RequestItem RequestItem { get; private set; }

    public ROIRequestPacketItem()
    {
    }

    /// <summary>
    /// ItemID and Sequence are copied from the request item; a null request item throws here.
    /// </summary>
    public ROIRequestPacketItem(RequestItem requestItem)
    {
      RequestItem = requestItem;
      ItemID = RequestItem.ItemID; // for backwards compatibility
      Sequence = RequestItem.Sequence;
    }

    /// <summary>
    /// Initializes a new instance of the ROIRequestPacketItem class.
    /// </summary>
    /// <param name="initializedDataObject">The db object</param>
    /// <param name="requestItem">The request item</param>
    public ROIRequestPacketItem(roirequestitemxpacket initializedDataObject, RequestItem requestItem)
      : base(initializedDataObject)
    {
      // The stored data object already holds ItemID and Sequence, so they are not copied from the
      // request item.
      this.RequestItem = requestItem;
    }

    /// <summary>
    /// Returns a string representation of this packet item
    /// </summary>
    /// <returns>The packet item description</returns>
    public override string ToString()
    {
      return string.Format("ROIRequestPacketItem - Packet ID: {0}, Document ID: {1}, Sequence: {2}", PacketID, ItemID, Sequence);
    }
  }
}
