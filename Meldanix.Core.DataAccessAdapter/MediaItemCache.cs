/*
 * A virtual wrapper over MediaItem.GetMediaIDFromMediaIdentifier, so a subclass can replace the
 * identifier-to-id lookup.
 */
using Meldanix.Core.Media.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MediaItemCache
    {
        public virtual long GetMediaIDFromMediaIdentifier(string datasourceName, string mediaIdentifier)
        {
            return MediaItem.GetMediaIDFromMediaIdentifier(datasourceName, mediaIdentifier);
        }
    }
}
