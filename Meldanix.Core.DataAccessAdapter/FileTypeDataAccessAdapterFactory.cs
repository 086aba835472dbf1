using Meldanix.Core.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Creates instances of the FileTypeDataAccessAdapter class.
    /// This class is not normally constructed by client code. It is
    /// constructed by some static method.
    /// 
    /// Note- this file is generated. Changes will be lost.
    /// </summary>
    public partial class FileTypeDataAccessAdapterFactory : IFileTypeDataAccessFactory
    {
        /// <summary>
        /// Creates default IFileTypeDataAccess
        /// </summary>
        public IFileTypeDataAccess Create(string dataSourceName)
        {
            // The context and the adapter share the one data source name.
            return Create(dataSourceName,
                Core.Infrastructure.FileTypeContext.Create(dataSourceName));
        }

        /// <summary>
        /// Creates IFileTypeDataAccess with context
        /// </summary>
        public IFileTypeDataAccess Create(string dataSourceName, Core.Infrastructure.IFileTypeContext context)
        {
            // The adapter class is nested in this partial factory, so it can only be reached
            // through the factory.
            return new FileTypeDataAccessAdapter(dataSourceName, context);
        }
    }
}
