/*
 * Two values, Stable, which is zero and so the default, and OnDemand.
 */
namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    public enum ObjectType
    {
        Stable,
        OnDemand
    }
}
