using Meldanix.Core.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Creates instances of the ExtSystemDefDataAccessAdapter class.
    /// This class is not normally constructed by client code. It is
    /// constructed by some static method.
    /// 
    /// Note- this file is generated. Changes will be lost.
    /// </summary>
    public class ExtSystemDefDataAccessAdapterFactory : IExtSystemDefDataAccessFactory
    {
        /// <summary>
        /// Creates default IExtSystemDefDataAccess
        /// </summary>
        public IExtSystemDefDataAccess Create(string dataSourceName)
        {
            // The context is opened on the same data source the adapter converts against.
            return Create(dataSourceName,
                Core.Infrastructure.ExtSystemDefContext.Create(dataSourceName));
        }

        /// <summary>
        /// Creates IExtSystemDefDataAccess with context
        /// </summary>
        public IExtSystemDefDataAccess Create(string dataSourceName, Core.Infrastructure.IExtSystemDefContext context)
        {
            // Overload that accepts a prepared context, for example one shared with other work.
            return new ExtSystemDefDataAccessAdapter(dataSourceName, context);
        }
    }
}
