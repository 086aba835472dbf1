/*
 * A bit set of publish settings. Video and audio combine as 3.
 */
using System;

namespace Meldanix.Common.Core.Media
{
    [Flags]
    public enum PublishStateFlags
    {
        None = 0,
        LiveRecordVideo = 1,
        LiveRecordAudio = 2
    }
}
