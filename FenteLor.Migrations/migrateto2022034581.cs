/*
 * Sets main schema version 3.5-458 and MedicalRecords section 170. It creates the
 * htmltransallowlist table and widens the CONNECTSTRING column of eight tables to 512. In
 * post-migration it registers a max-numkey entry for HTMLEntityNum.
 */
using Meldanix.ADCU.Migration;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor.Attributes;
using FenteLor.DatabaseUpgrade;

namespace FenteLor.Migrations
{
    internal class migrateto2022034581 : OnBaseDatabaseMigration
    {
        public migrateto2022034581() : base("migrateto2022034581",
            "Upgrade to 3.5-458, MedicalRecords-170")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            UpdateMainSchemaVersion(context, "3.5-458");
            
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.MedicalRecords, "170");
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // migrateto2022034582 copies rows into this table, and this migration's post-migration
            // step registers a numkey entry that belongs with it.
            builder.AddTable<htmltransallowlist>();

            // Each call targets the CONNECTSTRING column of a different table and gives it the
            // same length, 512.
            builder.IncreaseColumnLength<externalconfigsql>(externalconfigsql.Columns.CONNECTSTRING, 512);
            builder.IncreaseColumnLength<keyworddataset>(keyworddataset.Columns.CONNECTSTRING, 512);
            builder.IncreaseColumnLength<keywordset>(keywordset.Columns.CONNECTSTRING, 512);
            builder.IncreaseColumnLength<mulkeysetkeytype>(mulkeysetkeytype.Columns.CONNECTSTRING, 512);
            builder.IncreaseColumnLength<multikeywordset>(multikeywordset.Columns.CONNECTSTRING, 512);
            builder.IncreaseColumnLength<extmedintegration>(extmedintegration.Columns.CONNECTSTRING, 512);
            builder.IncreaseColumnLength<emailarchive>(emailarchive.Columns.CONNECTSTRING, 512);
            builder.IncreaseColumnLength<m2wconnection>(m2wconnection.Columns.CONNECTSTRING, 512);
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            // This runs in post-migration, after the schema changes in Migration, including the
            // new table added there.
            builder.AddMaxNumkey(LegacyKeys.HTMLEntityNum);
        }
    }
}
