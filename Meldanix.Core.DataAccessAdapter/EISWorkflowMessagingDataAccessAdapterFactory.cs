using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory class for creating a IEISWorkflowMessagingDataAccess instance.
    /// </summary>
    public class EISWorkflowMessagingDataAccessAdapterFactory : IEISWorkflowMessagingDataAccessFactory
    {
        #region Factory Methods
        /// <summary>
        /// Create method for creating an instance of IEISWorkflowMessagingDataAccess.
        /// </summary>
        /// <param name="dataSourceName">SQL database.</param>
        /// <returns>An instance of IEISWorkflowMessagingDataAccess</returns>
        public IEISWorkflowMessagingDataAccess Create(string dataSourceName)
        {
            // The messaging context is made from the same data source name that the adapter is
            // given.
            return Create(dataSourceName, EISWorkflowMessagingContext.Create(dataSourceName));
        }

        /// <summary>
        /// Create method for creating an instance of IEISWorkflowMessagingDataAccess.
        /// </summary>
        /// <param name="dataSourceName">SQL database.</param>
        /// <param name="context">InMemory database.</param>
        /// <returns>An instance of IEISWorkflowMessagingDataAccess</returns>
        public IEISWorkflowMessagingDataAccess Create(string dataSourceName, IEISWorkflowMessagingContext context)
        {
            // The adapter type is not declared among these files; this overload lets the caller
            // supply the context.
            return new EISWorkflowMessagingDataAccessAdapter(dataSourceName, context);
        }
        #endregion
    }
}
