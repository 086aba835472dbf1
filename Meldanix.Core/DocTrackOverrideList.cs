/*
 * A typed list of DocTrackOverride objects built on the shared DataObjectList base.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Data.Legacy;

    public class DocTrackOverrideList : DataObjectList<DocTrackOverride>
    {
    }
}
