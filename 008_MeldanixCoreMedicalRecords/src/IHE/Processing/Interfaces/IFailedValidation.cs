using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Receives validation errors together with the status to record.
    /// </summary>
    public interface IFailedValidation
    {
        void OnError(string error, IHEStatusType status);
    }
}
