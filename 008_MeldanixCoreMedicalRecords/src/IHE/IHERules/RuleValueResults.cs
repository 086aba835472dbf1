using System.Collections.Generic;
using System.Collections.ObjectModel;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    internal sealed class RuleValueResults : IRuleValueResults
    {
        /// <summary>
        /// Both collections start empty and are never replaced, so callers add to them in place.
        /// </summary>
        public RuleValueResults()
        {
            CodeRuleValueSets = new Collection<ICodeRuleValueSet>();
            AllRuleValues = new Collection<IRuleValue>();
        }

        public ICollection<ICodeRuleValueSet> CodeRuleValueSets { get; }
        public ICollection<IRuleValue> AllRuleValues { get; }
    }
}
