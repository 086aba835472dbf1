using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
	/// <summary>
	/// A utility class for loading data from a <see cref="IDataObjectLoader"/> into a data table.
	/// <para />Requires the data table's table name property match the corresponding value of the data being loaded.
	/// </summary>
	internal sealed class DataTableLoader
    {
        /// <summary>
        /// Loads the data from the data loader to the data table.
        /// </summary>
        /// <param name="loader">The <see cref="IDataObjectLoader" /> whose data is being read.</param>
        /// <param name="dataTable">The <see cref="DataTable" /> who will have its&#160;data set.</param>
        [SuppressMessage("Microsoft.Design","CA1062:PreconditionsRequireALittleExtraCare", Justification = "Heatup cost does not warrant null-check, exception will easily be named.")]
        internal static void LoadDataTable(IDataObjectLoader loader, DataTable dataTable)
        {
            Guard.VerifyArgumentNotNull(loader, nameof(loader));
            Guard.VerifyArgumentNotNull(dataTable, nameof(dataTable));
            Guard.VerifyArgumentNotNull(loader.SpecifiedColumns, nameof(loader.SpecifiedColumns));

            DataRow dataRow = dataTable.NewRow();

            // Only columns belonging to the table named by the DataTable's TableName are loaded.
            foreach ((DatabaseColumn column, int ordinal) in loader.SpecifiedColumns.OfType(dataTable.TableName))
            {
                DataColumn dataColumn = dataRow.Table.Columns[column.Header];
                // Every loaded column must already exist in the DataTable, matched by header.
                if (dataColumn == null)
                {
                    throw new System.InvalidOperationException(StringFormatter.Invariant("The {0} column was not found in the DataTable", column.Header));
                }
                column.Load(loader, ordinal);
                column.PopulateDataColumn(dataRow, dataColumn);
            }

            // The row is added once, after all columns are filled, so a missing column leaves the
            // table without a partial row.
            dataTable.Rows.Add(dataRow);
        }
    }
}
