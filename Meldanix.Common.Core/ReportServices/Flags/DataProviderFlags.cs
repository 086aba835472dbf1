using System;

namespace Meldanix.Common.Core.ReportServices.Flags {
    [Flags]
    public enum DataProviderFlags {
        /// <summary>
        /// The caching option's bits: the four under the codes 7, 11, 13 and 14 that
        /// UtilityMethods.SetCachingOption writes, all of them set for Global and Default.
        /// </summary>
        HKFLAG_MASK = 0xF,
        ConvertDatesFromUtc = 16,
        Deleted = 32,
        IsAdminDataProvider = 64,
        LogQuery = 128,
        ResolveNumericXMLScannedFields = 256,
        ShowDetailTableDatesInLocalTime = 512,
    }
}
