using System;

namespace Meldanix.Common.Core.FullText {
    [Flags]
    public enum Status {
        None = 0,
        PageSearchFlag = 0x1,
        BackFile = 0x2,
        UpdateFlag = 0x4,
        InProgressFlag = 0x8,
        ErrorBacklogFlag = 0x10,
        PurgeFlag = 0x20,
        ReIndexFlag = 0x40,
        AddFileStatus = 0x80,
        MetadataFlag = 0x100,
        SearchFalse = 0x200,
        Directory = 0x400,
        Updated = 0x800,
        Scheduled = 0x1000,
        Changed = 0x2000,
        PlaceHolder = 0x4000,
        New = 0x8000,
        Uncommitted = 0x10000,
    }
}
