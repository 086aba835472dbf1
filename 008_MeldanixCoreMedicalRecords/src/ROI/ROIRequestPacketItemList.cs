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
