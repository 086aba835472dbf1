namespace Meldanix.OnBaseApps.DataAccess
{
    /// <summary>
    /// A container for a data object.
    /// </summary>
    /// <typeparam name="T">The type of the data object.</typeparam>
    public interface IDataObjectContainer<T>
    {
        /// <summary>
        /// Returns a copy of the data object.
        /// </summary>
        /// <remarks>
        /// This should be used when modifying or saving a data object 
        /// because it will not affect the object in the underlying cache.
        /// </remarks>
        /// <returns>A copy of the data object.</returns>
        T GetDataObjectCopy();

        /// <summary>
        /// The name of the application data source the cached object is stored in.
        /// </summary>
        string DataSourceName { get; }
    }
}
