/*
 * Sets AgendaAndMinutes section version 37 and adds the DOCREVNUM column to ampublish. It has no
 * post-migration step.
 */
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    internal class migrateto2022094614 : OnBaseDatabaseMigration
    {
        public migrateto2022094614() : base("migrateto2022094614", "Upgrade to AgendaAndMinutes-37")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.AgendaAndMinutes, "37");
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            builder.AddColumns<ampublish>(ampublish.Columns.DOCREVNUM);
        }

    }
}
