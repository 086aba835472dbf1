/*
 * Lookup helpers over parsed registry metadata: registry objects, their XML attributes, slots and
 * streamed documents. Matching on names, values and entry UUIDs ignores case. Some lookups return
 * null when nothing matches, while others throw repository exceptions when metadata is missing or
 * ambiguous, so callers must handle both outcomes. FindParentEntryUUID and the entry-UUID searches
 * rely on FindXmlAttribute and hasXmlAttributeValue.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
	internal sealed class AttributeSearch : IAttributeSearch
	{
		/// <summary>
		/// This takes the first parent whose Context equals the given context and returns the value
		/// of its "id" XML attribute. If no parent has that context it returns null. If a parent
		/// matches but has no "id" attribute, it throws with XDSRegistryMetadataError.
		/// </summary>
		public string FindParentEntryUUID(IEnumerable<IRegistryObject> parents, AttributeContextType context)
		{
			IRegistryObject registryObj = parents.FirstOrDefault(r => r.Context == context);
			if (registryObj == null)
			{
				return null;
			}

			IXmlAttribute entryUUIDXml = FindXmlAttribute(registryObj.XmlAttributes, "id");
			if (entryUUIDXml == null)
			{
				throw new RepositoryException(String.Format("EntryUUID Xml Attribute [{0}] not found when processing attribute with Context: [{1}].", "id", context), IHEStatusType.XDSRegistryMetadataError);
			}

			return entryUUIDXml.Value;
		}

		/// <summary>
		/// Returns the first attribute whose name matches ignoring case, or null when there is
		/// none.
		/// </summary>
		public IXmlAttribute FindXmlAttribute(IEnumerable<IXmlAttribute> xmlAttributes, string name)
		{
			return xmlAttributes.FirstOrDefault(xml => String.Equals(xml.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// An object matches when any of its XML attributes has a value equal to entryUUID,
		/// ignoring case, whatever that attribute is named. The first match in sequence order is
		/// returned. Unlike the document-entry variant, finding nothing throws
		/// RepositoryMetadataException instead of returning null.
		/// </summary>
		public IRegistryObject FindRegistryObjectByEntryUUID(IEnumerable<IRegistryObject> registryObjects, string entryUUID)
		{
			IRegistryObject registryObj = registryObjects.FirstOrDefault(r => hasXmlAttributeValue(r.XmlAttributes, entryUUID, StringComparison.OrdinalIgnoreCase));

			if (registryObj == null)
			{
				throw new RepositoryMetadataException(String.Format("Could not find registryObject with entryUUID: [{0}]", entryUUID));
			}

			return registryObj;
		}

		/// <summary>
		/// Only objects with Document context are considered, and their attribute values are
		/// matched as in FindRegistryObjectByEntryUUID. Zero matches returns null, one match
		/// returns that object, and two or more throws. Count() runs the Where filter over the
		/// whole input before FirstOrDefault.
		/// </summary>
		public IRegistryObject FindDocumentEntryRegistryObjectByEntryUUID(IEnumerable<IRegistryObject> registryObjects, string entryUUID)
		{
			IEnumerable<IRegistryObject> registryObjs = registryObjects.Where(r => 	r.Context == AttributeContextType.Document 
				&& hasXmlAttributeValue(r.XmlAttributes, entryUUID, StringComparison.OrdinalIgnoreCase));
			if (registryObjs.Count() > 1)
			{
				throw new RepositoryMetadataException(string.Format("Found multiple document entries linked to document with entryUUID: {0}.", entryUUID));
			}
			return registryObjs.FirstOrDefault();
		}

		/// <summary>
		/// This follows the same zero, one, or many rule, applied to streamed documents by their
		/// EntryUUID. For example, two documents with EntryUUID values that differ only in case
		/// both match, so the method throws.
		/// </summary>
		public IIHEStreamedDocument FindDocumentsByEntryUUID(IEnumerable<IIHEStreamedDocument> documents, string entryUUID)
		{
			IEnumerable<IIHEStreamedDocument> matchingDocs = documents.Where(d => d.EntryUUID.Equals(entryUUID, StringComparison.OrdinalIgnoreCase));

			if (matchingDocs.Count() > 1)
			{
				throw new RepositoryMetadataException(String.Format("Found multiple documents linked to single document entry with entryUUID: {0}.", entryUUID));
			}

			return matchingDocs.FirstOrDefault();
		}

		/// <summary>
		/// For each registry object in turn, this adds its own XML attributes, then those of its
		/// external identifiers, then those of its classifications. The result is one flat
		/// collection with no de-duplication.
		/// </summary>
		public IEnumerable<IXmlAttribute> GetAllXmlAttributes(IEnumerable<IRegistryObject> registryObjects)
		{
			ICollection<IXmlAttribute> attribCollection = new Collection<IXmlAttribute>();
			foreach (IRegistryObject regObj in registryObjects)
			{
				attribCollection.AddRange(regObj.XmlAttributes);
				attribCollection.AddRange(regObj.ExternalIdentifiers.SelectMany(e => e.XmlAttributes));
				attribCollection.AddRange(regObj.ClassificationTypes.SelectMany(c => c.XmlAttributes));
			}
			return attribCollection;
		}

		/// <summary>
		/// A null registry object gives null. Otherwise the result is the first slot whose name
		/// matches ignoring case, or null.
		/// </summary>
		public ISlot FindSlotByName(string name, IRegistryObject registryObject)
		{
			if(registryObject == null)
			{
				return null;
			}

			return registryObject.Slots.FirstOrDefault(s => s.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
		}

		private bool hasXmlAttributeValue(IEnumerable<IXmlAttribute> xmlAttributes, string value, StringComparison comparison)
		{
			return xmlAttributes.Any(x => String.Equals(x.Value, value, comparison));
		}
	}
}
