/*
 * Assigns an attribute context to each registry object of a submission, swaps symbolic ids for
 * their resolved values, and pulls rule values out of registry objects, classifications and
 * external identifiers. SetupContext wraps each object in a RegistryObjectModel and picks its
 * Context from the object type. Associations are classified by their associationType attribute.
 * Registry packages are told apart as folder or submission set through a classification node. The
 * value readers choose a reader by attribute type (slot, XML attribute, name or description), and
 * every reader ends in createRuleValue, which drops null values. The parser keeps no state between
 * calls, and RegistryTransactionFailure writes a reported error onto its transaction.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Meldanix.Data;
using Meldanix.Types;
using ISymbolicIdRecord = Meldanix.Common.Core.MedicalRecords.IHE.Interfaces.ISymbolicIdRecord;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
	/// <summary>
	///  Parses the registry objects of an IHE transaction: sets up their attribute context, updates symbolic ids
	///  and reads rule values from their attributes.
	/// </summary>
	public class RegistryObjectParser : IRegistryObjectParser
	{
		public void UpdateSymbolicIds(IEnumerable<ISymbolicIdRecord> symbolicIdRecords, IEnumerable<IRegistryObject> registryObjects)
		{
			// Gathers every XML attribute of all the given objects once, then compares each
			// symbolic id record against that one set.
			AttributeSearch attributeSearch = new AttributeSearch();
			IEnumerable<IXmlAttribute> allXmlAttributes = attributeSearch.GetAllXmlAttributes(registryObjects);

			foreach (Common.Core.MedicalRecords.IHE.Interfaces.ISymbolicIdRecord symbolicIdRecord in symbolicIdRecords)
			{
				Common.Core.MedicalRecords.IHE.Interfaces.ISymbolicIdRecord highlighter = symbolicIdRecord;
				// The match is ordinal and so case-sensitive, unlike the case-insensitive name and
				// value matching used elsewhere in this class; each matching attribute is passed
				// to UpdateSymbolicId with the current record.
				allXmlAttributes.Where(x => x.Value.Equals(highlighter.SymbolicId, StringComparison.Ordinal)).Action(x => x.UpdateSymbolicId(highlighter));
			}
		}

        public IEnumerable<IRuleValue> GetDirectAddressRuleValues(IRegistryObjectList registryObjectList, IDirectAddressRules directAddressRules)
        {
            // With no rules there is nothing to read, so an empty sequence is returned rather than
            // null.
            if (directAddressRules == null)
            {
                return Enumerable.Empty<IRuleValue>();
            }

            // Each rule adds at most one value, taken from the matching header. For example, with
            // only DirectFromRule set and DirectAddressHeaderFrom "x", the result holds one value;
            // a null header adds nothing. CanStore is always true here.
            ICollection<IRuleValue> retVal = new Collection<IRuleValue>();
            if (directAddressRules.DirectFromRule != null)
            {
                createRuleValue(retVal, directAddressRules.DirectFromRule, registryObjectList.DirectAddressHeaderFrom, true);
            }

            if (directAddressRules.DirectToRule != null)
            {
                createRuleValue(retVal, directAddressRules.DirectToRule, registryObjectList.DirectAddressHeaderTo, true);
            }

            return retVal;
        }

        public IEnumerable<IRegistryObject> SetupContext(IEnumerable<IRegistryObject> registryObjects, IAttributeSearch attributeSearch)
        {
	        // The originals are wrapped rather than changed, so callers must use the returned
	        // models to see the context.
	        ICollection<IRegistryObject> contextAwareRegistryObjectModels = new Collection<IRegistryObject>();

            foreach (IRegistryObject registryObject in registryObjects)
            {
	            RegistryObjectModel registryRelationalObject = new RegistryObjectModel(registryObject);

                // Types other than these three are still added, with Context left as the
                // RegistryObjectModel constructor sets it.
                switch (registryObject.IdentifiableType)
                {
                    case EBXmlIdentifiableType.AssociationType:
						registryRelationalObject.Context = GetAssociationContextType(registryObject);
						break;
                    case EBXmlIdentifiableType.RegistryPackageType:
                        // The raw registryObjects, not the wrapped models, are passed as peers, so
                        // classification lookups see the objects as they were submitted.
                        registryRelationalObject.Context = resolveFolderAndSubmissionSetContext(registryObject, registryObjects, attributeSearch);
						break;
                    case EBXmlIdentifiableType.ExtrinsicObjectType:
						registryRelationalObject.Context = AttributeContextType.ExtrinsicObjectAttribute;
						break;
                }

                contextAwareRegistryObjectModels.Add(registryRelationalObject);
            }

            return contextAwareRegistryObjectModels;
		}

		/// <summary>
		/// The given ClassificationType models the XDSDocumentEntry.patientId attribute.
		/// Does the given ClassificationType.AttributeList contain Attribute XDSDocumentEntry.patientId:urn:oid:2.2.2?
		/// If so, return it.
		/// </summary>
		/// <param name="parentRegistryObject"></param>
		/// <param name="identifier"></param>
		/// <returns></returns>
		public IClassificationType FindClassificationTypeParent(IRegistryObject parentRegistryObject, IAttribute identifier)
		{
			// Returns the first classification that matches, or null when none does.
			return parentRegistryObject.ClassificationTypes.FirstOrDefault(c => MatchExists(c.XmlAttributes, identifier));
		}

		public IExternalIdentifier FindExternalIdentifierParent(IRegistryObject parentRegistryObject, IAttribute identifier)
		{
			return parentRegistryObject.ExternalIdentifiers.FirstOrDefault(e => MatchExists(e.XmlAttributes, identifier));
		}

		/// <summary>
		/// Both the name and the value must match the same attribute, each compared without regard
		/// to case; an empty attribute list gives false.
		/// </summary>
		public bool MatchExists(IEnumerable<IXmlAttribute> attributes, IAttribute attributeIdentifier)
		{
			return attributes.Any(x => x.Name.Equals(attributeIdentifier.AttributeName, StringComparison.OrdinalIgnoreCase) 
				&& x.Value.Equals(attributeIdentifier.AttributeValue, StringComparison.OrdinalIgnoreCase));
		}

		public IEnumerable<IRuleValue> GetValuesFromParent(IClassificationType parent, IDictionary<IRule, IAttribute> mappedAttributes)
		{
			ICollection<IRuleValue> retVal = new Collection<IRuleValue>();

			// No mapped attributes means no values; an empty collection is returned, never null.
			if (!mappedAttributes.Any())
			{
				return retVal;
			}

			foreach (var keyValuePair in mappedAttributes)
			{
				// Each rule is read through the classification-specific reader, and the values of
				// all rules are flattened into one list.
				retVal.AddRange(getValueFromParent(parent, keyValuePair.Value, keyValuePair.Key));
			}

			return retVal;
		}

		public IEnumerable<IRuleValue> GetValuesFromParent(IExternalIdentifier parent, IDictionary<IRule, IAttribute> mappedAttributes)
		{
			ICollection<IRuleValue> retVal = new Collection<IRuleValue>();

			if (!mappedAttributes.Any())
			{
				return retVal;
			}

			foreach (var keyValuePair in mappedAttributes)
			{
				// Same as the classification overload, but it uses the external identifier reader,
				// which has no slot branch.
				retVal.AddRange(getValueFromParent(parent, keyValuePair.Value, keyValuePair.Key));
			}

			return retVal;
		}

		public IEnumerable<IRuleValue> GetValueFromParent(IRegistryObject registryObject, IAttribute attribute, IRule rule)
		{
			ICollection<IRuleValue> retVal = new Collection<IRuleValue>();
			// A missing rule, object or attribute gives an empty result rather than an exception.
			if (rule == null)
			{
				return retVal;
			}

			if (registryObject == null || attribute == null)
			{
				return retVal;
			}

			// Slot and XML attribute types can yield several values and return directly; name and
			// description yield at most one.
			if (attribute.AttributeType == IHEAttributeType.Slot)
			{
				return getSlotRuleValues(registryObject.Slots, attribute, rule);
			}

			if (attribute.AttributeType == IHEAttributeType.XmlAttribute)
			{
				return getXmlAttributeRuleValues(registryObject.XmlAttributes, attribute, rule);
			}

			// Any other attribute type falls through and returns the empty collection.
			if (attribute.AttributeType == IHEAttributeType.Object_Name)
			{
				createRuleValue(retVal, rule, registryObject.Name, attribute.CanStore);
			}
			else if (attribute.AttributeType == IHEAttributeType.Object_Description)
			{
				createRuleValue(retVal, rule, registryObject.Description, attribute.CanStore);
			}

			return retVal;
		}

		private IEnumerable<IRuleValue> getValueFromParent(IClassificationType parent, IAttribute attribute, IRule rule)
		{
			ICollection<IRuleValue> retVal = new Collection<IRuleValue>();

			if (parent == null)
			{
				return retVal;
			}

			// The caller must pass a non-null attribute: it is dereferenced here without a check.
			// Description is not read for classifications, so Object_Description gives no value.
			if (attribute.AttributeType == IHEAttributeType.Slot)
			{
				return getSlotRuleValues(parent.Slots, attribute, rule);
			}

			if (attribute.AttributeType == IHEAttributeType.XmlAttribute)
			{
				return getXmlAttributeRuleValues(parent.XmlAttributes, attribute, rule);
			}

			if (attribute.AttributeType == IHEAttributeType.Object_Name)
			{
				createRuleValue(retVal, rule, parent.Name, attribute.CanStore);
			}

			return retVal;
		}

		private IEnumerable<IRuleValue> getValueFromParent(IExternalIdentifier parent, IAttribute attribute, IRule rule)
		{
			ICollection<IRuleValue> retVal = new Collection<IRuleValue>();

			if (parent == null)
			{
				return retVal;
			}

			// External identifiers are read only by XML attribute or name; a Slot attribute type
			// returns an empty result.
			if (attribute.AttributeType == IHEAttributeType.XmlAttribute)
			{
				return getXmlAttributeRuleValues(parent.XmlAttributes, attribute, rule);
			}

			if (attribute.AttributeType == IHEAttributeType.Object_Name)
			{
				createRuleValue(retVal, rule, parent.Name, attribute.CanStore);
			}

			return retVal;
		}

		private IEnumerable<IRuleValue> getXmlAttributeRuleValues(IEnumerable<IXmlAttribute> allXmlAttributes, IAttribute attribute, IRule rule)
		{
			ICollection<IRuleValue> retVal = new Collection<IRuleValue>();
			if (allXmlAttributes == null)
			{
				return retVal;
			}

			// Every attribute with the wanted name adds a value, so duplicate names give duplicate
			// rule values.
			IEnumerable<IXmlAttribute> attributeMatches = allXmlAttributes.Where(x => x.Name.Equals(attribute.AttributeName, StringComparison.OrdinalIgnoreCase));
			if (!attributeMatches.Any())
			{
				return retVal;
			}

			foreach (IXmlAttribute xmlAttribute in attributeMatches)
			{
				createRuleValue(retVal, rule, xmlAttribute.Value, attribute.CanStore);
			}

			return retVal;
		}

		private IEnumerable<IRuleValue> getSlotRuleValues(IEnumerable<ISlot> allSlots, IAttribute attribute, IRule rule)
		{
			ICollection<IRuleValue> retVal = new Collection<IRuleValue>();
			if (allSlots == null)
			{
				return retVal;
			}

			// For example, two slots named like the attribute, with values ["a","b"] and ["c"],
			// give three rule values, all with the same rule and CanStore.
			IEnumerable<ISlot> slotMatches = allSlots.Where(s => s.Name.Equals(attribute.AttributeName, StringComparison.OrdinalIgnoreCase));
			if (!slotMatches.Any())
			{
				return retVal;
			}

			foreach (ISlot slot in slotMatches)
			{
				// A slot with no value list or an empty one adds nothing, and the remaining slots
				// are still read.
				if (slot.ValueList == null || !slot.ValueList.Any())
				{
					continue;
				}

				foreach (ISlotValue slotValue in slot.ValueList)
				{
					createRuleValue(retVal, rule, slotValue.Value, attribute.CanStore);
				}
			}

			return retVal;
		}

		private void createRuleValue(ICollection<IRuleValue> collection, IRule rule, string value, bool canStore)
		{
			// Null values are skipped here, so no reader ever returns a rule value with a null
			// Value; empty strings are kept.
			if (value != null)
			{
				collection.Add(new RuleValue { Rule = rule, Value = value, CanStore = canStore });
			}
		}

		public AssociationType GetDocumentRelationshipAssociationType(string value)
		{
			return getDocRelationshipAssociationTypeInternal(value);
		}

		/// <summary>
		/// Resolves whether the package object at hand is a folder or a submission set based off its registry package classification node
		/// </summary>
		/// <param name="registryPackageObject">The registry package object to be examined</param>
		/// <param name="allPeers">All registry object to be examined and compared against</param>
		/// <returns></returns>
		/// <exception cref="RepositoryException"></exception>
		private AttributeContextType resolveFolderAndSubmissionSetContext(IRegistryObject registryPackageObject,
			IEnumerable<IRegistryObject> allPeers, IAttributeSearch attributeSearch)
		{
			AttributeContextType retVal;
			// Only Classification peers can say which kind a package is.
			IEnumerable<IRegistryObject> registryPackageRegistryObjects = allPeers.Where(r => r.IdentifiableType == EBXmlIdentifiableType.ClassificationType);

			IXmlAttribute idIdentifier = attributeSearch.FindXmlAttribute(registryPackageObject.XmlAttributes, "id");

			// Without an id on the package no peer can point at it, so the search goes straight to
			// the package's own classifications.
			if (idIdentifier != null)
			{
				foreach (IRegistryObject registryPackageRegistryObject in registryPackageRegistryObjects)
				{
					if (registryPackageRegistryObject.XmlAttributes.Any())
					{
						IXmlAttribute classifiedObjectIdentifier = attributeSearch.FindXmlAttribute(registryPackageRegistryObject.XmlAttributes, "classifiedObject");
						// The first classification whose classifiedObject equals the package id,
						// ignoring case, decides the result. If it has no classificationNode, the
						// call throws instead of trying later peers or the fallback.
						if (classifiedObjectIdentifier != null && string.Equals(idIdentifier.Value, classifiedObjectIdentifier.Value, StringComparison.OrdinalIgnoreCase))
						{
							IXmlAttribute packageIdIdentifier = attributeSearch.FindXmlAttribute(registryPackageRegistryObject.XmlAttributes, "classificationNode");

							return isFolderOrSubmissionSet(packageIdIdentifier);
						}
					}
				}
			}

			// Fallback: looks for classificationNode across the XML attributes of all
			// classifications nested in the package. If none has one, isFolderOrSubmissionSet
			// throws.
			IXmlAttribute xmlAttribute = attributeSearch.FindXmlAttribute(registryPackageObject.ClassificationTypes.SelectMany(c => c.XmlAttributes), "classificationNode");

			retVal = isFolderOrSubmissionSet(xmlAttribute);

			return retVal;
		}

		/// <summary>
		/// Examines the classificationNode attribute and outputs either a folder or submissionSet context type if succesful, else throws an error
		/// </summary>
		/// <param name="xmlAttribute">The xml attribute to be examined</param>
		/// <returns> a folder or submissionSet context type</returns>
		private AttributeContextType isFolderOrSubmissionSet(IXmlAttribute xmlAttribute)
		{
			if (xmlAttribute == null)
			{
				throw new RepositoryException("Unable to find SubmissionSet or Folder classificationNode attribute", IHEStatusType.FailureMetaData);
			}

			// The two classificationNode values below are compared without regard to case. Any
			// other value, or a missing attribute, stops context setup with a metadata failure.
			if (xmlAttribute.Value.Equals("urn:uuid:a54d6aa5-d40d-43f9-88c5-b4633d873bdd", StringComparison.OrdinalIgnoreCase))
			{
				return AttributeContextType.SubmissionSetAttribute;
			}

			if (xmlAttribute.Value.Equals("urn:uuid:d9d542f3-6cc4-48b6-8870-ea235fbc94c2", StringComparison.OrdinalIgnoreCase))
			{
				return AttributeContextType.FolderAttribute;
			}

			throw new RepositoryException($"Unknown value found when parsing classificationNode: {xmlAttribute.Value}.", IHEStatusType.FailureMetaData);
		}	

		/// <summary>
		/// This is mostly limited to associations made between registry objects created in a submissions set. This is not used to retrieve
		/// XDSFolders and XDSSubmissionSets objects, specifically HasMember types as its used to create those folders and submission sets.
		/// Association types can be found within a Document Repositories, to establish relationships between a folder, submission object and/or
		/// document
		/// </summary>
		/// <param name="registryObject"></param>
		/// <returns></returns>
		private AttributeContextType GetAssociationContextType(IRegistryObject registryObject)
		{
			// getAssociationType throws when the association has no associationType attribute, so
			// setup fails rather than defaulting.
			AssociationType associationType = getAssociationType(registryObject);
			AttributeContextType attributeContextType = AttributeContextType.None;

			// HasMember maps to AssociationAttribute and the six relationship types map to
			// DocumentRelationshipAttribute. Any other type, including Unknown from a null object,
			// leaves the context as None.
			switch (associationType)
			{
				case AssociationType.HasMember:
					attributeContextType = AttributeContextType.AssociationAttribute;
					break;
				case AssociationType.APND:
				case AssociationType.RPLC:
				case AssociationType.XFRM:
				case AssociationType.XFRM_RPLC:
				case AssociationType.XFRM_APND:
				case AssociationType.Signs:
					attributeContextType = AttributeContextType.DocumentRelationshipAttribute;
					break;
			}

			return attributeContextType;
		}

		private static AssociationType getDocRelationshipAssociationTypeInternal(string value)
		{
			// The lookup of a relationship type by value is done entirely by
			// DocumentRelationshipAssociationType.Find; this class does no matching of its own.
			return DocumentRelationshipAssociationType.Find(value);
		}

		private AssociationType getAssociationType(IRegistryObject registryObject)
		{
			IXmlAttribute xmlAttribute = null;

			if (registryObject == null)
			{
				return AssociationType.Unknown;
			}

			// The first attribute named associationType, ignoring case, is used; later ones with
			// the same name are ignored.
			xmlAttribute = registryObject.XmlAttributes.FirstOrDefault(xml => xml.Name.Equals("associationType", StringComparison.OrdinalIgnoreCase));

			if (xmlAttribute == null)
			{
				throw new RepositoryException($"Xml Attribute: [{"id"}] not found when processing attribute with context: [{registryObject.Context}].", IHEStatusType.FailureMetaData);
			}

			// Only the HasMember value is recognised here; every other value is handed to the
			// document-relationship lookup.
			if (xmlAttribute.Value.Equals("urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember", StringComparison.OrdinalIgnoreCase))
			{
				return AssociationType.HasMember;
			}
			else
			{
				return getDocRelationshipAssociationTypeInternal(xmlAttribute.Value);
			}
		}
	}

	internal class RegistryTransactionFailure : IFailedValidation
	{
		private readonly TransactionRoot _transactionRoot;

		public RegistryTransactionFailure(TransactionRoot transactionRoot)
		{
			_transactionRoot = transactionRoot;
		}

		/// <summary>
		/// Each call overwrites the message and status on the shared transaction, so only the last
		/// reported error remains.
		/// </summary>
		public void OnError(string error, IHEStatusType status)
		{
			_transactionRoot.Transaction.ErrorMessage = error;
			_transactionRoot.Transaction.ErrorType = status;
		}
	}
}
