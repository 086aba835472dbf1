/*
 * Carries the outcome of one file migration: a disposition plus, for failures, a failure type and
 * description. Because the constructor is private, instances are created only through the four
 * static factories. The Success, Canceled and RequiresReprocessing results get FailureType NoFail
 * and a null description. The job processor branches on Disposition, and the file processor
 * re-runs a migration that returns RequiresReprocessing.
 */
using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration
{
    internal class FileMigrationResult
    {
        private FileMigrationResult( FileMigrationDisposition disposition, DGMFailedFileFailureType failureType = DGMFailedFileFailureType.NoFail, string? failureDescription = null )
        {
            Disposition = disposition;
            FailureType = failureType;
            FailureDescription = failureDescription;
        }

        public FileMigrationDisposition Disposition { get; set; }
        public DGMFailedFileFailureType FailureType { get; set; }
        public string? FailureDescription { get; set; }
        public bool IsSuccess => Disposition == FileMigrationDisposition.Success;

        internal static FileMigrationResult Canceled()
        {
            return new FileMigrationResult(FileMigrationDisposition.Canceled);
        }

        internal static FileMigrationResult Success()
        {
            return new FileMigrationResult(FileMigrationDisposition.Success);
        }

        /// <summary>
        /// This is the only factory that sets a failure type and description; the job processor
        /// copies both into the failed-file row.
        /// </summary>
        internal static FileMigrationResult Failure( DGMFailedFileFailureType failureType, string failureDescription )
        {
            return new FileMigrationResult( FileMigrationDisposition.Failure, failureType, failureDescription );
        }

        internal static FileMigrationResult RequiresReprocessing()
        {
            return new FileMigrationResult( FileMigrationDisposition.RequiresReprocessing );
        }
    }
}
