using Meldanix.Core.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Creates instances of the GatewayDataAccessAdapter class.
    /// This class is not normally constructed by client code. It is
    /// constructed by some static method.
    /// 
    /// Note- this file is generated. Changes will be lost.
    /// </summary>
    public class GatewayDataAccessAdapterFactory : IGatewayDataAccessFactory
    {
        /// <summary>
        /// Creates default IGatewayDataAccess
        /// </summary>
        public IGatewayDataAccess Create(string dataSourceName)
        {
            // Context and adapter share one data source name.
            return Create(dataSourceName,
                Core.Infrastructure.GatewayContext.Create(dataSourceName));
        }

        /// <summary>
        /// Creates IGatewayDataAccess with context
        /// </summary>
        public IGatewayDataAccess Create(string dataSourceName, Core.Infrastructure.IGatewayContext context)
        {
            // The adapter constructor is public, so it can also be built without this factory.
            return new GatewayDataAccessAdapter(dataSourceName, context);
        }
    }
}
