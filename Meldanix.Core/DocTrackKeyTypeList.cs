/*
 * A typed list of DocTrackKeyType concept-to-keyword-type mappings.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Data.Legacy;

    public class DocTrackKeyTypeList : DataObjectList<DocTrackKeyType>
    {
    }
}
