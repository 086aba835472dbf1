using Meldanix.Core.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Creates instances of the EnvelopeDataAccessAdapter class.
    /// This class is not normally constructed by client code. It is
    /// constructed by some static method.
    /// 
    /// Note- this file is generated. Changes will be lost.
    /// </summary>
    public class EnvelopeDataAccessAdapterFactory : IEnvelopeDataAccessFactory
    {
        /// <summary>
        /// Creates default IEnvelopeDataAccess
        /// </summary>
        public IEnvelopeDataAccess Create(Session session)
        {
            // The context is created for the session's data source, so both ends share one
            // database.
            return Create(session,
                Core.Infrastructure.EnvelopeContext.Create(session.DataSourceName));
        }

        /// <summary>
        /// Creates IEnvelopeDataAccess with context
        /// </summary>
        public IEnvelopeDataAccess Create(Session session, Core.Infrastructure.IEnvelopeContext context)
        {
            return new EnvelopeDataAccessAdapter(session, context);
        }

        /// <summary>
        /// Creates default IEnvelopeDataAccess
        /// </summary>
        public IEnvelopeDataAccess Create(string dataSourceName)
        {
            // Overload for callers without a session; adapters built this way hold a null session.
            return Create(dataSourceName,
                Core.Infrastructure.EnvelopeContext.Create(dataSourceName));
        }

        /// <summary>
        /// Creates IEnvelopeDataAccess with context
        /// </summary>
        public IEnvelopeDataAccess Create(string dataSourceName, Core.Infrastructure.IEnvelopeContext context)
        {
            // Yields an adapter whose _session stays null, which is then passed on to every
            // conversion.
            return new EnvelopeDataAccessAdapter(dataSourceName, context);
        }
    }
}
