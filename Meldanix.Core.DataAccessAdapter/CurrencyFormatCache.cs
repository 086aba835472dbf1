using Meldanix.Common.Core;
using System;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Both methods store under the same CacheKey.CurrencyFormatList, separated only by data-source
    /// versus session scope.
    /// </summary>
    public class CurrencyFormatCache
    {
        // Keeping the virtual so that this can easily be mocked for unit testing.
        public virtual CurrencyFormatList GetCurrencyFormats(String dataSourceName, DatasourceLoader<CurrencyFormatList> loader)
        {
            return CoreUtility.GetDatasourceCollection<CurrencyFormatList>(dataSourceName, loader, CacheKey.CurrencyFormatList);
        }

        // Keeping the virtual so that this can easily be mocked for unit testing.
        public virtual CurrencyFormatList GetCurrencyFormats(Session session, SessionLoader<CurrencyFormatList> loader)
        {
            return CoreUtility.GetSessionCollection<CurrencyFormatList>(session, loader, CacheKey.CurrencyFormatList);
        }
    }
}
