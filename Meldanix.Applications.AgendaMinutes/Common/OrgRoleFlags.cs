/*
 * Bit flags of an organization role; 3 means voting and roll call.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum OrgRoleFlags {
        HasVotingRights = 0x1,
        InRollCall = 0x2,
    }
}
