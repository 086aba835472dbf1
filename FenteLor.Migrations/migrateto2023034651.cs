/*
 * Sets main schema version 3.5-465. It creates tpcfqueuestatus, adds columns to hl7systemsettings,
 * tpcffailqueue and tpcfsettings, and indexes tpcffailqueue. In post-migration it seeds the one
 * default row of tpcfqueuestatus.
 */
using System.Collections.Generic;
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    internal class migrateto2023034651 : OnBaseDatabaseMigration
    {
        public migrateto2023034651() : base("migrateto2023034651", "Upgrade to 3.5-465")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            UpdateMainSchemaVersion(context, "3.5-465");
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            builder.AddTable<tpcfqueuestatus>();

            builder.AddColumns<hl7systemsettings>(hl7systemsettings.Columns.HL7DEFAULTDUMPPATH);

            // FAILSTATUS is added here, before the index below that uses it.
            builder.AddColumns<tpcffailqueue>(tpcffailqueue.Columns.FAILSTATUS, tpcffailqueue.Columns.DATEADDED);
            builder.AddColumns<tpcfsettings>(tpcfsettings.Columns.QUEUERESETTIME, tpcfsettings.Columns.ITEMSPERQUEUE);
                                
            // The index tpcffailqueue2 covers ITEMNUM and then FAILSTATUS.
            builder.AddIndexes<tpcffailqueue>(new IndexBuilder<tpcffailqueue>("tpcffailqueue2", DbSpace.Index)
                .Column(tpcffailqueue.Columns.ITEMNUM)
                .Column(tpcffailqueue.Columns.FAILSTATUS)
                );
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            builder.DataBuilder.SetDefaultData(AddTcpfQueueStatusDefaultRow());
        }

        /// <summary>
        /// A single row with lastitemnum, lastpriority and queuestatus set to 0, dated with
        /// Common.Default.ONBASE_DEFAULT_DATETIME. It goes to SetDefaultData after the table is
        /// created.
        /// </summary>
        internal static IEnumerable<tpcfqueuestatus> AddTcpfQueueStatusDefaultRow()
        {
            return new[]{
                    new tpcfqueuestatus
                    {
                        lastitemnum = 0,
                        lastpriority = 0,
                        queuestatus = 0,
                        dateadded = Common.Default.ONBASE_DEFAULT_DATETIME
                    }
                };
        }
    }
}
