/*
 * Declares one read returning the single gisglobalconfig record.
 */
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public interface IGisGlobalConfigContext
    {
        gisglobalconfig GetGisGlobalConfig();
    }
}
