using Meldanix.Data.Legacy;

namespace Meldanix.Core.Media.Data
{
    /// <summary>
    /// Typed list of publishing servers.
    /// </summary>
    public class MediaPublisherList : DataObjectList<MediaPublisherServer>
    {
        public MediaPublisherList()
            : base()
        {
        }
    }
}
