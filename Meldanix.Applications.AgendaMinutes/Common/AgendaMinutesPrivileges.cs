/*
 * Eleven privilege bits from 0x1 to 0x400 that combine; for example Read | Write is 0x40 + 0x4 =
 * 0x44.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum AgendaMinutesPrivileges {
        Create = 0x1,
        Publish = 0x2,
        Write = 0x4,
        CreateEditOthersItem = 0x8,
        ViewMinutes = 0x10,
        AddDocument = 0x20,
        Read = 0x40,
        Vote = 0x80,
        Exhibit = 0x100,
        Control = 0x200,
        Compile = 0x400,
    }
}
