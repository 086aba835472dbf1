using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.CreateMessageItemFromDocumentContent
{
    /// <summary>
    /// Describes only the first element of an XML document. Instances come only from ParseXml, so
    /// every property is fixed once parsed.
    /// </summary>
    public class XmlInfo
    {
        /// <summary>
        /// Tag (attribute) that indicates the target namespace for the schema param in an XML file
        /// </summary>
        public const string TARGET_NAMESPACE_TAG = "targetNamespace";

        /// <summary>
        /// Tag that defines the namespace that is used with the document root. By default w/o a prefix, and is not case sensitive
        /// </summary>
        public const string STANDARD_NAMESPACE_TAG = "xmlns";

        /// <summary>
        /// root node name for a schema
        /// </summary>
        public const string SCHEMA_ROOTNODE_TAG = "schema";
        #region Private Ctors

        private XmlInfo(string rootNode, string targetNamespace, string defaultNamespace, Dictionary<string, string> namedNamespaces)
        {
            RootNode = rootNode;
            TargetNamespace = targetNamespace;
            DefaultNamespace = defaultNamespace;
            NamedNamespaces = namedNamespaces;
        }
        #endregion
        /// <summary>
        /// Validates that the information in this object will generate a valid schema and/or valid XML
        /// </summary>
        /// <returns>true if the information in this object is valid, false if not</returns>
        public bool IsValid()
        {
            // An empty target namespace falls back to the default namespace, so a document that
            // declares only xmlns still passes.
            return (!string.IsNullOrEmpty(NameSpace) && !string.IsNullOrEmpty(RootNode));
        }

        /// <summary>
        /// Locates the namespaces for the TargetNamespace and DefaultNamespace properties.
        /// </summary>
        /// <returns>Target namespace, or if null default namespace.</returns>
        public string FindNameSpace()
        {
            // A whitespace-only targetNamespace counts as absent here, although IsValid would
            // treat an empty string the same way.
            if (!string.IsNullOrWhiteSpace(TargetNamespace))
            {
                return TargetNamespace;
            }
            else
            {
                return DefaultNamespace;
            }
        }

        #region Public Properties
        /// <summary>
        /// Returns the associated namespace with root node as defined in the XmlInfo.TargetNamespace / XmlInfo.DefaultNamespace properties.
        /// </summary>
        public string NameSpace
        {
            get { return FindNameSpace(); }
        }

        /// <summary>
        /// Returns true if the namespace makes this a schema
        /// </summary>
        public bool IsSchema
        {
            get
            {
                // Only the local name is compared, ignoring case, so "xs:schema", "xsd:schema" and
                // "Schema" all count as schemas.
                return (string.Compare(RootNode, SCHEMA_ROOTNODE_TAG, true) == 0);
            }
        }

        /// <summary>
        /// The name of the root node of the XML document.
        /// </summary>
        public string RootNode { get; private set; }

        /// <summary>
        /// Default namespace specified in the XmlInfo.RootNode.
        /// </summary>
        public string DefaultNamespace { get; private set; }

        /// <summary>
        /// Target namespace specified in the XmlInfo.RootNode.
        /// </summary>
        public string TargetNamespace { get; private set; }

        /// <summary>A dictionary of namespaces in the xml file. </summary>
        public Dictionary<string, string> NamedNamespaces { get; private set; }
        #endregion

        /// <summary>
        /// Returns null when the reader reaches the end without finding an element, for example on
        /// empty input. The reader is left on the root element's last attribute, not at the end of
        /// the document.
        /// </summary>
        public static XmlInfo ParseXml(XmlReader xmlReader)
        {
            // find the root node.
            XmlInfo retVal = null;
            // Declarations, comments and whitespace before the root are skipped. The loop stops at
            // the first element, so nested elements are never read.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    string prefix = xmlReader.Prefix;
                    string rootNodeName = xmlReader.LocalName;
                    string defaultNamespace = string.Empty;
                    string targetNamespace = string.Empty;
                    Dictionary<string, string> namedNamespaces = new Dictionary<string, string>();

                    // Iterate all the attributes to find what we care about, the root node and the namespace.
                    while (xmlReader.MoveToNextAttribute())
                    {
                        // Only a bare xmlns attribute sets the default namespace. For xmlns:xsd
                        // the Name is "xmlns:xsd" and the Prefix is "xmlns", so it is handled by
                        // the next branch instead.
                        if (string.Compare(xmlReader.Name, STANDARD_NAMESPACE_TAG, true) == 0 && xmlReader.Prefix == string.Empty) // default namespace doesn't have a prefix.
                        {
                            defaultNamespace = xmlReader.Value;
                        }
                        else if (string.Compare(xmlReader.Prefix, STANDARD_NAMESPACE_TAG, true) == 0)
                        {
                            // This is keyed by the declared prefix, e.g. xmlns:soap="X" gives soap
                            // -> X. A repeated prefix on the root makes Add throw.
                            namedNamespaces.Add(xmlReader.LocalName, xmlReader.Value);
                        }
                        else if (string.Compare(xmlReader.Name, TARGET_NAMESPACE_TAG, true) == 0)
                        {
                            targetNamespace = xmlReader.Value;
                        }
                    }

                    // If the prefix isn't empty, then we need to check to see if we have a namespace registered to assign to the value.
                    // (such as for soap envelopes xsd:string requires the namespace to be in the loaded attributes, and gives the ability to supersede a default namespace
                    if (!string.IsNullOrWhiteSpace(prefix))
                    {
                        string namespaceValue = string.Empty;
                        // A prefixed root uses its own declared namespace in place of xmlns. If
                        // the prefix is declared only on an ancestor that is not in the document,
                        // the default namespace is kept.
                        if (namedNamespaces.TryGetValue(prefix, out namespaceValue))
                        {
                            defaultNamespace = namespaceValue;
                        }
                    }

                    retVal = new XmlInfo(rootNodeName, targetNamespace, defaultNamespace, namedNamespaces);
                    break;
                }
            }
            return retVal;
        }
    }
}
