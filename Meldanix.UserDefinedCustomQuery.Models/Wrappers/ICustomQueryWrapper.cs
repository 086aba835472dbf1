namespace Meldanix.UserDefinedCustomQuery.Models.Wrappers
{
    /// <summary>
    /// Custom Query Wrapper for exposing static properties of a SearchConfiguration.CustomQuery
    /// </summary>
    public interface ICustomQueryWrapper
    {
        /// <summary>
        /// The ID of the wrapped configuration query.
        /// </summary>
        long ID { get; }
    }
}
