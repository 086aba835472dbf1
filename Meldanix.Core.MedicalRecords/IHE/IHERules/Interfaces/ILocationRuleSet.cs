/*
 * Describes a rule set built around one location rule, with a default rule, a sequence of child
 * rules and three classifying flags. ICodeRuleValueSet.CoreRuleSet points back to this type, and
 * IDocumentEntryRules groups sets along the same code, patient ID and limited metadata lines.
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
    public interface ILocationRuleSet
    {
        IRule LocationRule { get; }
        IRule DefaultRule { get; }
        IEnumerable<IRule> ChildRules { get; }
        bool IsCodeRuleSet { get; }
        bool IsPatientIdRuleSet { get; }
        bool IsLimitedMetadataRuleSet { get; }
    }
}
