/*
 * Holds the results of resolving rules: code rule value sets, plus a flat collection of every
 * resolved rule value. The constructor creates both collections.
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
            // A Collection<T> starts empty, and both null and duplicate entries can be added to
            // it.
            CodeRuleValueSets = new Collection<ICodeRuleValueSet>();
            AllRuleValues = new Collection<IRuleValue>();
        }

        /// <summary>
        /// The property is get-only, so callers change the contents through Add and cannot swap the
        /// instance.
        /// </summary>
        public ICollection<ICodeRuleValueSet> CodeRuleValueSets { get; }
        public ICollection<IRuleValue> AllRuleValues { get; }
    }
}
