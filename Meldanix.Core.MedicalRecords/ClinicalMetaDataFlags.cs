using System;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The bits of a clinical metadata row's flags column that ClinicalMetadata reads: bit 1
    /// marks a document the chart may conclude without, bit 2 one that gets no automatic
    /// deficiencies.
    /// </summary>
    [Flags]
    public enum ClinicalMetaDataFlags : long
    {
        None = 0,
        IsChartOptional = 1,
        DoNotAddAutoDeficiencies = 2
    }
}
