/*
 * Names three navigation modes; none is 0, so it is the default.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ChartNavigationMode
    {
        none,
        previous,
        Self
    }
}
