/*
 * Builds ebXML registry object models from a tree of attribute nodes, where each node pairs an
 * attribute with a rule. A caller links the tree with AddChild and then calls BuildAndAddRoot on
 * the root. The root creates a RegistryObjectModel typed from its own attribute context and
 * appends it to the resolver's registry objects. It then fills the model from its direct children,
 * grouped by attribute type. ClassificationType and ExternalIdentifier children build their own
 * sub-models from their own children, so only those two kinds read a second level of the tree.
 * Every value is produced by one static AttributeBuilder that all nodes share.
 */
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
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;

using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Guard = Meldanix.Common.Guard;


namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    /// <summary>
    /// One node of the attribute tree; its role in the build depends on its Attribute.AttributeType
    /// as seen by its parent.
    /// </summary>
    public class AttributeNode
    {
        #region Constructors
        /// <summary>
        /// Stores the attribute and rule as given, with no null checks, and starts with no
        /// children.
        /// </summary>
        public AttributeNode(IAttribute attr, IRule rule)
        {
            Attribute = attr;
            Rule = rule;
        }
        #endregion

        #region Properties
        #region Public Properties
        /// <summary>
        /// Yields the live backing collection, so nodes added later through AddChild appear in
        /// every later enumeration and FindChildren call.
        /// </summary>
        public IEnumerable<AttributeNode> Children
        {
            get { return _children; }
        }

        public IRule Rule { get; private set; }

        public IAttribute Attribute { get; private set; } 
        #endregion
        #endregion

        #region Public Methods
        /// <summary>
        /// Neither null nor duplicates are rejected; a null child makes the FindChildren lambdas
        /// throw on c.Attribute, and a child added twice is built twice.
        /// </summary>
        public void AddChild(AttributeNode child)
        {
            _children.Add(child);
        }
        /// <summary>
        /// GetIdentifiableType runs inside the object initializer before anything is appended, so
        /// an unknown context throws and leaves properties.RegistryObjects unchanged.
        /// </summary>
        public void BuildAndAddRoot(IResolverProperties properties)
        {
            Guard.VerifyArgumentNotNull(properties, nameof(properties));
            var obj = new RegistryObjectModel
            {
                Context = Attribute.Context,
                IdentifiableType = GetIdentifiableType()
            };
            // The model is appended before its children fill it in, so the rest of this method
            // populates the object that was just added.
            properties.RegistryObjects = properties.RegistryObjects.Concat(obj);
            // Children are processed by type in a fixed order: XML attributes, then classification
            // types, external identifiers and slots. Only direct children of the root are visited
            // here.
            foreach (var node in FindChildren(IHEAttributeType.XmlAttribute))
            {
                node.BuildXmlAttribute(obj, properties);
            }
            foreach (var node in FindChildren(IHEAttributeType.ClassificationType))
            {
                node.BuildClassificationType(obj, properties);
            }
            foreach (var node in FindChildren(IHEAttributeType.ExternalIdentifier))
            {
                node.BuildExternalIdentifier(obj, properties);
            }
            foreach (var node in FindChildren(IHEAttributeType.Slot))
            {
                node.BuildSlot(obj, properties);
            }
            // Only the first Name child is used and any others are ignored. Any followed by First
            // avoids the exception First would throw on an empty sequence.
            if (Children.Any(c => c.Attribute.AttributeType == IHEAttributeType.Name))
            {
                FindChildren(IHEAttributeType.Name).First().SetName(obj, properties);
            }
            // As with Name, only the first Description child sets the value.
            if (Children.Any(c => c.Attribute.AttributeType == IHEAttributeType.Description))
            {
                FindChildren(IHEAttributeType.Description).First().SetDescription(obj, properties);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Reads only this node's XmlAttribute and Name children. Slot or Description children
        /// under an external identifier are not built.
        /// </summary>
        private void BuildExternalIdentifier(RegistryObjectModel parent, IResolverProperties properties)
        {
            var extId = new EbRIMExternalIdentifierModel();
            foreach (var node in FindChildren(IHEAttributeType.XmlAttribute))
            {
                node.BuildXmlAttribute(extId, properties);
            }

            if (Children.Any(c => c.Attribute.AttributeType == IHEAttributeType.Name))
            {
                FindChildren(IHEAttributeType.Name).First().SetName(extId, properties);
            }
            // The sub-model is attached to the parent only after it is fully populated.
            parent.ExternalIdentifiers = parent.ExternalIdentifiers.Concat(extId);
        }
        /// <summary>
        /// Builds slots, then XML attributes, then the name from this node's own children.
        /// Description or nested identifier children are not read here.
        /// </summary>
        private void BuildClassificationType(RegistryObjectModel parent, IResolverProperties properties)
        {
            var classType = new EbRIMClassificationTypeModel();
            foreach (var node in FindChildren(IHEAttributeType.Slot))
            {
                node.BuildSlot(classType, properties);
            }
            foreach (var node in FindChildren(IHEAttributeType.XmlAttribute))
            {
                node.BuildXmlAttribute(classType, properties);
            }
            if (Children.Any(c => c.Attribute.AttributeType == IHEAttributeType.Name))
            {
                FindChildren(IHEAttributeType.Name).First().SetName(classType, properties);
            }
            parent.ClassificationTypes = parent.ClassificationTypes.Concat(classType);
        }
        /// <summary>
        /// The three BuildXmlAttribute overloads differ only in the parent model type. Each passes
        /// this node's Attribute and Rule to the shared builder and appends the result.
        /// </summary>
        private void BuildXmlAttribute(RegistryObjectModel parent, IResolverProperties properties)
        {
            var xml = _attributeBuilder.BuildXmlAttribute(properties, Attribute, Rule);
            parent.XmlAttributes = parent.XmlAttributes.Concat(xml);
        }
        private void BuildXmlAttribute(EbRIMClassificationTypeModel parent, IResolverProperties properties)
        {
            var xml = _attributeBuilder.BuildXmlAttribute(properties, Attribute, Rule);
            parent.XmlAttributes = parent.XmlAttributes.Concat(xml);
        }
        private void BuildXmlAttribute(EbRIMExternalIdentifierModel parent, IResolverProperties properties)
        {
            var xml = _attributeBuilder.BuildXmlAttribute(properties, Attribute, Rule);
            parent.XmlAttributes = parent.XmlAttributes.Concat(xml);
        }
        /// <summary>
        /// Slots can be attached to classification types and to registry objects only, matching the
        /// two callers above.
        /// </summary>
        private void BuildSlot(EbRIMClassificationTypeModel parent, IResolverProperties properties)
        {
            var slot = _attributeBuilder.BuildSlot(properties, Attribute, Rule);
            parent.Slots = parent.Slots.Concat(slot);
        }
        private void BuildSlot(RegistryObjectModel parent, IResolverProperties properties)
        {
            var slot = _attributeBuilder.BuildSlot(properties, Attribute, Rule);
            parent.Slots = parent.Slots.Concat(slot);
        }
        /// <summary>
        /// GetSingleValue replaces any name already set, so calling this again overwrites the
        /// earlier value.
        /// </summary>
        private void SetName(RegistryObjectModel parent, IResolverProperties properties)
        {
            parent.Name = _attributeBuilder.GetSingleValue(properties, Attribute, Rule);
        }

        private void SetName(EbRIMExternalIdentifierModel parent, IResolverProperties properties)
        {
            parent.Name = _attributeBuilder.GetSingleValue(properties, Attribute, Rule);
        }

        private void SetName(EbRIMClassificationTypeModel parent, IResolverProperties properties)
        {
            parent.Name = _attributeBuilder.GetSingleValue(properties, Attribute, Rule);
        }

        /// <summary>
        /// Description is set only on the root registry object; sub-models never receive one.
        /// </summary>
        private void SetDescription(RegistryObjectModel parent, IResolverProperties properties)
        {
            parent.Description = _attributeBuilder.GetSingleValue(properties, Attribute, Rule);
        }

        /// <summary>
        /// Lazy filter that is evaluated again on every enumeration, so it always reflects the
        /// current children.
        /// </summary>
        private IEnumerable<AttributeNode> FindChildren(IHEAttributeType attributeType)
        {
            return Children.Where(c => c.Attribute.AttributeType == attributeType);
        }

        /// <summary>
        /// Maps the attribute context to the registry object type, for example BindingObject gives
        /// Association and RimObject gives Classification. The initial None is never returned,
        /// because any unlisted context falls into the default branch, which writes a warning and
        /// throws.
        /// </summary>
        private EBXmlIdentifiableType GetIdentifiableType()
        {
            var context = Attribute.Context;
            var idType = EBXmlIdentifiableType.None;
            switch (context)
            {
                case AttributeContextType.Association:
                case AttributeContextType.BindingObject:
                    idType = EBXmlIdentifiableType.Association;
                    break;
                case AttributeContextType.BindingObjectId:
                case AttributeContextType.RimObject:
                    idType = EBXmlIdentifiableType.Classification;
                    break;
                case AttributeContextType.ExtrinsicObject:
                    idType = EBXmlIdentifiableType.ExtrinsicObject;
                    break;
                case AttributeContextType.RegistryPackage:
                case AttributeContextType.Transaction:
                    idType = EBXmlIdentifiableType.RegistryPackage;
                    break;
                default:
                    // The context is cast to long so the message shows its numeric value even when
                    // the enum has no name for it.
                    var message = FormattableString.Invariant($"Attribute:[{Attribute.DisplayName}] [{Attribute.ID}] has unknown context: [{(long)context}].");
                    IHEWriter.WriteWarning(message);
                    throw new InvalidConfigurationException(message);
            }
            return idType;
        }
        #endregion
        #region Static Variables
        /// <summary>
        /// A single instance is created when the class is initialised and shared by every node.
        /// </summary>
        private static readonly AttributeBuilder _attributeBuilder = new AttributeBuilder();
        #endregion
        #region Private Variables
        private readonly ICollection<AttributeNode> _children = new Collection<AttributeNode>();
        #endregion
    }
}
