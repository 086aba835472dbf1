namespace Meldanix.Core.MedicalRecords.ROI
{
    using Meldanix.Data.Legacy;

    /// <summary>
    /// Holds the column settings for a screen context.
    /// </summary>
    public class ROIColumnSettingsList : DataObjectList<ROIColumnSettings>
    {

    }
}
