/*
 * Turns a compiled schema element into an indented sample XML string. BuildSample creates a fresh
 * builder for each call, so the document, the prefix map and the in-progress set never carry over
 * between samples. CreateSampleElement recurses through complex content, writes each simple type's
 * type-code name as its text and gives attributes empty values. Meanwhile PrefixManager hands out
 * a prefix for each namespace it meets. Only after the whole tree exists does AddRoot declare
 * those prefixes on the root, and Serialize then writes the result without an XML declaration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    internal class SampleXMLDocumentBuilder
    {
        #region Variables

        private readonly XmlDocument _document = new XmlDocument();
        private readonly PrefixManager _prefixManager = new PrefixManager();
        /// <summary>
        /// Complex types currently being expanded on the path from the root; this set stops endless
        /// recursion on self-referencing types.
        /// </summary>
        private readonly HashSet<XmlSchemaComplexType> _typesInProgress = new HashSet<XmlSchemaComplexType>();

        #endregion Variables

        #region Constants

        private const string UnboundedOccuranceComment = "Zero or more repetitions";

        #endregion Constants

        #region Public Members

        public static string BuildSample(XmlSchemaElement element)
        {
            SampleXMLDocumentBuilder builder = new SampleXMLDocumentBuilder();
            builder.AddRoot(element);
            return builder.Serialize();
        }

        #endregion Public Members

        private void AddRoot(XmlSchemaElement schemaElement)
        {
            XmlElement rootElement = CreateSampleElement(schemaElement);
            _document.AppendChild(rootElement);

            //Write namespace defintions on the root element
            foreach (string ns in _prefixManager.Namespaces)
            {
                // Declarations are added only after the tree is built because prefixes are
                // registered during the recursion. The empty namespace is never listed, so it gets
                // no declaration.
                string prefix = _prefixManager.GetPrefix(ns);
                rootElement.SetAttribute("xmlns:" + prefix, ns);
            }
        }

        /// <summary>
        /// Recurses through the content. A complex type already being expanded higher in the tree
        /// is written again without content.
        /// </summary>
        private XmlElement CreateSampleElement(XmlSchemaElement schemaElement)
        {
            string prefix = _prefixManager.GetPrefix(schemaElement.QualifiedName.Namespace);
            XmlElement newElement = _document.CreateElement(prefix, schemaElement.QualifiedName.Name, schemaElement.QualifiedName.Namespace);

            XmlSchemaComplexType schemaComplexType = schemaElement.ElementSchemaType as XmlSchemaComplexType;
            // Add returns false when this type is already open higher up the tree. Such an element
            // falls to the else branch, where the simple-type cast yields null, so the element
            // stays empty and the recursion stops.
            if (schemaComplexType != null && _typesInProgress.Add(schemaComplexType))
            {
                // Only the top content particle is inspected, as either a choice or a sequence;
                // any other particle kind adds no children.
                if (schemaComplexType.ContentTypeParticle is XmlSchemaChoice)
                {
                    addChoiceElement(newElement, (XmlSchemaChoice)schemaComplexType.ContentTypeParticle);
                }
                else if (schemaComplexType.ContentTypeParticle is XmlSchemaSequence)
                {
                    foreach (XmlSchemaObject item in ((XmlSchemaSequence)schemaComplexType.ContentTypeParticle).Items)
                    {
                        if (item is XmlSchemaElement)
                        {
                            int itemCount = 1;

                            XmlSchemaElement itemSchemaElement = item as XmlSchemaElement;

                            // An unbounded element is written twice after a comment to show
                            // repetition. Every other occurrence setting, including a maximum
                            // above one, yields a single copy.
                            if (string.Equals(itemSchemaElement.MaxOccursString, "unbounded", StringComparison.InvariantCultureIgnoreCase))
                            {
                                itemCount = 2;

                                XmlComment comment = _document.CreateComment(UnboundedOccuranceComment);
                                newElement.AppendChild(comment);
                            }

                            for (int i = 0; i < itemCount; i++)
                            {
                                XmlElement childElement = CreateSampleElement(itemSchemaElement);

                                newElement.AppendChild(childElement);
                            }
                        }
                        else if (item is XmlSchemaChoice)
                        {
                            // A choice nested inside the sequence is handled the same way as a
                            // top-level choice.
                            addChoiceElement(newElement, (XmlSchemaChoice)item);
                        }
                    }
                }

                // Attributes get empty values. Attribute references, which have no Name, and
                // attribute groups, which have no XmlSchemaAttribute type, are skipped.
                if (schemaComplexType.Attributes?.Count > 0)
                {
                    foreach (XmlSchemaObject attribute in schemaComplexType.Attributes)
                    {
                        XmlSchemaAttribute schemaAttribute = attribute as XmlSchemaAttribute;
                        if (schemaAttribute != null && schemaAttribute.Name != null)
                        {
                            newElement.SetAttribute(schemaAttribute.Name, string.Empty);
                        }
                    }
                }
                // Removed on the way out so the same type can still be expanded in sibling
                // branches; only ancestors block expansion.
                _typesInProgress.Remove(schemaComplexType);
            }
            else
            {
                XmlSchemaSimpleType schemasimpleType = schemaElement.ElementSchemaType as
                    XmlSchemaSimpleType;

                if (schemasimpleType != null)
                {
                    // Simple content is the name of the type code; for example, xs:string gives
                    // "String" and xs:int gives "Int".
                    newElement.InnerText = GetPlaceHolderContent(schemasimpleType);
                }
            }
            return newElement;
        }

        private void addChoiceElement(XmlElement newElement, XmlSchemaChoice choice)
        {
            //Create our first choice
            XmlSchemaElement firstChoice = choice.Items.OfType<XmlSchemaElement>().FirstOrDefault();
            // If the choice contains no element items, nothing real is written for it.
            if (firstChoice != null)
            {
                XmlElement childElement = CreateSampleElement(firstChoice);
                newElement.AppendChild(childElement);
            }

            //For all remaining choices write them out
            //as comments, this is a bit shoddy, but will work.
            foreach (var element in choice.Items.OfType<XmlSchemaElement>().Skip(1))
            {
                // Each alternative is built with the same recursion and then reparsed through
                // XDocument, so the comment holds indented XML rather than a single line.
                string choiceElementString = CreateSampleElement(element).OuterXml;

                choiceElementString = XDocument.Parse(choiceElementString).ToString();

                XmlComment choiceComment = _document.CreateComment(choiceElementString);
                newElement.AppendChild(choiceComment);
            }
        }

        private string GetPlaceHolderContent(XmlSchemaSimpleType simpleType)
        {
            return simpleType.TypeCode.ToString();
        }

        private string Serialize()
        {
            var settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            // OmitDuplicates drops any namespace declaration that repeats one already in scope, so
            // child elements do not redeclare the prefixes set on the root.
            settings.NamespaceHandling = NamespaceHandling.OmitDuplicates;

            StringBuilder builder = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                // The writer is disposed before the builder is read, which flushes any buffered
                // output.
                _document.WriteTo(writer);
            }
            return builder.ToString();
        }
    }

    internal class PrefixManager
    {
        private Dictionary<string, string> _nsToPrefix = new Dictionary<string, string>();
        private ISet<string> _prefixes = new HashSet<string>();

        public IEnumerable<string> Namespaces { get { return _nsToPrefix.Keys; } }

        public string GetPrefix(string ns)
        {
            // A missing namespace gets the empty prefix and is not recorded, so Namespaces lists
            // only real namespaces.
            if (StringUtils.IsNullOrEmpty(ns))
            {
                return "";
            }
            string existingPrefix;
            if (_nsToPrefix.TryGetValue(ns, out existingPrefix))
            {
                return existingPrefix;
            }

            int count = 0;
            string basePrefix = CreatePrefixFromNS(ns);
            string newPrefix = basePrefix;
            // On a clash a counter is appended. For example, if base "arr" is taken the result is
            // "arr0", and the next namespace with the same base gets "arr1"; a taken "ns0" base
            // becomes "ns00".
            while (_prefixes.Contains(newPrefix))
            {
                newPrefix = basePrefix + count.ToString();
                count++;
            }

            // Both collections are updated so later calls reuse this prefix and no other namespace
            // can take it.
            _nsToPrefix[ns] = newPrefix;
            _prefixes.Add(newPrefix);
            return newPrefix;
        }

        private string CreatePrefixFromNS(string ns)
        {
            // The prefix comes from the last '/' segment, cut to its first three letters in lower
            // case. For example, ".../Serialization/Arrays" gives "arr". A trailing '/' leaves an
            // empty segment, which becomes "ns0", as does a segment that cannot start a name.
            string uniqueName = ns.Split('/')?.Last();

            // Segments shorter than three characters are kept whole and keep their case, e.g.
            // "v2".
            if (!string.IsNullOrEmpty(uniqueName) && uniqueName.Length >= 3)
            {
                uniqueName = uniqueName.Substring(0, 3).ToLower();
            }

            if (string.IsNullOrWhiteSpace(uniqueName) || !XmlConvert.IsStartNCNameChar(uniqueName[0]))
            {
                uniqueName = "ns0";
            }
            return uniqueName;
        }
    }
}
