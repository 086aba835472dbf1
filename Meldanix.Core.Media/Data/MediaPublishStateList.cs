/*
 * Declares a data object list typed for MediaPublishState items.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Media.Data
{
    public class MediaPublishStateList : DataObjectList<MediaPublishState>
    {
        public MediaPublishStateList()
        {
        }
    }
}
