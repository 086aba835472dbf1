/*
 * Reports the rules found during discovery as rule identities, together with the ID of a default
 * rule. IValidationProvider.AddDiscoveredSetRules takes exactly these two values as its arguments.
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
    public interface IDiscoveredRuleSet
    {
        long DefaultRuleID { get; }
        IEnumerable<IRuleIdentity> FoundRules { get; }
    }
}
