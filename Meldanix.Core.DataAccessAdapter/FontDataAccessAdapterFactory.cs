using Meldanix.Core.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Creates instances of the FontDataAccessAdapter class.
    /// This class is not normally constructed by client code. It is
    /// constructed by some static method.
    /// 
    /// Note- this file is generated. Changes will be lost.
    /// </summary>
    public class FontDataAccessAdapterFactory : IFontDataAccessFactory
    {
        /// <summary>
        /// Creates default IFontDataAccess
        /// </summary>
        public IFontDataAccess Create(string dataSource)
        {
            // Context and adapter use the same data source string.
            return Create(dataSource,
                Core.Infrastructure.FontContext.Create(dataSource));
        }

        /// <summary>
        /// Creates IFontDataAccess with context
        /// </summary>
        public IFontDataAccess Create(string dataSource, Core.Infrastructure.IFontContext context)
        {
            // Accepts an existing context instead of creating a new one.
            return new FontDataAccessAdapter(dataSource, context);
        }
    }
}
