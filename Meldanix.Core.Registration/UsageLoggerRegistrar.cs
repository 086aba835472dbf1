/*
 * Per-data-source registrar that only initializes usage logging for the data source name; it lists
 * no class strings, so the scan maps nothing for it.
 */
using System.Collections.Generic;
using Meldanix.Core.License;

namespace Meldanix.Core.Registration
{
    class UsageLoggerRegistrar : Registrar
    {
        public override void Register(string dataSourceName)
        {
            UsageLogger.Initialize(dataSourceName);
        }

        internal override string Name
        {
            get { return "UsageLoggerRegistrar"; }
        }

        protected override IEnumerable<string> Types
        {
            get { yield break; }
        }
    }
}
