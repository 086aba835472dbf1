/*
 * Loads every merge item row through a context and returns the rows as a MergeItemList. The
 * factory either builds the context from the data source name or takes one from the caller. The
 * adapter keeps that name for the conversion.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Core.Infrastructure;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MergeItemDataAccessAdapterFactory: IMergeItemDataAccessFactory
    {
        public IMergeItemDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, MergeItemContext.Create(dataSourceName));
        }

        /// <summary>
        /// This overload lets a caller supply its own IMergeItemContext instead of one made by
        /// MergeItemContext.Create.
        /// </summary>
        public IMergeItemDataAccess Create(string dataSourceName, IMergeItemContext context)
        {
            return new MergeItemDataAccessAdapter(dataSourceName, context);
        }
    }

    public class MergeItemDataAccessAdapter : IMergeItemDataAccess
    {
        private string _dataSourceName;
        private IMergeItemContext _context;

        internal MergeItemDataAccessAdapter(string dataSourceName, IMergeItemContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        #region IMergeItemDataAccess Members
        public MergeItemList GetAllMergeItems()
        {
            IEnumerable<mergeitem> rows =  _context.GetAllMergeItems();

            // The context's rows go straight to ConvertTo together with the stored data source
            // name.
            return rows.ConvertTo<mergeitem, MergeItemList>(_dataSourceName);
        }
        #endregion
        
    }
}
