using System.Collections.Generic;

using Meldanix.Core.Data;

using Meldanix.Data.Legacy;
using Meldanix.Core.Infrastructure;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// A factory class to create a MergeKeysDataAdapter.  Used to respect layer separation.
    /// </summary>
    public class MergeKeysDataAccessAdapterFactory : IMergeKeysDataAccessFactory
    {
        /// <summary>
        /// Create a MergeKeysDataAccessAdapter using the given dataSourceName.
        /// </summary>
        /// <param name="dataSourceName">The dataSourceName to use when creating the data adapter.</param>
        /// <returns>An IMergeKeysDataAccess using the given dataSourceName.</returns>
        public IMergeKeysDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, MergeKeysContext.Create(dataSourceName));
        }

        public IMergeKeysDataAccess Create(string dataSourceName, IMergeKeysContext context)
        {
            return new MergeKeysDataAccessAdapter(dataSourceName, context);
        }
    }

    /// <summary>
    /// Implementation of IMergeKeysDataAccess which directly utilizes the DataAccess of the core project.
    /// </summary>
    internal class MergeKeysDataAccessAdapter : IMergeKeysDataAccess
    {
        private string _dataSourceName;
        private IMergeKeysContext _context;

        internal MergeKeysDataAccessAdapter(string dataSourceName, IMergeKeysContext context)
        {
            _context = context;
            _dataSourceName = dataSourceName;
        }

        #region IMergeKeysDataAccess Members
        public MergeKeyList GetAllMergeKeys()
        {
            // Converted as returned by the context; no filtering or null check here.
            IEnumerable<mergekeys> rows = _context.GetAllMergeKeys();

            return rows.ConvertTo<mergekeys, MergeKeyList>(_dataSourceName);
        }
        #endregion
    }
}
