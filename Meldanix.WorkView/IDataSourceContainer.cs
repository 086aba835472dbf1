namespace Meldanix.WorkView
{
    /// <summary>
    /// Exposes where a container's data comes from. The pair is read together: DataSourceType says
    /// how to read DataSourceID.
    /// </summary>
    public interface IDataSourceContainer
    {
        #region Public Properties
        /// <summary>
        /// Type of the container's data source.
        /// </summary>
        ComponentDataSourceType DataSourceType { get; }

        /// <summary>
        /// ID of the container's data source.
        /// </summary>
        long DataSourceID { get; }
        #endregion // Public Properties
    }
}
