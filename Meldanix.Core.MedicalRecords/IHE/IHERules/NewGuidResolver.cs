/*
 * Creates a new unique identifier for an OID attribute and returns it after it has passed through
 * the rule's value validation.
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
    /// Resolves a new GUID
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.OID)]
    public class NewGUIDResolver : ResolverBase
    {
        public NewGUIDResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        { }

        /// <summary>
        /// The DefinedMethod attribute on the class takes this name, and the name matches the
        /// method below.
        /// </summary>
        public const string MethodName = "CreateGUID";

        public string CreateGUID()
        {
            // A new value on each call, so calling this twice for one document gives two different
            // identifiers.
            string guidValue =  new GuidCreator().CreateUniqueGuid();
            
            // The caller gets what ValidateValue returns for this rule, not the raw generated
            // string, just as with the other resolvers.
            return ResolverProperties.RuleValueValidation.ValidateValue(guidValue, Rule);
        }
    }
}
