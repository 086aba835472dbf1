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
    /// Resolves the DocumentAvailability
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.OID)]
    public class AvailabilityStatusResolver : ResolverBase
    {
        /// <summary>
        /// Created a new Availability Status Resolver
        /// </summary>
        public AvailabilityStatusResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        { }

        public const string MethodName = "GetAvailabilityStatus";

        public string GetAvailabilityStatus()
        {
            // Note: For now we will just say that the the availability will always be approved.
            return ResolverProperties.RuleValueValidation.ValidateValue( "urn:oasis:names:tc:ebxml-regrep:StatusType:Approved", Rule);
        }
    }
}
