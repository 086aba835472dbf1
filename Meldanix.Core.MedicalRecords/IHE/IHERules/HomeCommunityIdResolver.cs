/*
 * Returns the community's ExternalCommunityID, passed through rule value validation, for OID
 * attributes.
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
    /// Resolves Data into an HomeCommunityId
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.OID)]
    public class HomeCommunityIdResolver : ResolverBase
    {
        /// <summary>
        /// Created a new Home Community ID Resolver
        /// </summary>
        public HomeCommunityIdResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        /// <summary>
        /// Holds the same text as GetHomeCommunityId and is the value given to DefinedMethod on the
        /// class.
        /// </summary>
        public const string MethodName = "GetHomeCommunityId";

        public string GetHomeCommunityId()
        {
	        // Reads the external ID of the community on the resolver properties, so the value
	        // follows whichever community the transaction targets.
	        return ResolverProperties.RuleValueValidation
                .ValidateValue(ResolverProperties.Community.ExternalCommunityID, Rule);
        }
    }
}
