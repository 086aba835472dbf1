/*
 * Typed list holding FolderEvent rows, with no added members.
 */
namespace Meldanix.Core.Records
{
    public class FolderEventList : Meldanix.Data.Legacy.DataObjectList<FolderEvent>
    {
    }
}
