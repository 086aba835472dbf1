/*
 * Describes whether a document needs conversion and, if so, which disk group and mode apply. The
 * static factories produce three shapes: no conversion with every nullable field null, files-only,
 * and full conversion. The files-only and full shapes copy the disk group's ID and do-not-store
 * flag.
 */
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ConversionStatus
    {
        internal F3ConversionStatus()
        {
        }

        public bool F3ConversionRequired { get; set; }

        public long? ConversionDiskGroupNum { get; private set; }

        public bool? ConversionDiskGroupIsDoNotStore { get; private set;}
        
        public bool? OnlyNeedsFiles { get; private set; }

        public static F3ConversionStatus NoConversionRequiredStatus()
        {
            return new F3ConversionStatus()
            {
                F3ConversionRequired = false
            };
        }

        public static F3ConversionStatus DoNotStoreStatus(Diskgroup diskGroup)
        {
            return new F3ConversionStatus()
            {
                F3ConversionRequired = true,
                ConversionDiskGroupNum = diskGroup.ID,
                ConversionDiskGroupIsDoNotStore = diskGroup.ConversionDiskGroupDoNotStore,
                OnlyNeedsFiles = true
            };
        }

        /// <summary>
        /// Differs from DoNotStoreStatus only in setting OnlyNeedsFiles to false.
        /// </summary>
        public static F3ConversionStatus FullConversionStatus(Diskgroup diskGroup)
        {
            return new F3ConversionStatus()
            {
                F3ConversionRequired = true,
                ConversionDiskGroupNum = diskGroup.ID,
                ConversionDiskGroupIsDoNotStore = diskGroup.ConversionDiskGroupDoNotStore,
                OnlyNeedsFiles = false
            };
        }
    }
}
