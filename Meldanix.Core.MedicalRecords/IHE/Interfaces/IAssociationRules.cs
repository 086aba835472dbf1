/*
 * Exposes association rules through getters only, so callers read the grouping the implementation
 * has already made and cannot change it.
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
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Association rules split into code rule sets, other rule sets and system rules.
    /// </summary>
    public interface IAssociationRules 
    {
        /// <summary>
        /// Holds rule sets of every kind; CodeRuleSets and OtherRuleSets below also return location
        /// rule sets, split by kind.
        /// </summary>
        IEnumerable<ILocationRuleSet> AllRuleSets { get; }
        IEnumerable<IRule> AllRules { get; }
        /// <summary>
        /// A single rule supplies the association's type and is kept apart from the collections.
        /// </summary>
        IRule AssociationTypeRule { get; }
        IEnumerable<IRule> SystemRules { get; }
        IEnumerable<ILocationRuleSet> CodeRuleSets { get; }
        IEnumerable<ILocationRuleSet> OtherRuleSets { get; }
    }
}
