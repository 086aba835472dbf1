using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    public partial class FileTypeDataAccessAdapterFactory
    {
        /// <summary>
        /// Data Access Layer Adapter for FileTypeDataAccess
        /// This class is databinder independent you should not reference databinder in this class
        /// </summary> 
        internal class FileTypeDataAccessAdapter : IFileTypeDataAccess
        {
            #region Class Member Declarations
            private string _dataSourceName;
            private IFileTypeContext _context;
            #endregion Class Member Declarations

            #region Constructors

            /// <summary> 
            /// Creates a new instance
            /// </summary> 
            internal FileTypeDataAccessAdapter(string DataSourceName, IFileTypeContext context)
            {
                // The parameter is capitalised unlike the other adapters, but is stored the same
                // way.
                _dataSourceName = DataSourceName;
                _context = context;
            }
            #endregion Constructors

            #region Methods

            /// <summary>
            /// Method GetFileTypes
            /// </summary>
            public FileTypeList GetFileTypes()
            {
                // No null check here; the context must return a sequence.
                return _context.GetFileTypes().ConvertTo<filetype,FileTypeList>(_dataSourceName);
            }
        
            /// <summary>
            /// Method GetFileTypes by ID
            /// </summary>
            public FileType GetFileType(long id)
            {
                filetype singleType = _context.GetFileType(id);
                // An unknown ID gives null to the caller instead of an exception.
                if (singleType == null)
                    return null;
                else
                    return singleType.ConvertTo<filetype, FileType>(_dataSourceName);
            }

            #endregion Methods
        }
    }
}
