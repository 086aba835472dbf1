using Meldanix.Core.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Creates instances of the ExternalDatabaseConfigurationDataAccessAdapter class.
    /// This class is not normally constructed by client code. It is
    /// constructed by some static method.
    /// 
    /// Note- this file is generated. Changes will be lost.
    /// </summary>
    public class ExternalDatabaseConfigurationDataAccessAdapterFactory : IExternalDatabaseConfigurationDataAccessFactory
    {
        /// <summary>
        /// Creates default IExternalDatabaseConfigurationDataAccess
        /// </summary>
        public IExternalDatabaseConfigurationDataAccess Create(string dataSource)
        {
            // The same data source string names both the context and the adapter, keeping
            // conversions and queries on one database.
            return Create(dataSource,
                Core.Infrastructure.ExternalDatabaseConfigurationContext.Create(dataSource));
        }

        /// <summary>
        /// Creates IExternalDatabaseConfigurationDataAccess with context
        /// </summary>
        public IExternalDatabaseConfigurationDataAccess Create(string dataSource, Core.Infrastructure.IExternalDatabaseConfigurationContext context)
        {
            // Lets a caller pass an existing context instead of creating one.
            return new ExternalDatabaseConfigurationDataAccessAdapter(dataSource, context);
        }
    }
}
