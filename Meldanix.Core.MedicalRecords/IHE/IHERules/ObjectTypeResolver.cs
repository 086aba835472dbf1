/*
 * Returns the AttributeValue configured on the attribute, passed through rule value validation,
 * for OID attributes; the object type is whatever that attribute holds.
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
    /// Resolves Data into an Object Type
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.OID)]
    public class ObjectTypeResolver : ResolverBase
    {
        /// <summary>
        /// Created a new Object Type Resolver
        /// </summary>
        public ObjectTypeResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        /// <summary>
        /// Holds the same text as GetObjectType and is the value given to DefinedMethod on the
        /// class.
        /// </summary>
        public const string MethodName = "GetObjectType";

        public string GetObjectType()
        {
            // Reads the attribute's value directly, the same way
            // EmbeddedSourceStaticAttributeValueResolver does.
            return ResolverProperties.RuleValueValidation
                .ValidateValue(Attribute.AttributeValue, Rule);
        }
    }
}
