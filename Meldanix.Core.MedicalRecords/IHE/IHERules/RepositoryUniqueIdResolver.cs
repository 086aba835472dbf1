/*
 * Returns the RepositoryId of the community on the resolver properties, passed through rule value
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
    /// Resolves Data into an RepositoryUniqueId
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS, IHEAttributeType.OID)]
    public class RepositoryUniqueIdResolver : ResolverBase
    {
        /// <summary>
        /// Created a new UniqueID Resolver
        /// </summary>
        public RepositoryUniqueIdResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        /// <summary>
        /// Holds the same text as GetRepositoryUniqueID and is the value given to DefinedMethod on
        /// the class.
        /// </summary>
        public const string MethodName = "GetRepositoryUniqueID";

        public string GetRepositoryUniqueID()
        {
	        // The value depends only on the community, so every document sent to the same
	        // community resolves to the same repository ID.
	        return ResolverProperties.RuleValueValidation
                .ValidateValue(ResolverProperties.Community.RepositoryId, Rule);
        }
    }
}
