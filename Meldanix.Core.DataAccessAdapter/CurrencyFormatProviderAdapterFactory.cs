/*
 * Builds currency format providers for either a session or a bare data source name. The short
 * overloads create a context for the data source and a new CurrencyFormatCache on each call, then
 * defer to the overloads that also accept a caller-supplied context and cache.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    public class CurrencyFormatProviderAdapterFactory : Meldanix.Core.Providers.ICurrencyFormatProviderFactory
    {
        public Meldanix.ICurrencyFormatProvider Create(Session session)
        {
            return Create(session, CurrencyFormatProviderContext.Create(session.DataSourceName), new CurrencyFormatCache());
        }

        public Meldanix.ICurrencyFormatProvider Create(Session session, ICurrencyFormatProviderContext context, CurrencyFormatCache currencyFormatListCache)
        {
            return new CurrencyFormatProviderAdapter(session, context, currencyFormatListCache);
        }

        /// <summary>
        /// A provider made here has no session, so its GetCurrencyFormats() throws
        /// InvalidOperationException.
        /// </summary>
        public Meldanix.ICurrencyFormatProvider Create(string dataSource)
        {
            return Create(dataSource, CurrencyFormatProviderContext.Create(dataSource), new CurrencyFormatCache());
        }

        public Meldanix.ICurrencyFormatProvider Create(string dataSource, ICurrencyFormatProviderContext context, CurrencyFormatCache currencyFormatListCache)
        {
            return new CurrencyFormatProviderAdapter(dataSource, context, currencyFormatListCache);
        }
    }
}
