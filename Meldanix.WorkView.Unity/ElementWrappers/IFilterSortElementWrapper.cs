namespace Meldanix.WorkView.Unity.ElementWrappers
{
    /// <summary>
    /// Interface defining a sort configured in the client for a specified Filter Query.
    /// </summary>
    public interface IFilterSortElementWrapper
    {
        /// <summary>
        /// The attribute column the sort is configured for.
        /// </summary>
        string NamedDottedAddress { get; }

        /// <summary>
        /// The sort order of the configured sort.
        /// </summary>
        SortType SortType { get; }
    }
}
