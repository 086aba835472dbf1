using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data Access Layer Adapter for FontDataAccess
    /// This class is databinder independent you should not reference databinder in this class
    /// </summary> 
    internal class FontDataAccessAdapter : IFontDataAccess
    {
        #region Class Member Declarations
        private string _dataSourceName;
        private IFontContext _context;
        #endregion Class Member Declarations

        #region Constructors

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal FontDataAccessAdapter(string dataSource, IFontContext context)
        {
            // Only the data source name is kept; this adapter has no session.
            _dataSourceName = dataSource;
            _context = context;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Method GetFonts
        /// </summary>
        public FontUtility.FontStructureList GetFonts()
        {
            // No null check; the context must return a sequence.
            return _context.GetFonts().ConvertTo<fontstructure,FontUtility.FontStructureList>(_dataSourceName);
        }

        #endregion Methods
    }
}
