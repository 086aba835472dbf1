using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Derives a patient ID from its resolved rule value.
    /// </summary>
    internal interface IPatientIdProvider 
    {
        string GetPatientId(IRuleValue patientIdRuleValue);
    }
}
