/*
 * Serves currency format lists for either a whole data source or a session, going through a
 * CurrencyFormatCache. The data-source path loads rows from the context and converts them; the
 * session path builds on it by copying that data-source list and sorting the copy by localized
 * name. An adapter made from a data source name has no session, so only its data-source methods
 * work.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using System;

namespace Meldanix.Core.DataAccessAdapter
{
    internal class CurrencyFormatProviderAdapter : Meldanix.ICurrencyFormatProvider
    {
        private string _dataSourceName;
        /// <summary>
        /// Null when built from a data source name; CheckSession relies on that to reject
        /// session-only calls.
        /// </summary>
        private Session _session;
        private ICurrencyFormatProviderContext _context;
        private CurrencyFormatCache _currencyFormatCache;

        internal CurrencyFormatProviderAdapter(Session session, ICurrencyFormatProviderContext context, CurrencyFormatCache currencyFormatCache)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
            _currencyFormatCache = currencyFormatCache;
        }

        /// <summary>
        /// Leaves _session null, so GetCurrencyFormats() on this instance throws.
        /// </summary>
        internal CurrencyFormatProviderAdapter(String dataSource, ICurrencyFormatProviderContext context, CurrencyFormatCache currencyFormatCache)
        {
            _dataSourceName = dataSource;
            _context = context;
            _currencyFormatCache = currencyFormatCache;
        }

        private void CheckSession()
        {
            if (_session == null)
            {
                throw new InvalidOperationException("The current provider does not contain a Session thus can only be used for data source access.");
            }
        }

        public Meldanix.ICurrencyFormat GetCurrencyFormatByID(long id)
        {
            // Looks the ID up in the data-source list rather than the session's sorted list, so it
            // works without a session.
            return GetCurrencyFormats(_dataSourceName).Find(id);
        }

        public Meldanix.ICoreObjectList<Meldanix.ICurrencyFormat> GetCurrencyFormats()
        {
            CheckSession();
            return _currencyFormatCache.GetCurrencyFormats(_session, SessionCurrencyFormatLoader);
        }

        public Meldanix.ICoreObjectList<Meldanix.ICurrencyFormat> GetCurrencyFormatsFromDataSource()
        {
            return GetCurrencyFormats(_dataSourceName);
        }

        private CurrencyFormatList CurrencyFormatsLoader(String dataSourceName)
        {
            // Ignores its dataSourceName argument and uses the adapter's own name and session,
            // which may be null here.
            return _context.GetCurrencyformats().ConvertTo<FenteLor.currencyformat, CurrencyFormatList>(_dataSourceName, _session);
        }

        private CurrencyFormatList GetCurrencyFormats(String dataSourceName)
        {
            return _currencyFormatCache.GetCurrencyFormats(dataSourceName, CurrencyFormatsLoader);
        }

        private CurrencyFormatList SessionCurrencyFormatLoader(Session session)
        {
            // Copying into a new list means the sort below does not reorder the data-source list
            // that GetCurrencyFormats(string) returns.
            var result = new CurrencyFormatList();
            result.AddRange(GetCurrencyFormats(session.DataSourceName));
            result.SortByNameLocalized();
            return result;
        }
    }
}
