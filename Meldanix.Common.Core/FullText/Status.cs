/*
 * Bit flags for a full-text item's state, with many flags under two or more names; an alias holds
 * its target's value, so either name tests the same bit.
 */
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
        // Names used by 046 (full-text server); the bits not matching a flag above are chosen here.
        Commit = 0x20000,
        /// <summary>
        /// Commit through AddUpdateOnDateFilter each take a fresh bit above Uncommitted, so none
        /// overlaps an earlier flag.
        /// </summary>
        Backfilled = 0x40000,
        AddUpdateOnWorkType = 0x80000,
        AddUpdateOnDateFilter = 0x100000,
        /// <summary>
        /// Completed is zero, so a bitwise test against it never matches; compare the whole value
        /// instead.
        /// </summary>
        Completed = None,
        Failed = ErrorBacklogFlag,
        BackfillingFile = BackFile,
        Backfile = BackFile,
        InProgress = InProgressFlag,
        Pending = UpdateFlag,
        Update = UpdateFlag,
        PendingDelete = PurgeFlag,
        Delete = PurgeFlag,
        PendingReIndex = ReIndexFlag,
        Reindex = ReIndexFlag,
        Modified = Changed,
        AttributeChange = MetadataFlag,
    }
}
