/*
 * Read-only flags that let callers branch on how a rule gets its value without inspecting the
 * rule's other data.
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
namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Flags that classify how a rule produces its value.
    /// </summary>
    public interface IMethodType
    {
        /// <summary>
        /// There are several default flags: this general one plus the static, document-type and
        /// coded-value-map default kinds.
        /// </summary>
        bool IsDefaultRule { get; }
        bool IsStaticCodedValueDefaultRule { get; }
        bool IsDocumentTypeCodedValueDefaultRule { get; }
        bool IsCodeRule { get; }
        /// <summary>
        /// The code, coding scheme and display name flags line up with the three values grouped in
        /// ICodeRuleValueSet.
        /// </summary>
        bool IsCodingSchemeRule { get; }
        bool IsDisplayNameRule { get; }
        bool IsStaticAttributeRule { get; }
        bool IsTemplateRule { get; }
        bool IsCodedValueMapDefaultRule { get; }
    }
}
