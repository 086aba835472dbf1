/*
 * Converts a web config, and optionally an imported config file, from protected keys to custom
 * configuration sections. The constructor loads both files into memory. IsUpgradeNeeded must run
 * before UpgradeConfiguration, because it fills the lists of missing sections and the
 * oldWebConfig/oldImport flags that the upgrade reads. For each missing section, the upgrade
 * registers it under configSections, creates or empties the matching element under configuration,
 * and fills that element with keys described by the editor's schema stream. Only the web config is
 * saved to disk; the imported document is returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Applications.Web.ConfigSections;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// class to contain logic for migrating a config file with proteced keys to one that contains encrypted sections
    /// </summary>
    public class ConfigUpgrader
    {
        /// <summary>
        /// Supplies the web config path, the schema stream, and the helpers for reading and
        /// removing old keys.
        /// </summary>
        XmlEditor _xmleditor;
        /// <summary>
        /// Loaded only when the editor has a web config path; otherwise it stays null.
        /// </summary>
        XmlDocument _webConfig;
        /// <summary>
        /// Loaded only when an import path was given; otherwise it stays null and
        /// UpgradeConfiguration returns null.
        /// </summary>
        XmlDocument _importedDoc;
        List<Meldanix.Applications.Web.ConfigSections.CustomConfigSection> _customSections;
        /// <summary>
        /// Sections missing from the import file; set by IsUpgradeNeeded and still null before it
        /// runs.
        /// </summary>
        List<Meldanix.Applications.Web.ConfigSections.CustomConfigSection> _importSectionsToAdd;
        /// <summary>
        /// Sections missing from the web config; set by IsUpgradeNeeded and still null before it
        /// runs.
        /// </summary>
        List<Meldanix.Applications.Web.ConfigSections.CustomConfigSection> _sectionsToAdd;
        string _importPath = string.Empty;
        /// <summary>
        /// Set by IsUpgradeNeeded. Read by UpgradeConfiguration to choose the work, and by CopyKeys
        /// to choose which loaded documents lose deprecated keys.
        /// </summary>
        bool oldWebConfig = false;
        bool oldImport = false;

        public ConfigUpgrader(XmlEditor editor, List<CustomConfigSection> sections, string importPath)
        {
            _xmleditor = editor;
            _customSections = sections;
            _importPath = importPath;

            // Both documents are parsed here once, and every later edit is made to these in-memory
            // copies. MissingCustomSections rereads the files from disk instead.
            if (!string.IsNullOrEmpty(_xmleditor.WebConfigPath))
            {
                _webConfig = new XmlDocument();
                using (XmlReader reader = XmlReader.Create(_xmleditor.WebConfigPath))
                {
                    _webConfig.Load(reader);
                }
            }
            if (!string.IsNullOrEmpty(importPath))
            {
                _importedDoc = new XmlDocument();
                using (XmlReader reader = XmlReader.Create(importPath))
                {
                    _importedDoc.Load(reader);
                }
            }
        }

        /// <summary>
        /// Figures out if the web config needs upgrading.  Used in conjunction with UpgradeConfiguration(bool save);
        /// </summary>
        /// <returns></returns>
        public bool IsUpgradeNeeded()
        {
            bool upgradeNeeded = false;
            // With no protected keys, both flags are cleared and the section lists are left
            // untouched, so the upgrade does nothing.
            if (!_xmleditor.DoProtectedKeysExist())
            {
                oldImport = false;
                oldWebConfig = false;
            }
            else
            {
                // The import file is checked only when a path was given. Its flag is only ever set
                // to true here, so a true from an earlier call persists.
                if (!string.IsNullOrEmpty(_importPath))
                {
                    _importSectionsToAdd = MissingCustomSections(_importPath);
                    if (_importSectionsToAdd.Count > 0)
                    {
                        oldImport = true;
                    }
                }
                // The web config is checked by path every time. Example: with custom sections A
                // and B, where only A is registered, _sectionsToAdd becomes [B] and the method
                // returns true.
                _sectionsToAdd = MissingCustomSections(_xmleditor.WebConfigPath);
                if (_sectionsToAdd.Count > 0)
                {
                    oldWebConfig = true;
                }

                if (oldWebConfig || oldImport)
                {
                    upgradeNeeded = true;
                }
            }
            return upgradeNeeded;
        }

        /// <summary>
        /// Detects which custom config section keys must be added or reference site config section
        /// </summary>
        /// <returns></returns>
        List<CustomConfigSection> MissingCustomSections(string filepath)
        {
            // Returns the custom sections, in their original order, whose Type matches no
            // configuration/configSections/section name attribute. The match ignores case.
            List<CustomConfigSection> sectionsToAdd = new List<CustomConfigSection>();
            XPathDocument doc;
            using (XmlReader reader = XmlReader.Create(filepath))
            {
                doc = new System.Xml.XPath.XPathDocument(reader);
            }
            XPathNavigator nav = doc.CreateNavigator();

            for (int i = 0; i < _customSections.Count; i++)
            {
                bool exists = false;
                CustomConfigSection section = _customSections[i];
                // The query is rerun for each section, so every search starts from a fresh
                // iterator. Being unprefixed XPath, it matches only elements in no XML namespace.
                XPathNodeIterator customSections = nav.Select("configuration/configSections/section");
                if (customSections != null)
                {
                    while (customSections.MoveNext())
                    {
                        XPathNavigator add = customSections.Current;

                        string namespacestring = add.NamespaceURI;
                        string sectionType = add.GetAttribute("name", namespacestring);

                        if (string.Compare(sectionType, section.Type, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            exists = true;
                            break;
                        }
                    }
                }
                if (!exists)
                {
                    sectionsToAdd.Add(section);
                }
            }

            return sectionsToAdd;
        }

        /// <summary>
        /// main logic for performing the protected keys -> encrypted upgrade
        /// </summary>
        /// <param name="save">whether the upgraded web config is saved</param>
        /// <returns></returns>
        public XmlDocument UpgradeConfiguration(bool save = true)
        {
            // Depends on the flags set by IsUpgradeNeeded; when neither is true, nothing is
            // changed.
            if (oldWebConfig)
            {
                foreach (CustomConfigSection section in _sectionsToAdd)
                {
                    AddOrUpdateConfigSection(section, _webConfig);
                }
                // The configProtectedData block is added only when the web config itself was
                // missing sections.
                AddConfigProtectedData();
            }

            // Sections missing from the import are also registered in the web config. The
            // existence check in AddOrUpdateConfigSection stops duplicate registrations, but each
            // such section's element is rebuilt in both documents.
            if (oldImport)
            {
                foreach (CustomConfigSection importSection in _importSectionsToAdd)
                {
                    AddOrUpdateConfigSection(importSection, _webConfig);
                    AddOrUpdateConfigSection(importSection, _importedDoc);
                }
            }

            // Only the web config goes to disk. The caller owns saving the returned imported
            // document.
            if (save)
            {
                _webConfig.Save(_xmleditor.WebConfigPath);
            }

            return _importedDoc;
        }

        /// <summary>
        /// called by UpgradeConfiguration, adds all the config sections for protected keys for a given xml doc (either the web.config or an imported file)
        /// </summary>
        /// <param name="section"></param>
        /// <param name="xmlDocument"></param>
        void AddOrUpdateConfigSection(CustomConfigSection section, XmlDocument xmlDocument)
        {
            // Requires a configuration/configSections element in the document.
            XmlNode sectionsNodes = xmlDocument.SelectSingleNode("configuration/configSections");
            bool exists = false;

            // Looks for an existing registration by comparing each child's name attribute with
            // section.Type, ignoring case. Children without attributes, such as whitespace and
            // comments, are skipped.
            for (int i = 0, count = sectionsNodes.ChildNodes.Count; i < count; ++i)
            {
                XmlNode node = sectionsNodes.ChildNodes[i];
                if (node.Attributes != null && node.Attributes["name"] != null)
                {
                    if (string.Compare(node.Attributes["name"].Value, section.Type, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        exists = true;
                        break;
                    }
                }
            }
            if (!exists)
            {
                // The new registration is a clone of the first element child of configSections, so
                // it keeps that element's name and any extra attributes. Only name and type are
                // overwritten, so that child must carry both attributes.
                int j = 0;
                XmlNode child = sectionsNodes.ChildNodes[j];
                while (child.NodeType != XmlNodeType.Element)
                {
                    j++;
                    child = sectionsNodes.ChildNodes[j];
                }
                XmlNode node = child.Clone();
                node.Attributes["name"].Value = section.Type;
                node.Attributes["type"].Value = section.Handler;
                sectionsNodes.AppendChild(node);

                // The whitespace nodes after the new entry keep the saved file's blank line and
                // indentation layout.
                XmlWhitespace whiteSpaceNode = xmlDocument.CreateWhitespace("\r\n\r\n");
                sectionsNodes.AppendChild(whiteSpaceNode);

                XmlWhitespace whiteSpaceHalfNode = xmlDocument.CreateWhitespace("\t\t");
                sectionsNodes.AppendChild(whiteSpaceHalfNode);
            }

            // The section body is created or rebuilt whether or not the registration already
            // existed.
            AddOrUpdateCustomSection(section, xmlDocument);
        }

        /// <summary>
        /// Returns the first child of configuration whose name is configSections, ignoring case, or
        /// null when there is none. The callers pass that null to InsertAfter, which then inserts
        /// at the start of configuration.
        /// </summary>
        XmlNode LoadConfigSections(XmlDocument xmlDocument)
        {
            XmlNode sectionsNode = null;

            XmlNode configuration = xmlDocument.SelectSingleNode("configuration");
            XmlNodeList configurationNodeList = configuration.ChildNodes;
            for (int i = configurationNodeList.Count, j = 0; j < i; ++j) //get the index of the configSection element
            {
                if (string.Compare(configurationNodeList[j].Name, "configSections", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    sectionsNode = configurationNodeList[j];
                    break;
                }
            }
            return sectionsNode;
        }

        /// <summary>
        /// adds the central element required for protected keys to work
        /// </summary>
        void AddConfigProtectedData()
        {
            // Skips all work when a configProtectedData element already exists, so repeated
            // upgrades do not duplicate it.
            XmlNode node = _webConfig.SelectSingleNode("configuration/configProtectedData");
            if (node == null) //only try to add if it doesn't already exist
            {
                XmlElement config = _webConfig.SelectSingleNode("configuration") as XmlElement;
                XmlNode configSections = LoadConfigSections(_webConfig);

                // add after the config sections element
                XmlElement configProtectedData = _webConfig.CreateElement("configProtectedData");
                XmlElement providers = _webConfig.CreateElement("providers");
                configProtectedData.AppendChild(providers);

                XmlElement dpapiProvider = _webConfig.CreateElement("add");
                XmlAttribute name = _webConfig.CreateAttribute("name");
                name.Value = "DpapiProvider";
                dpapiProvider.Attributes.Append(name);
                XmlAttribute type = _webConfig.CreateAttribute("type");
                // The assembly-qualified type of the DPAPI protected configuration provider in
                // System.Configuration.
                type.Value = "System.Configuration.DpapiProtectedConfigurationProvider,System.Configuration, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";
                dpapiProvider.Attributes.Append(type);

                providers.AppendChild(dpapiProvider);
                // Both inserts use configSections as the anchor, so the whitespace added second
                // lands between configSections and the new block.
                config.InsertAfter(configProtectedData, configSections);
                XmlWhitespace whitespace = _webConfig.CreateWhitespace("\r\n");
                config.InsertAfter(whitespace, configSections);
            }
        }

        /// <summary>
        /// Adds "section" for applicable key(s) for the sites settings.
        /// If the section exists - the existing section node(s) will be removed so a new node(s) can be inserted.
        /// </summary>
        /// <param name="configSection"></param>
        void AddOrUpdateCustomSection(CustomConfigSection configSection, XmlDocument xmlDocument)
        {
            // The section element is named after section.Type and sits directly under
            // configuration.
            XmlElement newSection = xmlDocument.CreateElement(configSection.Type);
            XmlNode existing = xmlDocument.SelectSingleNode("configuration/" + configSection.Type);

            if (existing != null)
            {
                // RemoveAll strips every child and attribute, so the existing element keeps its
                // place but its content is rebuilt. The element created above is discarded in this
                // case.
                existing.RemoveAll();
                newSection = (XmlElement)existing;
            }
            else
            {
                XmlNode config = xmlDocument.SelectSingleNode("configuration");

                XmlNode configSections = LoadConfigSections(xmlDocument);
                // New sections always go right after configSections. Adding A and then B yields
                // configSections, B, A.
                config.InsertAfter(newSection, configSections); // add after the config sections element

                XmlWhitespace whitespace = xmlDocument.CreateWhitespace("\r\n");
                config.InsertBefore(whitespace, newSection); // add this before the newSection we just added            
            }

            CopyKeys(configSection, newSection);
        }

        /// <summary>
        /// Returns a map from deprecated element name to its new key name. The map is empty when
        /// the schema has no matching type.
        /// </summary>
        Dictionary<string, string> GetDeprecatedKeys(string groupName)
        {
            Dictionary<string, string> keys = new Dictionary<string, string>();

            bool found = false;
            // Example: the group "Site Settings" looks for the complexType
            // "Site_Settings_Deprecated", compared case-sensitively.
            string complexTypeName = groupName.Replace(" ", "_");
            complexTypeName += "_Deprecated";

            // The schema is read forward as a stream. Its elements must use the literal xs: prefix
            // to be recognised.
            using (System.IO.Stream schemaStream = _xmleditor.Assembly.GetSchemaStream())
            {
                using (XmlReader schema = XmlReader.Create(schemaStream))
                {
                    while (schema.Read())
                    {
                        if (schema.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(schema.Name, "xs:complexType", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // The first complexType after the match ends collection, so only
                                // elements between the matching type and the next complexType are
                                // taken.
                                if (found)
                                {
                                    break;
                                }
                                string typename = schema.GetAttribute("name");
                                if (!string.IsNullOrEmpty(typename))
                                {
                                    if (string.Compare(typename, complexTypeName) == 0)
                                    {
                                        found = true;
                                    }
                                }
                            }
                            else if (string.Compare(schema.Name, "xs:element", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (found)
                                {
                                    string nodeName = schema.GetAttribute("name");

                                    // The id attribute, when present, gives the new key name;
                                    // otherwise the element keeps its own name.
                                    string key = schema.GetAttribute("id");
                                    if (string.IsNullOrEmpty(key))
                                    {
                                        key = nodeName;
                                    }

                                    if (!string.IsNullOrEmpty(nodeName))
                                    {
                                        // Dictionary.Add throws when the same element name appears
                                        // twice within the type.
                                        keys.Add(nodeName, key);
                                    }
                                }

                            }
                        }
                    }
                }
            }

            return keys;
        }

        /// <summary>
        /// Fills a section element in one of two ways. Without deprecated keys, it adds empty
        /// placeholders taken from the schema. With deprecated keys, it copies their old values
        /// under new names.
        /// </summary>
        XmlElement CopyKeys(CustomConfigSection section, XmlElement node)
        {
            XmlDocument document = node.OwnerDocument;
            Dictionary<string, string> deprecatedKeys = GetDeprecatedKeys(section.TabName);
            // With no deprecated type, the schema complexType whose name equals TabName, ignoring
            // case, lists the keys.
            if (deprecatedKeys.Count == 0)
            {
                bool found = false;

                string complextypename = string.Empty;
                string elementName = string.Empty;

                using (System.IO.Stream schemaStream = _xmleditor.Assembly.GetSchemaStream())
                {
                    using (XmlReader schema = XmlReader.Create(schemaStream))
                    {
                        while (schema.Read())
                        {
                            if (schema.NodeType == XmlNodeType.Element)
                            {
                                if (string.Compare(schema.Name, "xs:complexType", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    if (found)
                                    {
                                        break;
                                    }
                                    complextypename = schema.GetAttribute("name");
                                    if (string.Compare(complextypename, section.TabName, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        found = true;
                                    }
                                }
                                else if (found && string.Compare(schema.Name, "xs:element", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    // Example: with TabName "Site", "protectedPassword" becomes an
                                    // empty <Password value=""/>, while "protectedencryptSite"
                                    // becomes "encryptSite" and is skipped.
                                    elementName = schema.GetAttribute("name").Replace("protected", string.Empty);
                                    if (string.Compare(elementName, "encrypt" + section.TabName, StringComparison.OrdinalIgnoreCase) != 0)
                                    {
                                        XmlElement element = document.CreateElement(elementName);
                                        XmlAttribute value = document.CreateAttribute("value");
                                        element.Attributes.Append(value);

                                        XmlWhitespace newline = document.CreateWhitespace("\r\n\t\t");
                                        node.AppendChild(newline);
                                        node.AppendChild(element);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, string> pair in deprecatedKeys)
                {
                    string deprecatedName = pair.Key;
                    string newName = pair.Value;

                    // The old value is read through the editor, which is passed the import path.
                    string lookupKey = _xmleditor.GetWebConfigValue(deprecatedName, _importPath);

                    XmlElement element = document.CreateElement(newName);
                    XmlAttribute value = document.CreateAttribute("value");
                    value.Value = lookupKey;
                    element.Attributes.Append(value);
                    node.AppendChild(document.CreateWhitespace("\r\n\t\t"));
                    node.AppendChild(element);

                    // Removal follows the flags rather than the document that owns the node, so
                    // one call can affect both loaded documents.
                    if (oldWebConfig)
                    {
                        _xmleditor.RemoveKeyFromWebConfig(_webConfig, deprecatedName);
                    }

                    if (oldImport)
                    {
                        _xmleditor.RemoveKeyFromWebConfig(_importedDoc, deprecatedName);
                    }
                }
            }

            // The trailing newline and tab put the section's closing tag on its own indented line.
            if (node != null)
            {
                XmlWhitespace endBrace = document.CreateWhitespace("\r\n\t");
                node.AppendChild(endBrace);
            }

            return node;
        }
    }
}
