namespace Meldanix.Workflow.PropertyBags {
    /// <summary>
    /// Entry point for the three bag kinds. Reads are cached unless the caller passes NoCache.
    /// </summary>
    public interface IPropertyBagProvider {
        /// <summary>
        /// Returns a session property bag with the specified cache policy for the specified session.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="cachePolicy"></param>
        /// <returns></returns>
        ISessionPropertyBag GetSessionPropertyBag(
            ISession session,
            PropertyBagCachePolicy cachePolicy = PropertyBagCachePolicy.CacheReads);

        /// <summary>
        /// Returns the property bag with the specified cache policy for the specified session, workitem and lifecycle
        /// combination.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="lifeCycleID"></param>
        /// <param name="workItem"></param>
        /// <param name="cachePolicy"></param>
        /// <returns></returns>
        IWorkItemPersistentPropertyBag GetWorkItemPersistentPropertyBag(
            ISession session,
            long lifeCycleID,
            IWorkItem workItem,
            PropertyBagCachePolicy cachePolicy = PropertyBagCachePolicy.CacheReads);

        /// <summary>
        /// Creates a scoped property bag with the specified cache policy for the specified session.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="cachePolicy"></param>
        /// <returns></returns>
        IScopedPropertyBag CreateScopedPropertyBag(
            ISession session,
            PropertyBagCachePolicy cachePolicy = PropertyBagCachePolicy.CacheReads);
    }
}
