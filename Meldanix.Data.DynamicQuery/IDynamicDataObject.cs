namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for data objects which would rather be created via the new
    /// <see cref="DynamicQuery"/> apis.
    /// </summary>
    /// <remarks>
    /// This obviously is not for existing data objects (which can't change
    /// interfaces and don't rely on dynamic apis), but rather new development.
    /// </remarks>
    public interface IDynamicDataObject {
        /// <summary>
        /// The dynamically constructed table definition used by the dynamic SQL API.
        /// </summary>
        TableDefinition TableDefinition { get; }
    }
}
