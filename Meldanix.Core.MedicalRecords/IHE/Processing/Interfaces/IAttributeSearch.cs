/*
 * Gathers lookup helpers over registry data. They find registry objects, document entry registry
 * objects and streamed documents by entry UUID; an XML attribute by name; a slot on a registry
 * object by name; and a parent's entry UUID for an attribute context. One more gathers every XML
 * attribute from a set of registry objects.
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    public interface IAttributeSearch
    {
        string FindParentEntryUUID(IEnumerable<IRegistryObject> parents,
            AttributeContextType context);

        IXmlAttribute FindXmlAttribute(IEnumerable<IXmlAttribute> xmlAttributes, string name);

        IRegistryObject FindRegistryObjectByEntryUUID(
            IEnumerable<IRegistryObject> registryObjects,
            string entryUUID);

        /// <summary>
        /// Takes the same inputs as FindRegistryObjectByEntryUUID, but is declared as its own
        /// lookup for document entry registry objects.
        /// </summary>
        IRegistryObject FindDocumentEntryRegistryObjectByEntryUUID(
            IEnumerable<IRegistryObject> registryObjects,
            string entryUUID);

        /// <summary>
        /// Returns a single IIHEStreamedDocument, not a sequence.
        /// </summary>
        IIHEStreamedDocument FindDocumentsByEntryUUID(
            IEnumerable<IIHEStreamedDocument> documents,
            string entryUUID);

        IEnumerable<IXmlAttribute> GetAllXmlAttributes(
            IEnumerable<IRegistryObject> registryObjects);

        /// <summary>
        /// The argument order is reversed here: the slot name comes first, while the other lookups
        /// take the collection first.
        /// </summary>
        ISlot FindSlotByName(string name, IRegistryObject registryObject);
    }
}
