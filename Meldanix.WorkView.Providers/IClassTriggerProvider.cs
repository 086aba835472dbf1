namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Gets class triggers, from the cache or through the data source.
    /// </summary>
    public interface IClassTriggerProvider : IProviderBase
    {
        // gets data from the cache
        IClassTrigger FromID(ISession session, long ClassTriggerID);  
		/// <summary>
		/// Data source form of the session lookup above.
		/// </summary>
		IClassTrigger FromID(string dataSourceName, long ClassTriggerID);

        ICoreObjectList<IClassTrigger> GetClassTriggers(ISession session);
        ICoreObjectList<IClassTrigger> GetClassTriggers(string dataSourceName);

        /// <summary>
        /// Returns all the class's triggers.
        /// </summary>
        ICoreObjectList<IClassTrigger> GetClassTriggersByClassID(string dataSourceName, long ClassID);
        /// <summary>
        /// Returns only the validation triggers for the class, a subset of those from
        /// GetClassTriggersByClassID.
        /// </summary>
        ICoreObjectList<IClassTrigger> GetValidationClassTriggersByClassID(string dataSourceName, long ClassID);

        // If this trigger isn't found, throw a WorkViewCachedDataNotFoundException if throwNotFound = true,
        // otherwise return null
        IClassTrigger GetClassTriggerByName(string dataSourceName, string aggregateName, bool throwNotFound = true);
    }
}
