using Meldanix.Core.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Creates instances of the FolderNoteTypeDataAccessAdapter class.
    /// This class is not normally constructed by client code. It is
    /// constructed by some static method.
    /// 
    /// Note- this file is generated. Changes will be lost.
    /// </summary>
    public class FolderNoteTypeDataAccessAdapterFactory : IFolderNoteTypeDataAccessFactory
    {
        /// <summary>
        /// Creates default IFolderNoteTypeDataAccess
        /// </summary>
        public IFolderNoteTypeDataAccess Create(Session session)
        {
            // The context is opened on the session's data source.
            return Create(session,
                Core.Infrastructure.FolderNoteTypeContext.Create(session.DataSourceName));
        }

        /// <summary>
        /// Creates IFolderNoteTypeDataAccess with context
        /// </summary>
        public IFolderNoteTypeDataAccess Create(Session session, Core.Infrastructure.IFolderNoteTypeContext context)
        {
            // Keeps the session so conversions can use it.
            return new FolderNoteTypeDataAccessAdapter(session, context);
        }

        /// <summary>
        /// Creates default IFolderNoteTypeDataAccess
        /// </summary>
        public IFolderNoteTypeDataAccess Create(string dataSourceName)
        {
            // Overload without a session; the resulting adapter holds a null session.
            return Create(dataSourceName,
                Core.Infrastructure.FolderNoteTypeContext.Create(dataSourceName));
        }

        /// <summary>
        /// Creates IFolderNoteTypeDataAccess with context
        /// </summary>
        public IFolderNoteTypeDataAccess Create(string dataSourceName, Core.Infrastructure.IFolderNoteTypeContext context)
        {
            // Adapters built here pass a null session to every conversion.
            return new FolderNoteTypeDataAccessAdapter(dataSourceName, context);
        }
    }
}
