/*
 * Integration options as bits: None is zero and Thumbnail is the single bit.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    [Flags]
    public enum IntegrationFlags {
        None = 0,
        Thumbnail = 0x1,
    }
}
