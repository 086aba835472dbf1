/*
 * Groups the three rule values of a coded entry (coding scheme, code and display name) with the
 * location rule set they came from. Two flags classify the set.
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
namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    public interface ICodeRuleValueSet
    {
        ILocationRuleSet CoreRuleSet { get; }
        /// <summary>
        /// The two flags are independent booleans, so the interface allows an implementation to
        /// report both, either or neither.
        /// </summary>
        bool IsDocumentTypeRuleSet { get; }
        bool IsMappedCodedValueRuleSet { get; }
        IRuleValue CodingScheme { get; }
        IRuleValue Code { get; }
        IRuleValue DisplayName { get; }
    }
}
