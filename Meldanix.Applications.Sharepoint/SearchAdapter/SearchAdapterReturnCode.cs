namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// Container item returned return codes to the search engine when crawling.
    /// </summary>
    public enum SearchAdapterReturnCode : int
    {
        /// <summary>
        /// Denotes that the returned item is an item (not a container)
        /// </summary>
        Item = 0,
        /// <summary>
        /// Denotes that the return item is a container
        /// </summary>
        Container = 1,
        /// <summary>
        /// Denotes the the return item is a container that has subsequent containers.
        /// </summary>
        ContinueContainer = 2,
        /// <summary>
        /// Denotes the the return container item is the last container
        /// </summary>
        LastContainer = 4,
        /// <summary>
        /// Denotes that no items were present to crawl
        /// </summary>
        ItemNotFound = 8,
        /// <summary>
        /// Denotes that there an item was present, but hasn't been modified since the last crawl
        /// </summary>
        ItemNotModified = 16
    }
}
