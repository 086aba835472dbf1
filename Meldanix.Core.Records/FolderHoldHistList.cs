/*
 * Typed list holding FolderHoldHist rows, with no added members.
 */
namespace Meldanix.Core.Records
{
    public class FolderHoldHistList : Meldanix.Data.Legacy.DataObjectList<FolderHoldHist>
    {
    }
}
