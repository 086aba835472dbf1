using Meldanix.Data.Legacy;

namespace Meldanix.ShareBaseClient.ShareBaseClasses
{
    /// <summary>
    /// This class is wrapper based on Meldanix.schema.sbdocimportkeywords dataobject list. 
    /// </summary>
    public class ShareBaseImportKeywordList : DataObjectList<ShareBaseImportKeyword>
    {
    }
}
