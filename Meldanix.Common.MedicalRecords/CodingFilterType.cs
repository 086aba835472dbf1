/*
 * Names nine coding filters. None is 0, so Default is 1, not the default value.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum CodingFilterType
    {
        None,
        Default,
        NotCodingComplete,
        AnyoneNotCodingComplete,
        All,
        NewForMe,
        NewForAll,
        AllNonViewed,
        MyInProgress
    }
}
