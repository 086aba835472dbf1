namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Data.Legacy;

    /// <summary>
    /// Plain list of holds with no overlap or duplicate check.
    /// </summary>
    public class PhysicianOnHoldList : DataObjectList<PhysicianOnHold>
    {
    }
}
