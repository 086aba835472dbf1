/*
 * Builds temporary cache data access objects: the one-argument Create makes a
 * TemporaryCacheContext from the data source name and hands it to the overload that takes a ready
 * context.
 */
using System.Data.Odbc;

using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class TemporaryCacheDataAccessAdapterFactory :
     ITemporaryCacheDataAccessFactory
    {
        public ITemporaryCacheDataAccess Create(string dataSource)
        {
            return Create(dataSource, TemporaryCacheContext.Create(dataSource));
        }

        public ITemporaryCacheDataAccess Create(string dataSource, ITemporaryCacheContext context)
        {
            return new TemporaryCacheDataAccessAdapter(dataSource, context);
        }
    }
}
