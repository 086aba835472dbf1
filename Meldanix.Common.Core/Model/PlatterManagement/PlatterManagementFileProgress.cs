/*
 * Carries a file total, held as an untyped object, for platter management file progress.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class PlatterManagementFileProgress {
        public object FilesTotal { get; set; }
        public void AtomicIncrementFilesSuccessful() { throw new NotImplementedException(); }
        public void AtomicIncrementFilesError() { throw new NotImplementedException(); }
    }
}
