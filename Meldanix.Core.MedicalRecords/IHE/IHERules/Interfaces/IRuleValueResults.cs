/*
 * Collects results in two collections: code rule value sets and all rule values. ICollection
 * allows Add and Remove, so callers can fill both through the getters even though there are no
 * setters.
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

namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    public interface IRuleValueResults
    {
        ICollection<ICodeRuleValueSet> CodeRuleValueSets { get; }
        ICollection<IRuleValue> AllRuleValues { get; }
    }
}
