using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Bits of check21config.flags.
    /// </summary>
    [Flags]
    public enum Check21ConfigFlags
    {
        /// <summary>Endorsement dates come from the server.</summary>
        ENC_DATA_SOURCE_SERVER = 1,
        /// <summary>Endorsement dates come from the client.</summary>
        ENC_DATA_SOURCE_CLIENT = 2,
        /// <summary>Endorsements carry no item sequence number (blanks).</summary>
        DoNotUseITCD = 4,
        /// <summary>Endorsements carry dashes for the item sequence number.</summary>
        DoNotUseDashesITCD = 8,
        /// <summary>The IRD is printed with the BOFD endorsement.</summary>
        IRDUseBofDOnIrd = 16,
    }
}
