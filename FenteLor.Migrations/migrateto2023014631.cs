/*
 * Sets main schema version 3.5-463, MedicalRecords section 171 and DocumentComposition section 33
 * in one step. It adds four tables and one column to each of four existing tables.
 */
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    internal class migrateto2023014631 : OnBaseDatabaseMigration
    {
        public migrateto2023014631() : base("migrateto2023014631", "Upgrade to 3.5-463, MedicalRecords-171, DocumentComposition-33")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            UpdateMainSchemaVersion(context, "3.5-463");
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.MedicalRecords, "171");
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.DocumentComposition, "33");
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // The four tables are created before the post-migration step runs.
            builder.AddTable<cryptokeyctxrotation>();
            builder.AddTable<obacomponent>(); 
            builder.AddTable<obacomponentprop>();
            builder.AddTable<obaugxcomponent>();

            builder.AddColumns<cryptocertderivedkey>(cryptocertderivedkey.Columns.KEYLENGTH);
            builder.AddColumns<parsefiledescextdip>(parsefiledescextdip.Columns.SKIPLINES);
            builder.AddColumns<medsystemsettings>(medsystemsettings.Columns.DUALCOMPLDURATION);
            builder.AddColumns<dcbatch>(dcbatch.Columns.LCNUM);
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            // Registers max-numkey entries for ObaCompNum and ObaCompPropNum. This happens in
            // post-migration, after the tables above have been added.
            builder.AddMaxNumkey(LegacyKeys.ObaCompNum);
            builder.AddMaxNumkey(LegacyKeys.ObaCompPropNum);
        }
    }
}
