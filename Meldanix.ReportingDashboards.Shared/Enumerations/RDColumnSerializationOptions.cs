/*
 * Not a [Flags] enum; SerializeDateTimeAsEpochTicks is 0, so it is the default option.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum RDColumnSerializationOptions {
        SerializeDateTimeAsEpochTicks = 0,
        DefaultSerialization = 1,
        EpochTime = 2,
    }
}
