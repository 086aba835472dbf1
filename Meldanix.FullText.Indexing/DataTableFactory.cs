using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Common;

namespace Meldanix.FullText.Indexing;

/// <summary>
/// Factory class to for various data tables via internal subclasses
/// </summary>
[ExcludeFromCodeCoverage]
internal static class DataTableFactory
{
    /// <summary>
    /// Factory subclass for NewItemTables
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal static class NewItemTable
    {
        /// <summary>
        /// Method to create a new DataTable
        /// </summary>
        /// <returns>A new DataTable object</returns>
        internal static DataTable Create()
        {
            var columns = new DataColumn[]
            {
                new DataColumn("itemnum", typeof(long)),
                new DataColumn("docrevnum", typeof(long)),
                new DataColumn("filetypenum", typeof(long)),
                new DataColumn("ftobjectid", typeof(long))
            };

            var table = new DataTable();
            table.Columns.AddRange(columns);

            // no duplicate entries
            var constraint = new UniqueConstraint(new DataColumn[] { table.Columns[0], table.Columns[1], table.Columns[2] });
            table.Constraints.Add(constraint);

            return table;
        }

        /// <summary>
        /// Adds a new row to the NewItems table
        /// </summary>
        /// <param name="table">Table to add a row to</param>
        /// <param name="itemnum">Field to set on the new row</param>
        /// <param name="docrevnum">Field to set on the new row</param>
        /// <param name="filetypenum">Field to set on the new row</param>
        /// <param name="ftobjectid">Field to set on the new row</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the values passed are out of range for their number types</exception>
        internal static void AddRow(DataTable table, long itemnum, long docrevnum, long filetypenum, long ftobjectid)
        {
            // Item, file type and object ID must be positive. A revision may be zero, so revision
            // 0 is valid.
            Guard.VerifyArgumentGreaterThanZero(itemnum, nameof(itemnum));
            Guard.VerifyArgumentGreaterThanZero(filetypenum, nameof(filetypenum));
            Guard.VerifyArgumentGreaterThanZero(ftobjectid, nameof(ftobjectid));
            Guard.VerifyArgumentGreaterThanEqualZero(docrevnum, nameof(docrevnum));

            // NewRow only builds a row that matches the schema; the row joins the table, and the
            // constraint is checked, only at Rows.Add.
            DataRow row = table.NewRow();
            // Columns are set by name, so the names used here must match the names in Create.
            row.SetField("itemnum", itemnum);
            row.SetField("docrevnum", docrevnum);
            row.SetField("filetypenum", filetypenum);
            row.SetField("ftobjectid", ftobjectid);
            table.Rows.Add(row);
        }
    }

    /// <summary>
    /// Factory subclass for IndexJobCompletedItemTables
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal static class CompletedItemTable
    {
        /// <summary>
        /// Method to create a new DataTable
        /// </summary>
        /// <returns>A new DataTable object</returns>
        internal static DataTable Create()
        {
            var columns = new DataColumn[]
            {
                new DataColumn("ftobjectid", typeof(long))
            };

            var table = new DataTable();
            table.Columns.AddRange(columns);

            // no duplicate entries
            var constraint = new UniqueConstraint(new DataColumn[] { table.Columns[0] });
            table.Constraints.Add(constraint);

            return table;
        }

        /// <summary>
        /// Adds a new row to the completed items table
        /// </summary>
        /// <param name="table">Table to add a row to</param>
        /// <param name="ftobjectid">Field to set on the new row</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the values passed are out of range for their number types</exception>
        internal static void AddRow(DataTable table, long ftobjectid)
        {
            // Zero and negative IDs are rejected before the row is built, so the table never holds
            // them.
            Guard.VerifyArgumentGreaterThanZero(ftobjectid, nameof(ftobjectid));

            DataRow row = table.NewRow();
            // The column name must match the one defined in Create, or SetField throws.
            row.SetField("ftobjectid", ftobjectid);
            table.Rows.Add(row);
        }
    }
}
