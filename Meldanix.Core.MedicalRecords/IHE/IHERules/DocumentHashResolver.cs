/*
 * Returns the document hash already held in the resolver properties' HashSize, passed through rule
 * value validation; nothing is computed here.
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
    /// Resolves Data into a Hash
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS)]
    public class DocumentHashResolver : ResolverBase
    {
        /// <summary>
        /// Created a new Hash Resolver
        /// </summary>
        public DocumentHashResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        /// <summary>
        /// Holds the same text as GetDocumentHash and is the value given to DefinedMethod on the
        /// class.
        /// </summary>
        public const string MethodName = "GetDocumentHash";

        public string GetDocumentHash()
        {
            // Reads the Hash text from HashSize as given; its format and algorithm are set
            // wherever HashSize is filled.
            string value = ResolverProperties.HashSize.Hash;
            return ResolverProperties.RuleValueValidation.ValidateValue(value, Rule);
        }
    }
}
