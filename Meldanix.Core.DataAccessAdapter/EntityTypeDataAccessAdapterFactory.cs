using Meldanix.Core.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Creates instances of the EntityTypeDataAccessAdapter class.
    /// This class is not normally constructed by client code. It is
    /// constructed by some static method.
    /// 
    /// Note- this file is generated. Changes will be lost.
    /// </summary>
    public class EntityTypeDataAccessAdapterFactory : IEntityTypeDataAccessFactory
    {
        /// <summary>
        /// Creates default IEntityTypeDataAccess
        /// </summary>
        public IEntityTypeDataAccess Create(Session session)
        {
            // The context is built from the session's data source name, so the adapter and its
            // context always target the same database.
            return Create(session,
                Core.Infrastructure.EntityTypeContext.Create(session.DataSourceName));
        }

        /// <summary>
        /// Creates IEntityTypeDataAccess with context
        /// </summary>
        public IEntityTypeDataAccess Create(Session session, Core.Infrastructure.IEntityTypeContext context)
        {
            // Supplying a context directly lets a caller reuse an existing one instead of opening
            // a new one per adapter.
            return new EntityTypeDataAccessAdapter(session, context);
        }
    }
}
