namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Gets display properties by context.
    /// </summary>
    public interface IDisplayObjPropsProvider : IProviderBase
    {
        ICoreObjectList<IDisplayObjProps> GetDisplayObjProps(string dataSourceName);
        /// <summary>
        /// Gets DisplayObjProps based on the specified contextType and contextId.
        /// </summary>
        /// <param name="dataSourceName">Datasource name.</param>
        /// <param name="contextType">Type of DisplayObjProps.</param>
        /// <param name="contextId">The Id of the ContextType specified.</param>
        /// <returns>The DisplayObjProps</returns>
        ICoreObjectList<IDisplayObjProps> GetDisplayObjPropsWithContext(string dataSourceName, ContextType contextType, long contextId);
    }
}
