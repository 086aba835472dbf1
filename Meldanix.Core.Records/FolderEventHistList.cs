/*
 * Typed list holding FolderEventHist rows, with no added members.
 */
namespace Meldanix.Core.Records
{
    public class FolderEventHistList : Meldanix.Data.Legacy.DataObjectList<FolderEventHist>
    {
    }
}
