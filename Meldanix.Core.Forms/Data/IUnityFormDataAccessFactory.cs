namespace Meldanix.Core.Forms.Data
{
    /// <summary>
    /// A factory for Unity Forms Data Access arguments
    /// </summary>
    public interface IUnityFormDataAccessFactory
    {
        /// <summary>
        /// Creates an IUnityFormDataAccess object for a
        /// given data source
        /// </summary>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        IUnityFormDataAccess Create(string dataSource);
    }
}
