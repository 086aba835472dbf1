/*
 * ROI request priorities; Normal, the only member, is zero.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum RequestPriority
    {
        Normal
    }
}
