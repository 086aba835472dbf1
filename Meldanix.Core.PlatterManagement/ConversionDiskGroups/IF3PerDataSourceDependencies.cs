/*
 * Bundles the conversion dependencies held per data source: caches, logger context, worker
 * settings, disk group info, the worker process directory and a file extension map.
 */
using System.Collections.Generic;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3PerDataSourceDependencies
    {
        DataObjectCache DataObjectCache { get; }

        F3LoggerBaseContext F3LoggerBaseContext { get; }

        ISettingsCache SettingsCache { get; }

        /// <summary>
        /// Keys are file extension strings and values are file type IDs.
        /// </summary>
        Dictionary<string, long> FileExtensionFileTypeMap { get; }

        string OnBaseWorkerProcessDirectory { get; }

        IF3WorkerSettings F3WorkerSettings { get; }
        
        F3DiskGroupInfo F3DiskGroupInfo { get; }
    }
}
