using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// List of FolderTypes.
    /// </summary>
    /// <seealso cref="T:Meldanix.Data.Legacy.DataObjectList`1"/>
    public class FolderTypeList : DataObjectList<FolderType>
    {
    }
}
