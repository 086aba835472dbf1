/*
 * Sets WorkView section version 29 and creates the rmtemplateresource table. In post-migration it
 * seeds an rmkey default row for that table.
 */
using System.Collections.Generic;
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    internal class migrateto2022084612 : OnBaseDatabaseMigration
    {
        public migrateto2022084612() : base("migrateto2022084612", "Upgrade to WorkView-29")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.WorkView, "29");
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            builder.AddTable<rmtemplateresource>();
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            builder.DataBuilder.SetDefaultData(AddtemplateresnumKey());
        }

        /// <summary>
        /// Seeds one rmkey row named rmtemplateresource with keyvalue 1000. It goes to
        /// SetDefaultData in post-migration, after the table exists.
        /// </summary>
        internal static IEnumerable<rmkey> AddtemplateresnumKey()
        {
            return new List<rmkey>
            {
                new rmkey { keyname = "rmtemplateresource", keyvalue = 1000 }
            };
        }
    }
}
