/*
 * Merges one rule-value result set into another in place by appending both its rule values and its
 * code rule-value sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Extensions
{
    public static class RuleValueResultsExtension
    {
        public static void Concat(this IRuleValueResults results, IRuleValueResults toAdd)
        {
            // If either side is null, the call does nothing instead of throwing.
            if (results == null || toAdd == null)
            {
                return;
            }

            // The two collections are appended separately, rule values first and then code
            // rule-value sets.
            CollectionUtils.AddRange<IRuleValue>(results.AllRuleValues, toAdd.AllRuleValues);
            CollectionUtils.AddRange<ICodeRuleValueSet>(results.CodeRuleValueSets, toAdd.CodeRuleValueSets);
        }
    }
}
