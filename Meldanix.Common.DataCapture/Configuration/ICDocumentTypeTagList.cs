namespace Meldanix.Common.DataCapture.Configuration
{
    /// <summary>
    /// Rows of the aiitemtypetags table: the document type tags.
    /// </summary>
    public class ICDocumentTypeTagList : Meldanix.Data.Legacy.DataObjectList<ICDocumentClassificationPermutation>
    {
    }
}
