/*
 * Result of queueing files for migration: the number of files queued, whether a job was created,
 * and its job number.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class DGMigratorJobQueueResult {
        public int FilesQueued { get; set; }
        public bool JobCreated { get; set; }
        public long JobNum { get; set; }
    }
}
