/*
 * Holds per-data-source memo tables keyed by disk group number: loaded disk group records and
 * their computed conversion type, both fillable from several threads.
 */
using System.Collections.Concurrent;

using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3DiskGroupInfo
    {
        public ConcurrentDictionary<long, Diskgroup> DiskGroups { get; set; } = new ConcurrentDictionary<long, Diskgroup>();

        public ConcurrentDictionary<long, ConversionDiskGroupType> F3DiskGroupType { get; set; } = new ConcurrentDictionary<long, ConversionDiskGroupType>();
    }
}
