/*
 * Public fields rather than properties so GetOrConstruct can take them by ref; null means not yet
 * loaded. One type serves both as the shared bundle and as each instance's overlay.
 */
using System.Collections.Generic;

using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3PerDataSourceDependencyCache
    {
        public DataObjectCache DataObjectCache;
        public F3LoggerBaseContext F3LoggerBaseContext;
        public ISettingsCache SettingsCache;
        public Dictionary<string, long> FileExtentionFileTypeMap;
        public string OnBaseWorkerProcessDirectory;
        public IF3WorkerSettings F3WorkerSettings;
        public F3DiskGroupInfo F3DiskGroupInfo;
    }
}
