/*
 * A typed list of DocTrackDocException records, as returned by the tracking queries.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Data.Legacy;

    public class DocTrackDocExceptionList : DataObjectList<DocTrackDocException>
    {
    }
}
