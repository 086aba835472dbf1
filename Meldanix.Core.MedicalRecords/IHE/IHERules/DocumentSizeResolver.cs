/*
 * Returns the document size held in the resolver properties' HashSize as text, passed through rule
 * value validation; the size is read, not measured here.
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
using System.Globalization;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    /// <summary>
    /// Resolves Data into an DocumentSize
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS)]
    public class DocumentSizeResolver : ResolverBase
    {
        /// <summary>
        /// Created a new DocumentSize Resolver
        /// </summary>
        public DocumentSizeResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        /// <summary>
        /// Holds the same text as GetDocumentSize and is the value given to DefinedMethod on the
        /// class.
        /// </summary>
        public const string MethodName = "GetDocumentSize";

        public string GetDocumentSize()
        {
            // Converted with the invariant culture so the text does not change with the server's
            // culture settings before it reaches validation.
            var size = (ResolverProperties.HashSize.Size).ToString(CultureInfo.InvariantCulture);
            return ResolverProperties.RuleValueValidation.ValidateValue(size, Rule);
        }
    }
}
