using System;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
    /// <summary>
    /// Provides constants used in validation that are based on settings.
    /// </summary>
    internal class ValidationRuleProvider : IValidationRuleProvider
    {
        /// <summary>
        /// Provides the maximum length of the identifier system.
        /// </summary>
        public long MaximumIdentifierSystemLength => _identifierSystemColumnLength.Value;

        /// <summary>
        /// Provides the maximum length of the identifier value.
        /// </summary>
        public long MaximumIdentifierValueLength => _identifierValueColumnLength.Value;

        /// <summary>
        /// Provides the maximum length of the unique identifier system.
        /// </summary>
        public long MaximumUniqueIdentifierSystemLength => _uniqueIdentifierSystemColumnLength.Value;

        /// <summary>
        /// Provides the maximum length of the unique identifier value.
        /// </summary>
        public long MaximumUniqueIdentifierValueLength => _uniqueIdentifierValueColumnLength.Value;

        /// <summary>
        /// The column length for IDSYSTEM from DocumentReferenceIdentifiers table.
        /// </summary>
        private static readonly Lazy<long> _identifierSystemColumnLength = new Lazy<long>(
            () => getColumnLength(fhirdocrefidentifier.TableName, fhirdocrefidentifier.Columns.IDSYSTEM));

        /// <summary>
        /// The column length for IDVALUE from DocumentReferenceIdentifiers table.
        /// </summary>
        private static readonly Lazy<long> _identifierValueColumnLength = new Lazy<long>(
            () => getColumnLength(fhirdocrefidentifier.TableName, fhirdocrefidentifier.Columns.IDVALUE));

        /// <summary>
        /// The column length for IDSYSTEM from DocumentReferenceUniqueIds table.
        /// </summary>
        private static readonly Lazy<long> _uniqueIdentifierSystemColumnLength = new Lazy<long>(
            () => getColumnLength(fhirdocrefuniqueid.TableName, fhirdocrefuniqueid.Columns.IDSYSTEM));

        /// <summary>
        /// The column length for IDVALUE from DocumentReferenceUniqueIds table.
        /// </summary>
        private static readonly Lazy<long> _uniqueIdentifierValueColumnLength = new Lazy<long>(
            () => getColumnLength(fhirdocrefuniqueid.TableName, fhirdocrefuniqueid.Columns.IDVALUE));

        /// <summary>
        /// Gets the length of the column from table definition.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        /// <param name="columnName">The column name.</param>
        /// <returns>Length of value column for identifiers.</returns>
        private static long getColumnLength(string tableName, string columnName)
        {
            // Reads the column width from the table definition; each Lazy field above calls this
            // once per process, so a schema change takes effect only after restart.
            var tableDefinition = TableDefinitionManager.GetTableDefinition<string>(tableName);
            return tableDefinition.GetColumnDefinition(columnName).ColumnLength;
        }
    }
}
