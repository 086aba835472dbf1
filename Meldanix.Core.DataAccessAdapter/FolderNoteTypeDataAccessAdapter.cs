using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data Access Layer Adapter for FolderNoteTypeDataAccess
    /// This class is databinder independent you should not reference databinder in this class
    /// </summary> 
    public class FolderNoteTypeDataAccessAdapter : IFolderNoteTypeDataAccess
    {
        #region Class Member Declarations
        private string _dataSourceName;
        private Session _session;
        private IFolderNoteTypeContext _context;
        #endregion Class Member Declarations

        #region Constructors

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal FolderNoteTypeDataAccessAdapter(Session session, IFolderNoteTypeContext context)
        {
            // The name is taken from the session so both constructors set _dataSourceName alike.
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal FolderNoteTypeDataAccessAdapter(string dataSourceName, IFolderNoteTypeContext context)
        {
            _dataSourceName = dataSourceName;
            // _session stays null on this path.
            _context = context;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Method GetFolderNoteTypes
        /// </summary>
        public FolderNoteTypeList GetFolderNoteTypes()
        {
            // The session passed here is null when the adapter was built from a data source name.
            return _context.GetFolderNoteTypes().ConvertTo<foldnotetempl,FolderNoteTypeList>(_dataSourceName, _session);
        }

        #endregion Methods
    }
}
