namespace Meldanix.UserDefinedCustomQuery.Modules
{
    /// <summary>
    /// The public API for consumers of the UserDefinedCustomQuery library
    /// </summary>
    /// <remarks>
    /// A singleton of this interface will be constructed by the
    /// <see cref="Core"/> plugin. All of UserDefinedCustomQuery's public
    /// operations can be accessed through a singleton.
    /// </remarks>
    public interface IUserDefinedCustomQueryModule
    {
        /// <summary>
        /// Both members are always non-null in the default implementation: Core is checked at
        /// construction and Query is created on first read.
        /// </summary>
        ICoreWrapper Core { get; }
        IQueryModule Query { get; }
    }
}
