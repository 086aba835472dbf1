/*
 * Holds one registry object with settable parts. The default constructor starts each list empty.
 * The copy constructor takes the source's lists by reference and puts an empty list in place of
 * any null. AddSlot never changes an existing list: it builds a new list with the slot appended,
 * so a copy sharing the old list keeps its slots unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels
{
    /// <summary>An ebRIM registry object of an IHE submission, as the rules build it or a copy of a parsed one.</summary>
    public class RegistryObjectModel : IRegistryObject
    {
        /// <summary>
        /// Context and IdentifiableType stay None, and Name and Description stay null.
        /// </summary>
        public RegistryObjectModel()
        {
            XmlAttributes = Enumerable.Empty<IXmlAttribute>();
            Slots = Enumerable.Empty<ISlot>();
            ClassificationTypes = Enumerable.Empty<IClassificationType>();
            ExternalIdentifiers = Enumerable.Empty<IExternalIdentifier>();
        }

        /// <summary>Copies the given registry object; the parts are shared, not copied.</summary>
        public RegistryObjectModel(IRegistryObject registryObject)
        {
            Name = registryObject.Name;
            Description = registryObject.Description;
            IdentifiableType = registryObject.IdentifiableType;
            Context = registryObject.Context;
            XmlAttributes = registryObject.XmlAttributes ?? Enumerable.Empty<IXmlAttribute>();
            Slots = registryObject.Slots ?? Enumerable.Empty<ISlot>();
            ClassificationTypes = registryObject.ClassificationTypes ?? Enumerable.Empty<IClassificationType>();
            ExternalIdentifiers = registryObject.ExternalIdentifiers ?? Enumerable.Empty<IExternalIdentifier>();
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public EBXmlIdentifiableType IdentifiableType { get; set; }

        public AttributeContextType Context { get; set; }

        public IEnumerable<IXmlAttribute> XmlAttributes { get; set; }

        public IEnumerable<ISlot> Slots { get; set; }

        public IEnumerable<IClassificationType> ClassificationTypes { get; set; }

        public IEnumerable<IExternalIdentifier> ExternalIdentifiers { get; set; }

        public void AddSlot(ISlot slot)
        {
            // Concat plus ToList builds a new list on each call, so a Slots sequence shared
            // through the copy constructor is left as it was. If Slots was set to null through the
            // property, this line throws.
            Slots = Slots.Concat(new[] { slot }).ToList();
        }
    }
}
