/*
 * A typed list of DocTrackMessage objects, sorted by title when built through DocTrackMessage.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Data.Legacy;

    public class DocTrackMessageList : DataObjectList<DocTrackMessage>
    {
    }
}
