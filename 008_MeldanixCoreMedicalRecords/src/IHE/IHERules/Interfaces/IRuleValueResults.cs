using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    /// <summary>
    /// Resolved values, both grouped into code sets and as one flat list.
    /// </summary>
    public interface IRuleValueResults
    {
        ICollection<ICodeRuleValueSet> CodeRuleValueSets { get; }
        ICollection<IRuleValue> AllRuleValues { get; }
    }
}
