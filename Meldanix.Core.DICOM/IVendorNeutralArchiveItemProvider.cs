/*
 * Given study UIDs, returns archive items for those studies that already exist.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.DICOM
{
    public interface IVendorNeutralArchiveItemProvider
    {
        IEnumerable<IVendorNeutralArchiveItem> GetExistingStudies(IEnumerable<String> studyUIDs);
    }
}
