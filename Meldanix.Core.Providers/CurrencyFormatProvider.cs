using System;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Providers
{
    /// <summary>
    /// The type that implements <see cref="ICurrencyFormatProvider"/>.
    /// </summary>
    public sealed class CurrencyFormatProvider : DataAccessBase, ICurrencyFormatProvider
    {
        /// <summary>
        /// Null when the instance was built from a data source name alone; every session-scoped
        /// call checks this before use.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// Data-source-only construction, so GetCurrencyFormats() will throw while the ID and
        /// data-source lookups still work.
        /// </summary>
        internal CurrencyFormatProvider(string datasource)
            : base(datasource)
        {
        }

        /// <summary>
        /// Constructor which uses available Session.
        /// </summary>
        /// <param name="session">The session to use.</param>
        public CurrencyFormatProvider(Session session)
            : base(session.DataSourceName)
        {
            // The data source name is taken from the session in the base call, so a null session
            // fails there before this assignment.
            _session = session;
        }

        /// <summary>
        /// Validates provider has a session.
        /// If not, then it provider was constructed to access the data source without a session.
        /// </summary>
        private void CheckSession()
        {
            // Guards the session-cached path only; the other public methods never read the
            // session.
            if (_session == null)
            {
                throw new InvalidOperationException("The current provider does not contain a Session thus can only be used for data source access.");
            }
        }

        /// <summary>
        /// Gets a <see cref="ICurrencyFormat"/> by the id.
        /// </summary>
        /// <param name="id">The id of the <see cref="ICurrencyFormat"/>.</param>
        /// <returns>The <see cref="ICurrencyFormat"/> object with the id.</returns>
        public ICurrencyFormat GetCurrencyFormatByID(long id)
        {
            // Searches the per-data-source list rather than the session list, so it works without
            // a session and sees every format, unsorted.
            return GetCurrencyFormats(DataSourceName).Find(id);
        }

        /// <summary>
        /// Gets a list of currency formats.
        /// </summary>
        /// <returns>A list of currency formats.</returns>
        public ICoreObjectList<ICurrencyFormat> GetCurrencyFormats()
        {
            // Must run before the cache lookup so a session-less provider fails with a clear
            // message.
            CheckSession();
            // Cached per session under the same CacheKey as the data-source cache; the loader
            // builds the session copy from that shared list.
            return CoreUtility.GetSessionCollection(_session, SessionCurrencyFormatLoader, CacheKey.CurrencyFormatList);
        }

        /// <summary>
        /// Gets a list of currency formats from the data source.
        /// </summary>
        /// <returns>A list of currency formats.</returns>
        public ICoreObjectList<ICurrencyFormat> GetCurrencyFormatsFromDataSource()
        {
            return GetCurrencyFormats(DataSourceName);
        }

        /// <summary>
        /// Delegated loader for currency formats using the data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to use.</param>
        /// <returns>A list of currency formats.</returns>
        private CurrencyFormatList CurrencyFormatsLoader(string dataSourceName)
        {
            // The dataSourceName argument is unused because the data operation is bound to the
            // name given to the base constructor; it exists to match the loader delegate shape.
            return NewDataOperation().SelectList<CurrencyFormatList>();
        }

        /// <summary>
        /// Gets the list of currency formats from the specified dataSourceName.
        /// Could use cached currency information.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        /// <returns>List of currency formats for given <paramref name="dataSourceName" /></returns>
        private CurrencyFormatList GetCurrencyFormats(string dataSourceName)
        {
            // Loads from the database only on a cache miss for this data source; later calls get
            // the cached list back.
            return CoreUtility.GetDatasourceCollection(dataSourceName, CurrencyFormatsLoader, CacheKey.CurrencyFormatList);
        }

        /// <summary>
        /// Delegated loader for session based currency formats.
        /// </summary>
        /// <param name="session">The session to use.</param>
        /// <returns>A list of currency formats.</returns>
        private CurrencyFormatList SessionCurrencyFormatLoader(Session session)
        {
            // A new list is filled so that sorting never reorders the shared per-data-source
            // cache.
            CurrencyFormatList retval = new CurrencyFormatList();
            retval.AddRange(GetCurrencyFormats(session.DataSourceName));
            // Sorts by localized name, which is why session results can differ in order from
            // GetCurrencyFormatsFromDataSource.
            retval.SortByNameLocalized();

            return retval;
        }
    }
}
