/*
 * A migration marked with PendingMigration. It sets no schema version and makes no schema changes,
 * because both overrides are empty.
 */
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    [PendingMigration("Placeholder for next schema change")]
    internal class migrateto2023034652 : OnBaseDatabaseMigration
    {
        public migrateto2023034652() : base("migrateto2023034652", "Pending Migration")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
          // empty
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
          // empty
        }
    }
}
