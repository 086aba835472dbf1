/*
 * Typed list of DocTrackStatusInfo data objects with no added members.
 */
namespace Meldanix.Core
{
    using Meldanix.Data.Legacy;

    public class DocTrackStatusInfoList : DataObjectList<DocTrackStatusInfo>
    {
    }
}
