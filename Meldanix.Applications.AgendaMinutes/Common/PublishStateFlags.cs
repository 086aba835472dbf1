/*
 * Bit flags for live recording of audio, video, or both (3).
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum PublishStateFlags {
        LiveRecordAudio = 0x1,
        LiveRecordVideo = 0x2,
    }
}
