using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events
{
    /// <summary>
    /// Holds information for what column of a row to update in the export package.
    /// </summary>
    public class UpdatedRowInfo
    {
        /// <summary>
        /// Gets the row that was modified.
        /// </summary>
        public IReadOnlyRow Row { get; }

        /// <summary>
        /// Gets the column name that was updated.
        /// </summary>
        public string ColumnName { get; }

        /// <summary>
        /// Gets the updated column value for the row.
        /// </summary>
        public string UpdatedColumnValue { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdatedRowInfo"/> class.
        /// </summary>
        /// <param name="rowGuid">The row that was modified.</param>
        /// <param name="columnName">Column name that was modified.</param>
        /// <param name="updatedColumnValue">The updated column value after the modification.</param>
        public UpdatedRowInfo(IReadOnlyRow rowGuid, string columnName, string updatedColumnValue)
        {
            // The parameter is named rowGuid but holds the row object itself.
            Row = rowGuid;
            ColumnName = columnName;
            UpdatedColumnValue = updatedColumnValue;
        }
    }
}
