using Meldanix.Core.UnityForms.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{

    /// <summary>
    /// Data Access Layer Adapter for FormFieldLogDataAccess
    /// This class is databinder independent you should not reference databinder in this class
    /// </summary> 
    internal class FormFieldLogDataAccessAdapter : IFormFieldLogDataAccess
    {
        #region Class Member Declarations
        private string _dataSource;
        private IFormFieldLogContext _context;
        #endregion Class Member Declarations

        #region Constructors

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal FormFieldLogDataAccessAdapter(string dataSource, IFormFieldLogContext context)
        {
            // The data source is stored, although the log query below does not use it.
            _dataSource = dataSource;
            _context = context;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Method GetLogEntries
        /// </summary>
        public IReadOnlyList<uflog> GetLogEntries(long documentid)
        {
            // The rows are copied into a new list so the caller gets a fixed snapshot; a null
            // sequence from the context would throw here.
            return new List<uflog>(_context.GetLogEntries(documentid));
        }

        #endregion Methods
    }
}
