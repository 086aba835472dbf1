/*
 * Read-only view of submission set rules; it mirrors IDocumentEntryRules but has no mime type rule
 * and adds DirectRules for the direct to and from addresses.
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
    /// Submission set rules grouped by role, with the direct address rules kept apart.
    /// </summary>
    public interface ISubmissionSetRules
    {
        IEnumerable<ILocationRuleSet> AllRuleSets { get; }
        IEnumerable<IRule> AllStandaloneRules { get; }
        IRule HomeCommunityIdRule { get; }
        IEnumerable<IRule> SystemRules { get; }
        IEnumerable<ILocationRuleSet> CodeRuleSets { get; }
        /// <summary>
        /// Patient ID and limited metadata are single rule sets, unlike the code and other rule set
        /// collections.
        /// </summary>
        ILocationRuleSet PatientIdRuleSet { get; }
        ILocationRuleSet LimitedMetadataRuleSet { get; }
        IEnumerable<ILocationRuleSet> OtherRuleSets { get; }

        /// <summary>
        /// Direct address rules come as one object whose GetRules lets them be merged into other
        /// rule lists.
        /// </summary>
        IDirectAddressRules DirectRules { get; }
    }
}
