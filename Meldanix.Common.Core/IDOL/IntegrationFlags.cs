using System;

namespace Meldanix.Common.Core.IDOL {
    [Flags]
    public enum IntegrationFlags {
        Thumbnail = 0x1,
    }
}
