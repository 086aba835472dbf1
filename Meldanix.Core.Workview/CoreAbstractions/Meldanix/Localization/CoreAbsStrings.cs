/*
 * Looks up localized strings in the shared string table, and when the result still begins with
 * STR_ retries the lookup against the Meldanix.Common.Core assembly, which each instance loads
 * once and keeps.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using System.Reflection;

namespace Meldanix.Core.Workview.CoreAbstractions.Meldanix.Localization
{
    public class CoreAbsStrings : ICoreAbsStrings
    {
        private Assembly _hccAssembly;

        public string GetString( string key, params object[] formatValues )
        {
            string value = global::Meldanix.Localization.Strings.GetString( key, formatValues );
            if( value.StartsWith( "STR_" ) ) //if not found, assembly misses it and does not get translated. 
                value = global::Meldanix.Localization.Strings.GetString( key, getMeldanixCommonCoreAssembly(), formatValues );
            return value;
        }

        private Assembly getMeldanixCommonCoreAssembly()
        {
            // Loaded only on the first fallback lookup and reused by this instance afterwards.
            if( _hccAssembly == null )
                _hccAssembly = Assembly.Load( "Meldanix.Common.Core" );
            return _hccAssembly;
        }

    }

}
