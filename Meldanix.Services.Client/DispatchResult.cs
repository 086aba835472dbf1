namespace Meldanix.Services.Client
{
    /// <summary>
    /// How the dispatch of a queued service request ended.
    /// </summary>
    public enum DispatchResult
    {
        /// <summary>
        /// The request was executed.
        /// </summary>
        Succeeded,
        /// <summary>
        /// The request failed.
        /// </summary>
        Failed,
        /// <summary>
        /// The request was no longer valid when its turn came.
        /// </summary>
        Expired
    }
}
