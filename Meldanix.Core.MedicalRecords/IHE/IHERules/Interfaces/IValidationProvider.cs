/*
 * Accepts rule material through four add methods: plain rule values, rule values from rule sets, a
 * single default rule, and discovered rules with their default rule ID.
 */
using System;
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
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    public interface IValidationProvider
    {
        void AddRuleValues(IEnumerable<IRuleValue> ruleValues);
        void AddRuleSetRuleValues(IEnumerable<IRuleValue> ruleValues);
        void AddDefaultRule(IRule rule);

        /// <summary>
        /// Takes the same two values that IDiscoveredRuleSet exposes as DefaultRuleID and
        /// FoundRules.
        /// </summary>
        void AddDiscoveredSetRules(
                long defaultRuleID,
                IEnumerable<IRuleIdentity> rules);
    }
}
