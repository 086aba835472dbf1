namespace Meldanix.ReportingDashboards.QueryEngines
{
    using Meldanix.ReportingDashboards.Shared.Enumerations;
    using Meldanix.ReportingDashboards.Shared.Interfaces;

    /// <summary>
    /// A query column.
    /// </summary>
    public interface IQueryColumn
    {
        /// <summary>
        /// Gets the input definition. Note: The input definition's ID is the column ID.
        /// </summary>
        /// <returns>The current input definition</returns>
        IInputDefinition GetInputDefinition();

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        ReportDataTypeCode ReportDataTypeCode { get; }

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        string NameLocalized { get; }

        /// <summary>
        /// Gets the column ID.
        /// </summary>
        string ColumnID { get; }

        /// <summary>
        /// Gets the serialization options.
        /// </summary>
        RDColumnSerializationOptions ColumnSerialization { get; }
    }
}
