/*
 * Holds the shared inputs handed to every resolver, so each resolver reads only the members it
 * needs. MimeTypeResolver uses Community and PendingItem. The UUID resolvers search
 * RegistryObjects. The association resolvers read DocumentRelationship. Most resolvers send their
 * result through RuleValueValidation.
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
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    internal class ResolverProperties : IResolverProperties
    {
        public ICommunity Community { get; set; }
        public TransactionRoot TransactionRoot { get; set; }
        public ICoreDocumentWrapper Document { get; set; }
        public IHashSize HashSize { get; set; }
        public IPendingItem PendingItem { get; set; }
        public System.Collections.Generic.IEnumerable<IRegistryObject> RegistryObjects { get; set; }
        public RuleValueValidation RuleValueValidation { get; set; }
        public FieldValueValidation FieldValueValidation { get; set; }
        /// <summary>
        /// Must be set when a resolver runs in a DocumentRelationship context, since
        /// AssociationTypeResolver and TargetUUIDResolver read its members directly.
        /// </summary>
        public IDocumentRelationship DocumentRelationship { get; set; }
        public IFailedValidation FailedValidation { get; set; }
    }
}
