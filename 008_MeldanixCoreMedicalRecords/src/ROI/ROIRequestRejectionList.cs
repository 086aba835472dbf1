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
