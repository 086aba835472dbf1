/*
 * A [Flags] enum that declares no named bits, so every value of it is unnamed.
 */
using System;

namespace Meldanix.Common.Core.DocumentComposition {
    [Flags]
    public enum RepeaterFlags {
    }
}
