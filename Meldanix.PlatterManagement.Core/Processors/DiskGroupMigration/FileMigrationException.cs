using System;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration
{
    /// <summary>
    /// Internally-used exception class to catch known errors which result in the file migration being unable to proceed
    /// </summary>
    internal class FileMigrationException : Exception
    {
        /// <summary>
        /// The result carries the failure type and description that MigrateFile returns when it
        /// catches this exception.
        /// </summary>
        public FileMigrationResult FileMigrationResult { get; }

        /// <summary>
        /// The message is not translated and goes only to the log; the result's description is what
        /// gets stored.
        /// </summary>
        public FileMigrationException( Exception exception, FileMigrationResult result, string untranslatedMessage ) 
                                : base( untranslatedMessage, exception )
        {
            FileMigrationResult = result;
        }
    }
}
