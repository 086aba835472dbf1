using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using FenteLor;
using IAttribute = Meldanix.Core.MedicalRecords.IHE.Interfaces.IAttribute;

namespace Meldanix.Core.MedicalRecords.IHE
{
    public class IHEAttribute : IAttribute
    {
        /// <summary>
        /// Defines an attribute that can be used in a rule set.
        /// </summary>
        public IHEAttribute(iheattribute attr)
        {
            Attribute = attr;
        }

        internal iheattribute Attribute { get; }

        public long ID => Attribute.iheattributenum;

        /// <summary>
        /// Description of the attribute. Used to identify attributes. For
        /// example: code, scheme, display name.
        /// </summary>
        public string AttributeName => Attribute.iheattributename;

        /// <summary>
        /// The attribute value that will be interpreted by Response
        /// Transactions and CDA consumers. For example '2.16.840.1.113883.5.111'.
        /// </summary>
        public string AttributeValue => Attribute.iheattributevalue;

        /// <summary>
        /// A human readable version of the attribute.
        /// </summary>
        public string DisplayName => Attribute.iheattributedisplayname;

        /// <summary>
        /// An attribute can be dependent on another attribute. The
        /// ParentAttribute should always be set to another attribute id within
        /// the same context otherwise no values will appear for the attribute.
        /// </summary>
        public long ParentAttributeID => Attribute.iheparentattribute;

        public IHEAttributeType AttributeType => (IHEAttributeType)Attribute.iheattributetype;

        /// <summary>
        /// The intention for the attribute. For example, if an attribute is to
        /// be used in a Response File Transaction, what is the attribute
        /// actually intended to represent in an Response File Transaction.
        /// Many IHE attributes can be used to represent the same thing, but
        /// within different contexts.
        /// </summary>
        public AttributeContextType Context => (AttributeContextType)Attribute.ihecontext;

        private long Flags => Attribute.flags;

        /// <summary>
        /// If the flag is set to true, this attribute can be stored in the database.
        /// </summary>
        public bool CanStore => Flags.IsFlagSet(IHEAttributeFlags.CanStore);

        private static IEnumerable<IHEAttribute> GetAttributes(IDataAccessRoot root)
        {
            // Attributes are loaded once per data source and cached under MRIHE_ATTRIBUTES, so
            // attribute rows added to the database later are not seen until that cache entry is
            // dropped.
            return CoreUtility.GetDatasourceCollection(root.Session.DataSourceName, _ => root.AttributeDataAccess.GetAttributes(), CacheKey.IHEAttribute);
        }

        public static IHEAttribute FromID(IDataAccessRoot root, long ID)
        {
            return GetAttributes(root).FirstOrDefault(a => a.ID == ID);
        }

        /// <summary>
        /// This method should be passed rule set rows and will return a
        /// Dictionary with the key being the corresponding rule within a set
        /// and with the value being the attribute connected to it.
        /// </summary>
        public static IDictionary<IRule, IAttribute> MapRulesToAttributes(IDataAccessRoot root, IEnumerable<IRule> ruleSet, long communityID)
        {
            IDictionary<IRule, IAttribute> dictMappedAttributes = new Dictionary<IRule, IAttribute>();

            // Empty or null rule sets give an empty map instead of throwing.
            if (ruleSet == null || !ruleSet.Any()) return dictMappedAttributes;

            foreach (IRule rule in ruleSet)
            {
                IAttribute attribute = FromID(root, rule.AttributeID);

                if (attribute != null)
                {
                    // Add throws if the same rule object appears twice in the rule set.
                    dictMappedAttributes.Add(rule, attribute);
                }
                else
                {
                    // A rule whose attribute is missing is logged and left out, not raised, so the
                    // rule set still builds with fewer nodes.
                    IHEWriter.WriteWarning(FormattableString.Invariant($"Attribute ID: {rule.AttributeID} was not found for configured rule: {rule.ID} and community: {communityID}."));
                }
            }

            return dictMappedAttributes;
        }

        public static AttributeNode CreateAttributeTree(IDictionary<IRule, IAttribute> mappedAttributes)
        {
            // FirstOrDefault on a Dictionary follows enumeration order, which for a dictionary
            // with no removals is usually insertion order, so the first rule passed to
            // MapRulesToAttributes becomes the root. On an empty map the root node gets a null
            // attribute and rule.
            KeyValuePair<IRule, IAttribute> root = mappedAttributes.FirstOrDefault();
            AttributeNode rootNode = new AttributeNode(root.Value, root.Key);

            PopulateChildren(rootNode, mappedAttributes);

            return rootNode;
        }

        private static void PopulateChildren(AttributeNode root, IDictionary<IRule, IAttribute> mappedAttributes)
        {
            // Children are matched by ParentAttributeID against the whole map, so an attribute
            // whose parent is not in the map is never placed in the tree. An attribute that names
            // itself or an ancestor as parent recurses without end.
            var children = mappedAttributes.Where(kvp => kvp.Value.ParentAttributeID == root.Attribute.ID);

            if (!children.Any()) return;

            foreach (KeyValuePair<IRule, IAttribute> child in children)
            {
                AttributeNode node = new AttributeNode(child.Value, child.Key);
                root.AddChild(node);

                PopulateChildren(node, mappedAttributes);
            }
        }
        
        /// <summary>
        /// Based off of a parentAttributeID, keep walking up the tree until the root has been found
        /// </summary>
        public static IHEAttribute FindRootAttribute(IDataAccessRoot root, long parentID)
        {
            // An unknown ID makes FromID return null and the next line throws
            // NullReferenceException. A parent cycle recurses until the stack overflows.
            IHEAttribute attr = FromID(root, parentID);

            if (attr.ParentAttributeID != 0)
            {
                return FindRootAttribute(root, attr.ParentAttributeID);
            }
            else
            {
                return attr;
            }
        }

        public IHEAttribute GetParentAttribute(IDataAccessRoot root)
        {
            // Zero is the value that marks a root attribute; FindRootAttribute relies on the same
            // rule.
            if (ParentAttributeID == 0) return null;

            return FromID(root, ParentAttributeID);
        }
    }
}
