/*
 * Defines one upgrade step that writes main version 3.5-464, creates two tables and then registers
 * one numeric key counter in the post-migration phase.
 */
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    /// <summary>
    /// Adds the resource and scheduled rotation tables and records main 3.5-464.
    /// </summary>
    internal class migrateto2023024641 : OnBaseDatabaseMigration
    {
        public migrateto2023024641() : base("migrateto2023024641", "Upgrade to 3.5-464")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Keep this in step with the "Upgrade to 3.5-464" constructor description.
            UpdateMainSchemaVersion(context, "3.5-464");
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            builder.AddTable<obaresource>();
            builder.AddTable<cryptoschedrotation>();
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            builder.AddMaxNumkey(LegacyKeys.KeyRotationNum);
        }
    }
}
