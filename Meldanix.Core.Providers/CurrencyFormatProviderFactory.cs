/*
 * Default factory that CurrencyFormatProviderRegistry.GetService returns when none is registered;
 * each Create call builds a new CurrencyFormatProvider.
 */
using System.Xml.Schema;
using Meldanix.Common;

namespace Meldanix.Core.Providers
{
    internal class CurrencyFormatProviderFactory :
        ICurrencyFormatProviderFactory
    {
        public ICurrencyFormatProvider Create(string dataSource)
        {
            return new CurrencyFormatProvider(dataSource);
        }

        public ICurrencyFormatProvider Create(Session session)
        {
            return new CurrencyFormatProvider(session);
        }
    }
}
