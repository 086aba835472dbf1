using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    /// <summary>
    /// A resolved value with the rule that produced it; CanStore tells whether it may be persisted.
    /// </summary>
    public interface IRuleValue
    {
        string Value { get; }
        IRule Rule { get; }
        bool CanStore { get; }
    }
}
