/*
 * Defines one database upgrade step for the migration framework: one override writes the main
 * schema version, another creates four crypto tables and widens three default directory name
 * columns, and a third registers four numeric key counters.
 */
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    /// <summary>
    /// Adds the crypto key tables and widens default directory name columns to 200, recording main
    /// 3.5-460.
    /// </summary>
    internal class migrateto2022044601 : OnBaseDatabaseMigration
    {
        public migrateto2022044601() : base("migrateto2022044601", "Upgrade to 3.5-460")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // This version string has to stay in step with the "Upgrade to 3.5-460" description
            // passed to the base constructor.
            UpdateMainSchemaVersion(context, "3.5-460");
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            builder.AddTable<cryptocertderivedkey>();
            builder.AddTable<cryptoencryptionkey>();
            builder.AddTable<cryptoextkeyprovider>();
            builder.AddTable<cryptokeyproviderconfig>();

            // Each table's DEFDIRNAME column is widened by its own call, so changing one length
            // leaves the other two as they are.
            builder.IncreaseColumnLength<parsefiledesc>(parsefiledesc.Columns.DEFDIRNAME, 200);

            builder.IncreaseColumnLength<schedugimport>(schedugimport.Columns.DEFDIRNAME, 200);

            builder.IncreaseColumnLength<extmedintegration>(extmedintegration.Columns.DEFDIRNAME, 200);
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            builder.AddMaxNumkey(LegacyKeys.CryptoKeyNum);
            // One counter per new crypto table; these are added after the tables exist, in
            // post-migration.
            builder.AddMaxNumkey(LegacyKeys.KeyProviderNum);
            builder.AddMaxNumkey(LegacyKeys.CryptoCertKeyNum);
            builder.AddMaxNumkey(LegacyKeys.CryptKeyPrvdrNum);
        }
    }
}
