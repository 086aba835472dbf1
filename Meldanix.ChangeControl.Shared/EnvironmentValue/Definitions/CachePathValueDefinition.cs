/*
 * Registers the CachePath environment value as the CACHEDIRPATH column of the cache table and ties
 * it to the CacheDevice migration item type.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class CachePathValueDefinition : Helpers.StaticColumnValueDefinition
    {
        public CachePathValueDefinition() : base(EnvironmentValueType.CachePath, MigrationItemType.CacheDevice, cache.TableName, cache.Columns.CACHEDIRPATH)
        {
        }
    }
}
