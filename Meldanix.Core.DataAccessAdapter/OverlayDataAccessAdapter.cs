/*
 * Returns the doctypeoverlay rows from an IOverlayContext as an OverlayItemList, converted with
 * the adapter's data source name. The factory creates the context from that name or takes one from
 * the caller. The constructor is internal, so code outside this assembly obtains instances through
 * the factory.
 */
using System.Collections.Generic;

using Meldanix.Core.Data;

using Meldanix.Data.Legacy;
using Meldanix.Core.Infrastructure;
using FenteLor;


namespace Meldanix.Core.DataAccessAdapter
{
    public class OverlayDataAccessAdapterFactory: IOverlayDataAccessFactory
    {
        public IOverlayDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, OverlayContext.Create(dataSourceName));
        }

        public IOverlayDataAccess Create(string dataSourceName, IOverlayContext context)
        {
            return new OverlayDataAccessAdapter(dataSourceName, context);
        }
    }

    // This class provides an implementation of the interface provided in the Core library 
    // using the host data session settings
    public class OverlayDataAccessAdapter : IOverlayDataAccess
    {
        private string _dataSourceName;
        private IOverlayContext _context;
        
        internal OverlayDataAccessAdapter(string dataSourceName, IOverlayContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        #region IOverlayDataAccess Members

        public OverlayItemList GetOverlayItems()
        {
            IEnumerable<doctypeoverlay> result = _context.GetOverlayItems();

            // No session is kept by this adapter, so the conversion receives only the data source
            // name.
            return result.ConvertTo<doctypeoverlay, OverlayItemList>(_dataSourceName);
        }

        #endregion
    }
}
