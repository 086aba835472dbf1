/*
 * Seeds a document-storage database with a fixed set of check-processing reference rows: cycles,
 * document and item types, their groups, keyword links, folder types, folders and transaction-code
 * links. The migration framework calls PostMigration with a builder. PostMigration runs one count
 * query against the itemtype table and writes nothing if the first check item type is already
 * there. Otherwise it wraps the builder's DataBuilder and calls GetTableData, which hands one
 * batch of rows per table to SetDefaultData. The item type numbers 10 to 32 and 35 to 50 tie most
 * of these tables together, so the sets must be edited in step.
 */
using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.ADCU;
using Meldanix.ADCU.Migration;
using Microsoft.Extensions.Logging;
namespace FenteLor
{
    /// <summary>
    /// Migration with a display name and description passed to the base class. Its only run-time
    /// logic is the existence check in PostMigration. The rest is literal row data built in
    /// GetTableData, so most changes here are edits to those literals. The instance holds one
    /// logger. The count query is static and shared by all instances, which keeps the query
    /// construction out of each run. The class is sealed and internal, so the framework or code in
    /// the same assembly has to create it and supply the logger.
    /// </summary>
    internal sealed class CHECKDataMigration : DatabaseMigration
    {
        /// <summary>
        /// Item type number of the first seeded check type, "Accrual Loans". It is also the cycle
        /// number of cycle 10 and the item type of its doctype, doctypeext, doctyperevision,
        /// itemtype and keyword rows. The static count query does not read this constant: it
        /// compares against the literal 10L. If this value changes, the query has to change with
        /// it. Otherwise the migration would test for one number and insert another, and the
        /// duplicate guard would no longer match the rows it protects.
        /// </summary>
        private const long FIRST_CHECK_ITEMTYPENUM = 10L;
        /// <summary>
        /// Logger kept from the constructor. Only the skip branch of PostMigration writes to it, so
        /// a run that inserts data logs nothing from this class. There is no success or count
        /// message on that path. The field is readonly, so the adapter given at construction is the
        /// only one this instance uses.
        /// </summary>
        private readonly LoggingAdapter _logger;

        /// <summary>
        /// Constructor - Sets the migration name and description and keeps the logger.
        /// </summary>
        /// <param name="logger">Upgrade logging adapter.</param>
        public CHECKDataMigration(LoggingAdapter logger)
            : base("Create Check Data", "Create Check Document Types")
        {
            // Stored without a null check. A null logger is not noticed here. It is first
            // dereferenced when PostMigration finds existing check data and tries to log the
            // warning, so a missing logger shows up only on a database that was already seeded.
            _logger = logger;
        }
        /// <summary>
        /// Called by the migration base class with a builder that exposes a live DatabaseContext
        /// for queries and a DataBuilder for the seed rows. It decides, from one count, whether
        /// this run adds any data. The whole seed set is either handed over or skipped. There is no
        /// per-table or per-row check, so a database holding only some of these rows is judged only
        /// by whether item type 10 exists.
        /// </summary>
        protected override void PostMigration(PostMigrationBuilder migrationBuilder)
        {
            // Runs the static count query and takes its single result row. Single throws if the
            // result does not contain exactly one row, and an aggregate count normally returns
            // one. Only a count of exactly 1 takes the skip branch. Example: on a fresh database
            // the count is 0, so the else branch seeds everything. After one successful run the
            // count is 1, so a second run only logs. Any other count also falls through to
            // seeding.
            if (migrationBuilder.DatabaseContext.Execute(_checkQuery).Single().GetSqlCount(itemtype.Columns.ITEMTYPENUM.SQLCountOf(), null) == 1)
            {
                // The skip path: it logs a warning under the Creation event and returns without
                // touching the DataBuilder. Re-running the migration on a database that already
                // holds item type 10 therefore adds no cycles, types, folders or keyword links,
                // even if some other seeded table is empty.
                _logger.LogWarning(LoggingEvents.Creation, "Check Document Types already exist. No new data will be inserted");
            }
            else
            {                
                // The seeding path. It wraps the migration's DataBuilder in an OnBaseDataBuilder
                // and passes it to GetTableData, so every row goes through that wrapper's
                // SetDefaultData. The wrapper is created per call and not kept on the instance.
                GetTableData(new OnBaseDataBuilder(migrationBuilder.DataBuilder));
            }
        }

