/*
 * Sets main schema version 3.5-461 and creates the tpcfmetadata table. It adds no columns, indexes
 * or post-migration data.
 */
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    internal class migrateto2022054611 : OnBaseDatabaseMigration
    {
        public migrateto2022054611() : base("migrateto2022054611", "Upgrade to 3.5-461")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            UpdateMainSchemaVersion(context, "3.5-461");
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            builder.AddTable<tpcfmetadata>();
        }
    }
}
