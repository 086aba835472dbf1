namespace Meldanix.Common.DataCapture.Configuration
{
    /// <summary>
    /// Rows of the aiitemtypestats table: a vendor's learned data for each document type.
    /// </summary>
    public class ICDocumentTypeProbabilityList : Meldanix.Data.Legacy.DataObjectList<ICTrainedTag>
    {
    }
}