        /// <summary>
        /// Builds every seed row in a fixed order of tables, one SetDefaultData call per table:
        /// cycle, doctype, doctypeext, doctyperevision, folder, foldertype, itemtype,
        /// itemtypegroup, itemtypexkeyword, parentxfolder and trancodexref. It does no existence
        /// check of its own. Because it is internal, a caller in the same assembly can invoke it
        /// directly and skip the guard in PostMigration. All values are literals except the one use
        /// of FIRST_CHECK_ITEMTYPENUM per table, so the method produces the same rows on every
        /// call.
        /// </summary>
        internal void GetTableData(OnBaseDataBuilder dataBuilder)
        {
            // Thirty-four cycle rows numbered 1 to 34. Cycles 1 to 31 share disk group 90 for both
            // diskgroupnum and tmpdiskgroupnum. Cycle 1 is named for the whole 1-31 range, and
            // cycles 2 to 31 are named by their number as a string. Cycles 32, 33 and 34 are named
            // and get their own disk groups, 91, 92 and 93 respectively. Cycle 10 takes its number
            // from FIRST_CHECK_ITEMTYPENUM rather than a literal, so changing that constant also
            // renumbers this cycle.
            dataBuilder.SetDefaultData(new cycle
			{
				cyclename = "Check Cycles 1-31",
				cyclenum = 1,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "2",
				cyclenum = 2,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "3",
				cyclenum = 3,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "4",
				cyclenum = 4,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "5",
				cyclenum = 5,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "6",
				cyclenum = 6,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "7",
				cyclenum = 7,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "8",
				cyclenum = 8,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "9",
				cyclenum = 9,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "10",
				cyclenum = FIRST_CHECK_ITEMTYPENUM,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "11",
				cyclenum = 11,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "12",
				cyclenum = 12,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "13",
				cyclenum = 13,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "14",
				cyclenum = 14,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "15",
				cyclenum = 15,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "16",
				cyclenum = 16,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "17",
				cyclenum = 17,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "18",
				cyclenum = 18,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "19",
				cyclenum = 19,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "20",
				cyclenum = 20,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "21",
				cyclenum = 21,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "22",
				cyclenum = 22,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "23",
				cyclenum = 23,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "24",
				cyclenum = 24,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "25",
				cyclenum = 25,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "26",
				cyclenum = 26,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "27",
				cyclenum = 27,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "28",
				cyclenum = 28,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "29",
				cyclenum = 29,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "30",
				cyclenum = 30,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "31",
				cyclenum = 31,
				diskgroupnum = 90,
				tmpdiskgroupnum = 90
			}, new cycle
			{
				cyclename = "Bad Cycle",
				cyclenum = 32,
				diskgroupnum = 91,
				tmpdiskgroupnum = 91
			}, new cycle
			{
				cyclename = "Transit Items",
				cyclenum = 33,
				diskgroupnum = 92,
				tmpdiskgroupnum = 92
			}, new cycle
			{
				cyclename = "Other Items",
				cyclenum = 34,
				diskgroupnum = 93,
				tmpdiskgroupnum = 93
			});
            // Thirty-nine doctype rows, item types 10 to 32 and 35 to 50, with nothing for 33 or
            // 34. All use diskgroupnum 0, filetypenum 2, inuse 1 and revision 1. Item type 29 and
            // types 35 to 50 belong to group 90. Types 10 to 28 and 30 to 32 belong to group 91.
            // For example, 28 "Transit" is in group 91 and 29 "Check Image" in group 90. The
            // autonamestring differs by type and is repeated verbatim in the itemtype rows below,
            // so an edit here needs the same edit there.
            dataBuilder.SetDefaultData(new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Accrual Loans",
                itemtypenum = FIRST_CHECK_ITEMTYPENUM,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%K00051.1 - %N - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Vacation Club",
                itemtypenum = 11,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Certificates of Deposit",
                itemtypenum = 12,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Escrow Loans",
                itemtypenum = 13,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Dealer Floor Plans",
                itemtypenum = 14,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "General Ledger",
                itemtypenum = 15,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Installment Loans",
                itemtypenum = 16,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Commercial Loans",
                itemtypenum = 17,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Mortgage Loans",
                itemtypenum = 18,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Lease Finance Loans",
                itemtypenum = 19,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N  Acct #: %K00051.1  - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Simple Interest Loans",
                itemtypenum = 20,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Real Time Loans",
                itemtypenum = 21,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N  Acct #: %K00051.1  - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Ready Reserve",
                itemtypenum = 22,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Savings",
                itemtypenum = 23,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Christmas Club",
                itemtypenum = 24,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N  Teller: %K00051.1 - Amount: %K00053.1  - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Teller Cash",
                itemtypenum = 25,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Revolving Line of Credit",
                itemtypenum = 26,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Miscellaneous Items",
                itemtypenum = 27,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "Transit Item  ABA #: %K00060.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Transit",
                itemtypenum = 28,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "Acct #: %K00051.1 - Ck#: %K00052.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Check Image",
                itemtypenum = 29,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "IRS",
                itemtypenum = 30,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Batch Header Ctrl Doc",
                itemtypenum = 31,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Unidentified Image",
                itemtypenum = 32,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Interest Credit",
                itemtypenum = 35,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Miscellaneous",
                itemtypenum = 36,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Deposit",
                itemtypenum = 37,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Debit Reversal",
                itemtypenum = 38,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Service Charge Credit",
                itemtypenum = 39,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Return Item",
                itemtypenum = 40,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Misc. Credit",
                itemtypenum = 41,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Pay Regardless",
                itemtypenum = 42,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Misc. Debit",
                itemtypenum = 43,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "NSF Charge",
                itemtypenum = 44,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Return Deposited Item",
                itemtypenum = 45,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Check Order Charge",
                itemtypenum = 46,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Service Charge",
                itemtypenum = 47,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Credit Reversal",
                itemtypenum = 48,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Closeout Transaction",
                itemtypenum = 49,
                itrevnum = 1,
            }, new doctype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                diskgroupnum = 0,
                filetypenum = 2,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Fed Line Process",
                itemtypenum = 50,
                itrevnum = 1,
            });
            // One doctypeext row for each of the same 39 item type numbers, every one with the
            // same printautoname "%N - %D2". The itemtype rows carry the same printautoname, so
            // the two tables stay consistent only if both are changed together. The list skips 33
            // and 34 exactly as the doctype list does. A type added to doctype without a row here
            // would have no extension row.
            dataBuilder.SetDefaultData(new doctypeext
            {
                itemtypenum = FIRST_CHECK_ITEMTYPENUM,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 11,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 12,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 13,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 14,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 15,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 16,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 17,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 18,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 19,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 20,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 21,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 22,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 23,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 24,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 25,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 26,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 27,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 28,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 29,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 30,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 31,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 32,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 35,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 36,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 37,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 38,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 39,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 40,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 41,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 42,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 43,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 44,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 45,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 46,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 47,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 48,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 49,
                printautoname = "%N - %D2"
            }, new doctypeext
            {
                itemtypenum = 50,
                printautoname = "%N - %D2"
            });
            // One doctyperevision row for each of the 39 item types, all at revision 1 to match
            // the itrevnum of 1 given in doctype and itemtype. Every row uses 80 characters per
            // line, 66 lines per page, font 1 and print format 1. The itemtype rows repeat these
            // four settings. A change to a page or font setting therefore has to be made in both
            // places to keep a type's revision row and its itemtype row equal.
            dataBuilder.SetDefaultData(new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = FIRST_CHECK_ITEMTYPENUM,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 11,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 12,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 13,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 14,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 15,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 16,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 17,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 18,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 19,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 20,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 21,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 22,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 23,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 24,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 25,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 26,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 27,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 28,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 29,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 30,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 31,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 32,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 35,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 36,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 37,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 38,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 39,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 40,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 41,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 42,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 43,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 44,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 45,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 46,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 47,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 48,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 49,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            }, new doctyperevision
            {
                charsperline = 80,
                fontnum = 1,
                itemtypenum = 50,
                itrevnum = 1,
                linesperpage = 66,
                printformatnum = 1
            });
            // Two folder rows: folder 1 of folder type 1 and folder 3 of folder type 6. Both have
            // parentfoldernum 0, usernum 1 and zero counters and flags. Their folder types are the
            // two parent types defined in the foldertype batch, which is registered after these
            // rows in this method. The date fields all share one fixed constant value.
            dataBuilder.SetDefaultData(new folder
            {
                batchnum = 0,
                datemodified = new DateTime(1964, 1, 1),
                enddate = new DateTime(1964, 1, 1),
                eyesonly = 0,
                foldercreatedate = new DateTime(1964, 1, 1),
                foldername = "Crippled Statements Folders",
                foldernum = 1,
                foldertypenum = 1,
                managedstatus = 0,
                numbernotes = 0,
                parentfoldernum = 0,
                reservedoc = 0,
                reservefolder = 0,
                startdate = new DateTime(1964, 1, 1),
                status = 0,
                usernum = 1
            }, new folder
            {
                batchnum = 0,
                datemodified = new DateTime(1964, 1, 1),
                enddate = new DateTime(1964, 1, 1),
                eyesonly = 0,
                foldercreatedate = new DateTime(1964, 1, 1),
                foldername = "Diverted Statements Folders",
                foldernum = 3,
                foldertypenum = 6,
                managedstatus = 0,
                numbernotes = 0,
                parentfoldernum = 0,
                reservedoc = 0,
                reservefolder = 0,
                startdate = new DateTime(1964, 1, 1),
                status = 0,
                usernum = 1
            });
            // Four folder types in two parent and child pairs linked by prntfoldertypenum. Type 2
            // names type 1 as its parent, and type 7 names type 6. Types 1 and 6 have parent 0.
            // The two child types share foldertypeflags 2. The parent types have flags 0 and 16384
            // respectively. Every other numeric field is 0 and both string template fields are
            // empty. Only the parent types 1 and 6 get folder rows in this method.
            dataBuilder.SetDefaultData(new foldertype
            {
                autonamestring = "%N - %D2",
                bitmapnum = 0,
                cqnum = 0,
                flags2 = 0,
                foldercolor = 0,
                folderorder = 0,
                foldertypeflags = 0,
                foldertypename = "Crippled Statement Parent Folder",
                foldertypenum = 1,
                iconnum = 0,
                intervalflags = 0,
                keygrouptablenum = 0,
                keysettablenum = 0,
                mincharspopup = 0,
                newtemplate = "",
                ordercolumn = 0,
                prntfoldertypenum = 0,
                reservename = "",
                seqnum = 0,
                subfolders = 0,
                templatenum = 0
            }, new foldertype
            {
                autonamestring = "%N - %D2",
                bitmapnum = 0,
                cqnum = 0,
                flags2 = 0,
                foldercolor = 0,
                folderorder = 0,
                foldertypeflags = 2,
                foldertypename = "Crippled Statement Folder",
                foldertypenum = 2,
                iconnum = 0,
                intervalflags = 0,
                keygrouptablenum = 0,
                keysettablenum = 0,
                mincharspopup = 0,
                newtemplate = "",
                ordercolumn = 0,
                prntfoldertypenum = 1,
                reservename = "",
                seqnum = 0,
                subfolders = 0,
                templatenum = 0
            }, new foldertype
            {
                autonamestring = "%N - %D2",
                bitmapnum = 0,
                cqnum = 0,
                flags2 = 0,
                foldercolor = 0,
                folderorder = 0,
                foldertypeflags = 16384,
                foldertypename = "Diverted Statement Parent Folder",
                foldertypenum = 6,
                iconnum = 0,
                intervalflags = 0,
                keygrouptablenum = 0,
                keysettablenum = 0,
                mincharspopup = 0,
                newtemplate = "",
                ordercolumn = 0,
                prntfoldertypenum = 0,
                reservename = "",
                seqnum = 0,
                subfolders = 0,
                templatenum = 0
            }, new foldertype
            {
                autonamestring = "%N - %D2",
                bitmapnum = 0,
                cqnum = 0,
                flags2 = 0,
                foldercolor = 0,
                folderorder = 0,
                foldertypeflags = 2,
                foldertypename = "Diverted Statement Folder",
                foldertypenum = 7,
                iconnum = 0,
                intervalflags = 0,
                keygrouptablenum = 0,
                keysettablenum = 0,
                mincharspopup = 0,
                newtemplate = "",
                ordercolumn = 0,
                prntfoldertypenum = 6,
                reservename = "",
                seqnum = 0,
                subfolders = 0,
                templatenum = 0
            });
            // Thirty-nine itemtype rows that merge, per item type, the doctype fields (name,
            // group, autoname, disk group, file type, in-use, revision), the doctyperevision page
            // and font settings and the doctypeext printautoname. They also add display and print
            // font numbers and a stapleautoname, all 1 or "%N - %D2". Example: type 11 "Vacation
            // Club" has the same autonamestring here as in doctype and the same 80 by 66 layout as
            // its revision row. The existence check in PostMigration counts rows of this table.
            dataBuilder.SetDefaultData(new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Accrual Loans",
                itemtypenum = FIRST_CHECK_ITEMTYPENUM,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%K00051.1 - %N - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Vacation Club",
                itemtypenum = 11,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Certificates of Deposit",
                itemtypenum = 12,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Escrow Loans",
                itemtypenum = 13,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Dealer Floor Plans",
                itemtypenum = 14,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "General Ledger",
                itemtypenum = 15,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Installment Loans",
                itemtypenum = 16,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Commercial Loans",
                itemtypenum = 17,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Mortgage Loans",
                itemtypenum = 18,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Lease Finance Loans",
                itemtypenum = 19,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N  Acct #: %K00051.1  - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Simple Interest Loans",
                itemtypenum = 20,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Real Time Loans",
                itemtypenum = 21,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N  Acct #: %K00051.1  - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Ready Reserve",
                itemtypenum = 22,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Savings",
                itemtypenum = 23,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Christmas Club",
                itemtypenum = 24,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N  Teller: %K00051.1 - Amount: %K00053.1  - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Teller Cash",
                itemtypenum = 25,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Revolving Line of Credit",
                itemtypenum = 26,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Miscellaneous Items",
                itemtypenum = 27,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "Transit Item  ABA #: %K00060.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Transit",
                itemtypenum = 28,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "Acct #: %K00051.1 - Ck#: %K00052.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Check Image",
                itemtypenum = 29,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "IRS",
                itemtypenum = 30,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Batch Header Ctrl Doc",
                itemtypenum = 31,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 91,
                itemtypename = "Unidentified Image",
                itemtypenum = 32,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Interest Credit",
                itemtypenum = 35,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Miscellaneous",
                itemtypenum = 36,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Deposit",
                itemtypenum = 37,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Debit Reversal",
                itemtypenum = 38,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Service Charge Credit",
                itemtypenum = 39,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Return Item",
                itemtypenum = 40,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Misc. Credit",
                itemtypenum = 41,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Pay Regardless",
                itemtypenum = 42,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Misc. Debit",
                itemtypenum = 43,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "NSF Charge",
                itemtypenum = 44,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Return Deposited Item",
                itemtypenum = 45,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Check Order Charge",
                itemtypenum = 46,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Service Charge",
                itemtypenum = 47,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Credit Reversal",
                itemtypenum = 48,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Closeout Transaction",
                itemtypenum = 49,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            }, new itemtype
            {
                autonamestring = "%N - Acct #: %K00051.1 - Amount: %K00053.1 - %D2",
                charsperline = 80,
                disfontnum = 1,
                diskgroupnum = 0,
                filetypenum = 2,
                fontnum = 1,
                inuse = 1,
                itemtypegroupnum = 90,
                itemtypename = "Fed Line Process",
                itemtypenum = 50,
                itrevnum = 1,
                linesperpage = 66,
                printautoname = "%N - %D2",
                printformatnum = 1,
                prtfontnum = 1,
                stapleautoname = "%N - %D2"
            });
            // The two item type groups used by all the types above: group 90, holding type 29 and
            // types 35 to 50, and group 91, holding the rest. Both are seeded with inuse 0. Their
            // itemtypegroupused values, 16 and 20, are given as literals and are not computed from
            // the item type lists in this method.
            dataBuilder.SetDefaultData(new itemtypegroup
            {
                inuse = 0,
                itemtypegroupname = "Checks - On Us & Related Images",
                itemtypegroupnum = 90,
                itemtypegroupused = 16
            }, new itemtypegroup
            {
                inuse = 0,
                itemtypegroupname = "Checks - Transit & Other Images",
                itemtypegroupnum = 91,
                itemtypegroupused = 20
            });
            // Keyword links for all 39 item types, each with keyreq 0 and seqnum counting from 0
            // per type. Most types get keyword types 51, 52, 53, 56, 57 and 58 at positions 0 to
            // 5. Some add more. Types 28 and 29 add 60, 70 and 73 at positions 6 to 8, type 32
            // adds 60 and 70, and types 35 to 39, 41, 43 to 46, 48 and 49 add 70 at position 6.
            // Type 50 drops 56, so 57, 58 and 60 take positions 3 to 5. Keep the sequence numbers
            // gapless when inserting a keyword.
            dataBuilder.SetDefaultData(new itemtypexkeyword
            {
                itemtypenum = FIRST_CHECK_ITEMTYPENUM,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = FIRST_CHECK_ITEMTYPENUM,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = FIRST_CHECK_ITEMTYPENUM,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = FIRST_CHECK_ITEMTYPENUM,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = FIRST_CHECK_ITEMTYPENUM,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = FIRST_CHECK_ITEMTYPENUM,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 11,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 11,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 11,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 11,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 11,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 11,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 12,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 12,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 12,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 12,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 12,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 12,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 13,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 13,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 13,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 13,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 13,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 13,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 14,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 14,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 14,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 14,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 14,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 14,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 15,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 15,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 15,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 15,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 15,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 15,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 16,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 16,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 16,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 16,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 16,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 16,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 17,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 17,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 17,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 17,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 17,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 17,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 18,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 18,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 18,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 18,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 18,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 18,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 19,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 19,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 19,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 19,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 19,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 19,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 20,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 20,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 20,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 20,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 20,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 20,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 21,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 21,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 21,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 21,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 21,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 21,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 22,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 22,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 22,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 22,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 22,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 22,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 23,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 23,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 23,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 23,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 23,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 23,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 24,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 24,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 24,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 24,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 24,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 24,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 25,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 25,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 25,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 25,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 25,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 25,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 26,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 26,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 26,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 26,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 26,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 26,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 27,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 27,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 27,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 27,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 27,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 27,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 28,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 28,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 28,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 28,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 28,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 28,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 28,
                keyreq = 0,
                keytypenum = 60,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 28,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 7
            }, new itemtypexkeyword
            {
                itemtypenum = 28,
                keyreq = 0,
                keytypenum = 73,
                seqnum = 8
            }, new itemtypexkeyword
            {
                itemtypenum = 30,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 30,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 30,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 30,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 30,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 30,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 31,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 31,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 31,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 31,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 31,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 31,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 32,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 32,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 32,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 32,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 32,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 32,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 32,
                keyreq = 0,
                keytypenum = 60,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 32,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 7
            }, new itemtypexkeyword
            {
                itemtypenum = 29,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 29,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 29,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 29,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 29,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 29,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 29,
                keyreq = 0,
                keytypenum = 60,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 29,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 7
            }, new itemtypexkeyword
            {
                itemtypenum = 29,
                keyreq = 0,
                keytypenum = 73,
                seqnum = 8
            }, new itemtypexkeyword
            {
                itemtypenum = 35,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 35,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 35,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 35,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 35,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 35,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 35,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 36,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 36,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 36,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 36,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 36,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 36,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 36,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 37,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 37,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 37,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 37,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 37,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 37,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 37,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 38,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 38,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 38,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 38,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 38,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 38,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 38,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 39,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 39,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 39,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 39,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 39,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 39,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 39,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 40,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 40,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 40,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 40,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 40,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 40,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 41,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 41,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 41,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 41,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 41,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 41,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 41,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 42,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 42,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 42,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 42,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 42,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 42,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 43,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 43,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 43,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 43,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 43,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 43,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 43,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 44,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 44,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 44,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 44,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 44,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 44,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 44,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 45,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 45,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 45,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 45,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 45,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 45,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 45,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 46,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 46,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 46,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 46,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 46,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 46,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 46,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 47,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 47,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 47,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 47,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 47,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 47,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 48,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 48,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 48,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 48,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 48,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 48,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 48,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 49,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 49,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 49,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 49,
                keyreq = 0,
                keytypenum = 56,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 49,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 49,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 5
            }, new itemtypexkeyword
            {
                itemtypenum = 49,
                keyreq = 0,
                keytypenum = 70,
                seqnum = 6
            }, new itemtypexkeyword
            {
                itemtypenum = 50,
                keyreq = 0,
                keytypenum = 51,
                seqnum = 0
            }, new itemtypexkeyword
            {
                itemtypenum = 50,
                keyreq = 0,
                keytypenum = 52,
                seqnum = 1
            }, new itemtypexkeyword
            {
                itemtypenum = 50,
                keyreq = 0,
                keytypenum = 53,
                seqnum = 2
            }, new itemtypexkeyword
            {
                itemtypenum = 50,
                keyreq = 0,
                keytypenum = 57,
                seqnum = 3
            }, new itemtypexkeyword
            {
                itemtypenum = 50,
                keyreq = 0,
                keytypenum = 58,
                seqnum = 4
            }, new itemtypexkeyword
            {
                itemtypenum = 50,
                keyreq = 0,
                keytypenum = 60,
                seqnum = 5
            });
            // A single parentxfolder row that places folder 1 under parent 0, matching that
            // folder's parentfoldernum. No row is given here for folder 3, although the folder
            // batch also gives it parent 0.
            dataBuilder.SetDefaultData(new parentxfolder
            {
                foldernum = 1,
                parentfoldernum = 0
            });
            // Thirty-two transaction code links, all for institution 0. Each trancode value
            // appears once, but one item type can take several codes. For example, type 37
            // receives codes 3, 102, 130 and 131, and type 29 receives 34, 147 and 158. Type 24 is
            // the only group-91 type linked. Types 41 and 50 and the other group-91 types get no
            // code. Every item type number used here also appears in the doctype and itemtype
            // lists.
            dataBuilder.SetDefaultData(new trancodexref
            {
                institution = 0,
                itemtypenum = 35,
                trancode = 1
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 36,
                trancode = 2
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 37,
                trancode = 3
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 38,
                trancode = 5
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 39,
                trancode = 6
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 40,
                trancode = 8
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 24,
                trancode = 11
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 42,
                trancode = 25
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 43,
                trancode = 27
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 44,
                trancode = 28
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 45,
                trancode = 29
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 46,
                trancode = 30
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 47,
                trancode = 31
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 29,
                trancode = 34
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 48,
                trancode = 36
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 49,
                trancode = 37
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 35,
                trancode = 136
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 36,
                trancode = 132
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 37,
                trancode = 102
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 37,
                trancode = 130
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 37,
                trancode = 131
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 39,
                trancode = 134
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 40,
                trancode = 122
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 42,
                trancode = 150
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 43,
                trancode = 151
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 44,
                trancode = 156
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 45,
                trancode = 144
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 29,
                trancode = 147
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 29,
                trancode = 158
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 48,
                trancode = 142
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 48,
                trancode = 143
            }, new trancodexref
            {
                institution = 0,
                itemtypenum = 49,
                trancode = 197
            });
        }

        /// <summary>
        /// Count query built once per type and shared by every instance: a count of ITEMTYPENUM
        /// from itemtype where ITEMTYPENUM equals 10. PostMigration reads the count from the single
        /// result row and compares it with 1. The value 10L is written out here instead of using
        /// FIRST_CHECK_ITEMTYPENUM, so the two must be kept equal by hand. The field is static and
        /// assigned only in this initializer.
        /// </summary>
        private static IQuery _checkQuery = Select.Columns(itemtype.Columns.ITEMTYPENUM.SQLCountOf())
            .From<itemtype>()
            .Where.Column(itemtype.Columns.ITEMTYPENUM).Equals.ConstantValue(10L)
            .EndQuery;
    }
}
