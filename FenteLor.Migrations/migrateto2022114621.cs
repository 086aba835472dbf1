/*
 * Sets main schema version 3.5-462 and widens foreignsysdoctype.HL7DOCCODE to 66.
 */
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    internal class migrateto2022114621 : OnBaseDatabaseMigration
    {
        public migrateto2022114621() : base("migrateto2022114621", "Upgrade to 3.5-462")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            UpdateMainSchemaVersion(context, "3.5-462");
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // The same builder is used to drop the index and to add it again, so the rebuilt index
            // keeps its name, space and columns.
            var foreignsysdoctypeBuilder = new IndexBuilder<foreignsysdoctype>("foreignsysdoctype1", DbSpace.DocTypes)
                .Column(foreignsysdoctype.Columns.HL7PROCESSNUM)
                .Column(foreignsysdoctype.Columns.HL7DOCCODE);
            // The index covers HL7DOCCODE, so it is dropped before the length change and added
            // again afterwards.
            builder.DropIndexes(foreignsysdoctypeBuilder);
            
            builder.IncreaseColumnLength<foreignsysdoctype>(foreignsysdoctype.Columns.HL7DOCCODE, 66);

            builder.AddIndexes(foreignsysdoctypeBuilder);
        }
    }
}
