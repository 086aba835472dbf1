namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Data.Legacy;

    /// <summary>
    /// Plain list of memberships with no duplicate check.
    /// </summary>
    internal class PhysicianGroupUserList : DataObjectList<PhysicianGroupUser>
    {
    }
}
