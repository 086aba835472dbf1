using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using System;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data Access Layer Adapter for ExtSystemDefDataAccess
    /// This class is databinder independent you should not reference databinder in this class
    /// </summary> 
    internal class ExtSystemDefDataAccessAdapter : IExtSystemDefDataAccess
    {
        #region Class Member Declarations
        private string _dataSourceName;
        private IExtSystemDefContext _context;
        #endregion Class Member Declarations

        #region Constructors

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal ExtSystemDefDataAccessAdapter(string dataSourceName, IExtSystemDefContext context)
        {
            _context = context;
            _dataSourceName = dataSourceName;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Method GetDefs
        /// </summary>
        public ExtSystemDefList GetDefs()
        {
            // Returns every definition without a facility filter.
            return _context.GetDefs().ConvertTo<extsystemdef,ExtSystemDefList>(_dataSourceName);
        }

        /// <summary>
        /// Method GetDefs
        /// </summary>
        public ExtSystemDefList GetDefs(Int64 facilityID)
        {
            // Only definitions for the given facility are returned.
            return _context.GetDefs(facilityID).ConvertTo<extsystemdef,ExtSystemDefList>(_dataSourceName);
        }

        #endregion Methods
    }
}
