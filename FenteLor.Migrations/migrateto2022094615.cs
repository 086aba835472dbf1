/*
 * Adds a default lease-lock configuration row for the HL7Listener lock type in post-migration. The
 * version and schema overrides are empty.
 */
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.DatabaseUpgrade;

namespace FenteLor.Migrations
{
    internal class migrateto2022094615 : OnBaseDatabaseMigration
    {
        public migrateto2022094615() : base("migrateto2022094615", "Adding HL7Listener lease lock type to default lease lock configuration rows")
        { }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // No changes here
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // No changes here
        }

        /// <summary>
        /// One row: lock type 10 (HL7Listener), a 60-second lease and a 30-second heartbeat, which
        /// is half the lease.
        /// </summary>
        internal static IEnumerable<leaselockconfig> AddLeaseockConfigDefaults()
        {
            return new List<leaselockconfig>
            {
                new leaselockconfig
                {
                    locktype = (long)LockType.HL7Listener,
                    leasetimeseconds = 60,
                    leaseheartbeatseconds = 30
                }
            };
        }

        /// <summary>
        /// Values are stored as long in leaselockconfig.locktype. Only HL7Listener is used in this
        /// class.
        /// </summary>
        internal enum LockType : long
        {
            HL7BackendProcessor = 1,
            HL7LegacyBackendProcessor = 2,
            HL7Sender = 3,
            OrphanedDocumentsProcessor = 4,
            AssigningAuthorityIntializer = 5,
            DocumentAttachmentUpdater = 6,
            Patient = 7,
            DocumentAttachmentUpdaterBatchID = 8,
            DocumentAttachmentProcess = 9,
            HL7Listener = 10,
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            builder.DataBuilder.SetDefaultData(AddLeaseockConfigDefaults());
        }
    }
}
