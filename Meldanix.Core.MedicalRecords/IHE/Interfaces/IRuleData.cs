/*
 * Extends a rule's identity with its configuration: sequence, method type, keyword type,
 * cardinality, coded value and value set IDs, template ID and a static value, plus flags for
 * direction and rule category.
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
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IRuleData : IRuleIdentity
    {
        long Sequence { get; }
        MethodType MethodType { get; }
        long KeywordTypeID { get; }
        CardinalityType Cardinality { get; }
        long CodedValueID { get; }
        long CodedValueSetID { get; }
        long TemplateID { get; }
        string StaticValue { get; }
        /// <summary>
        /// IsInboundRule and IsOutboundRule are separate flags, so the interface allows a rule to
        /// report both directions or neither.
        /// </summary>
        bool IsInboundRule { get; }
        bool IsOutboundRule { get; }
        bool IsSystemRule { get; }
        bool MustCodedValueExist { get; }
        bool IsKeywordRule { get; }
        bool IsStandaloneRule { get; }
    }
}
