/*
 * Exposes the static localized extra-info lookup as an instance method behind
 * ICoreAbsLocalizedConfigItemProvider, so callers can depend on the interface; each call forwards
 * its three arguments and returns the result unchanged.
 */
using Meldanix.Types;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.WorkView.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Wraps the static <see cref="LocalizedConfigItem"/>
    /// </summary>
    class CoreAbsLocalizedConfigItemProvider : ICoreAbsLocalizedConfigItemProvider
    {
        public ILocalizedConfigItem GetLocalizedExtraInfo( string dataSourceName, ConfigurationItemType cot, long requestedID )
        {
            return LocalizedConfigItem.GetLocalizedExtraInfo( dataSourceName, cot, requestedID );

        }
    }
}
