/*
 * Renames an rmkey entry in post-migration and changes no schema version or tables.
 */
using Meldanix.Data;
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;

namespace FenteLor.Migrations
{
    internal class migrateto2022084613 : OnBaseDatabaseMigration
    {
        /// <summary>
        /// Sets KEYNAME to rmtemplateresource on every rmkey row now named templateresnum. With no
        /// such row the update changes nothing, so running it again has no effect.
        /// </summary>
        private static IModifierQuery _fixrmkey = Update<rmkey>.Set
            .Column(rmkey.Columns.KEYNAME).Equals
            .ConstantValue("rmtemplateresource")
            .Where
            .Column(rmkey.Columns.KEYNAME).Equals
            .ConstantValue("templateresnum")
            .EndQuery;

        public migrateto2022084613() : base("migrateto2022084613", "Fix templateresnum rmkey")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            builder.DatabaseContext.Execute(_fixrmkey);
        }
    }
}
