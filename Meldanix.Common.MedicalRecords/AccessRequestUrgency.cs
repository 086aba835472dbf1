/*
 * Declares an urgency enum with no named members, so its default value 0 matches none of them.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum AccessRequestUrgency
    {

    }
}
