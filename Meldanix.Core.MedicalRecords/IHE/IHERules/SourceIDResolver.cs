/*
 * Returns the SourceID of the community on the resolver properties, passed through rule value
 * validation, for TS or OID attributes.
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
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    /// <summary>
    /// Resolves Data into an SourceID
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS, IHEAttributeType.OID)]
    public class SourceIDResolver : ResolverBase
    {
        /// <summary>
        /// Created a new SourceID Resolver
        /// </summary>
        public SourceIDResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        { }
        /// <summary>
        /// Holds the same text as GetSourceID and is the value given to DefinedMethod on the class.
        /// </summary>
        public const string MethodName = "GetSourceID";

        public string GetSourceID()
        {
            // Reads SourceID from the community rather than the document, so documents for one
            // community share this value.
            return ResolverProperties.RuleValueValidation
                .ValidateValue(ResolverProperties.Community.SourceID, Rule);
        }

    }
}
