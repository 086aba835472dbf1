/*
 * Sets main schema version 3.5-459. It widens loggeduser.SESSIONGUID to 100 and then adds the
 * index loggeduser5 on that table.
 */
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    internal class migrateto2022034591 : OnBaseDatabaseMigration
    {
        public migrateto2022034591() : base("migrateto2022034591", "Upgrade to 3.5-459")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            UpdateMainSchemaVersion(context, "3.5-459");
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            builder.IncreaseColumnLength<loggeduser>(loggeduser.Columns.SESSIONGUID, 100);
            // The index columns are USERNUM, PRODUCTTYPE and SESSIONGUID, in that order. It is
            // added after SESSIONGUID is widened above.
            builder.AddIndexes<loggeduser>(new IndexBuilder<loggeduser>("loggeduser5", DbSpace.Index)
                .Column(loggeduser.Columns.USERNUM)
                .Column(loggeduser.Columns.PRODUCTTYPE)
                .Column(loggeduser.Columns.SESSIONGUID));
        }
    }
}
