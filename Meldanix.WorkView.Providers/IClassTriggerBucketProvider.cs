namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Gets class trigger buckets.
    /// </summary>
    public interface IClassTriggerBucketProvider : IProviderBase
    {
        // Get data from the cache
        IClassTriggerBucket FromID(ISession session, long ClassTriggerBucketID);  //returns null if cache not initialized
		/// <summary>
		/// The data source overload carries no null-if-uninitialised note, unlike the session
		/// overload above.
		/// </summary>
		IClassTriggerBucket FromID(string dataSourceName, long ClassTriggerBucketID);

        /// <summary>
        /// This session overload can return null, so callers must check the result before
        /// iterating.
        /// </summary>
        ICoreObjectList<IClassTriggerBucket> GetClassTriggerBuckets(ISession session); //returns null if the cache is not initialized
        ICoreObjectList<IClassTriggerBucket> GetClassTriggerBuckets(string dataSourceName);

        /// <summary>
        /// Filters the buckets by aggregate id.
        /// </summary>
        ICoreObjectList<IClassTriggerBucket> GetClassTriggerBucketsForAggregate(string dataSourceName, long aggregateID);
    }
}
