using System.Collections.Generic;

namespace Meldanix.Common.Core.Media
{
    public class MediaPublisherList : List<MediaPublisher>
    {
    }
}
