namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    /// A patient's Master Patient Index record: the number and assigning authority that, with the
    /// medical record numbers under it, identify the patient across encounters.
    /// </summary>
    public interface IMasterPatientIndex : IUniqueID
    {
        string MasterPatientIndexNumber { get; }

        string MasterPatientIndexAssigningAuthority { get; }
    }
}
