/*
 * Supplies database time and generated legacy keys, by default ExternalEventNum.
 */
using FenteLor;
using System;

namespace Meldanix.Core.ExternalListener
{
    public interface IDatabaseUtilities
    {
        Int64 GenerateLegacyKey(LegacyKeys legacyKeys = LegacyKeys.ExternalEventNum);

        DateTime GetDatabaseTime();
    }
}
