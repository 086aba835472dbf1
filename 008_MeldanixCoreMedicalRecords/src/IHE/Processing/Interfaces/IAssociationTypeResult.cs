using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Association type found for a related document, and whether it is already registered.
    /// </summary>
    public interface IAssociationTypeResult
    {
        bool AlreadyRegistered { get; }
        AssociationType AssociationType { get; }
    }
}
