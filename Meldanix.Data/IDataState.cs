namespace Meldanix.Data
{
    /// <summary>
    /// Contains information about a query
    /// </summary>
    public interface IDataState
    {
        /// <summary>
        /// Indicates whether or not this is a new query
        /// </summary>
        bool IsNew { get; set; }
        /// <summary>
        /// Indicates whether or not this query is dirty
        /// </summary>
        bool IsDirty { get; set; }
    }
}
