using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Extensions
{
    public static class RuleValueResultsExtension
    {
        /// <summary>
        /// A null on either side makes this a no-op; both collections from toAdd are appended to
        /// the existing results in place.
        /// </summary>
        public static void Concat(this IRuleValueResults results, IRuleValueResults toAdd)
        {
            if (results == null || toAdd == null)
            {
                return;
            }

            CollectionUtils.AddRange<IRuleValue>(results.AllRuleValues, toAdd.AllRuleValues);
            CollectionUtils.AddRange<ICodeRuleValueSet>(results.CodeRuleValueSets, toAdd.CodeRuleValueSets);
        }
    }
}
