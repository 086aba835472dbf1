/*
 * Bundles the context that rule resolution works from: the open transaction, the community, the
 * pending item and its document, the hash and size, the document relationship and any failed
 * validation. RegistryObjects, RuleValueValidation and FieldValueValidation are settable, so
 * holders of this interface can replace them. Every other member exposes a getter only.
 */
using System;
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
using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    public interface IResolverProperties
    {
        /// <summary>
        /// TransactionRoot is a concrete type rather than an interface, so implementations must
        /// supply a real transaction object here.
        /// </summary>
        TransactionRoot TransactionRoot { get; }
        ICommunity Community { get; }
        IPendingItem PendingItem { get; }
        ICoreDocumentWrapper Document { get; }
        IHashSize HashSize { get; }
        IEnumerable<IRegistryObject> RegistryObjects { get; set; }
        RuleValueValidation RuleValueValidation { get; set; }
        FieldValueValidation FieldValueValidation { get; set; }
        IDocumentRelationship DocumentRelationship { get; }
        IFailedValidation FailedValidation { get; }
    }
}
