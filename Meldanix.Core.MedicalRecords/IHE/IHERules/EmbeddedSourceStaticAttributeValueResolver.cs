/*
 * Returns the AttributeValue configured on the attribute itself, passed through rule value
 * validation, unlike StaticValueResolver, which reads the rule's StaticValue.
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
    /// Resolves Data into an Static Attribute Value
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS, IHEAttributeType.OID, IHEAttributeType.MXP, IHEAttributeType.CX)]
    public class EmbeddedSourceStaticAttributeValueResolver : ResolverBase
    {
        /// <summary>
        /// Created a new Static Attribute Value Resolver
        /// </summary>
        public EmbeddedSourceStaticAttributeValueResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        /// <summary>
        /// Holds the same text as GetStaticAttributeValue and is the value given to DefinedMethod
        /// on the class.
        /// </summary>
        public const string MethodName = "GetStaticAttributeValue";

        public string GetStaticAttributeValue()
        {
            // The value comes from the attribute, so every rule that uses this resolver on the
            // same attribute receives the same input before validation.
            return ResolverProperties.RuleValueValidation
                .ValidateValue(Attribute.AttributeValue, Rule);
        }
    }
}
