namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// Interface to end the delete configuration
    /// </summary>
    public interface IEndDelete
    {
        /// <summary>
        /// End returns the finished Delete.
        /// </summary>
        Delete End { get; }
    }
}
