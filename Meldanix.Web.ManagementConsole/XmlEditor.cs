/*
 * Loads settings from a web.config or an imported document into a tree of WinForms controls,
 * writes control values back into the XML, and edits the XSD schema that lists known keys by
 * category. LoadFromXML passes each appSettings entry through UpdateControl to a type-specific
 * setter, reads custom sections with GetEncryptedKeys, loads NotAppSettings schema entries by
 * XPath and marks keys the file lacks. SaveChanges reloads the file, writes appSettings from the
 * tabs, then custom sections, then savers that each find one control by name. Per-load errors sit
 * in fields cleared when a load starts; most failures are logged and shown, not thrown.
 */
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using Meldanix.Applications.Web.ConfigSections;


namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Keys and controls meet through naming rules used across the class. A control's Name equals
    /// its key, and its label is named after the key plus _Label. Custom section keys carry a
    /// protected prefix. Keys stored outside appSettings carry NotAppSettings in the name. Controls
    /// for keys missing from the schema carry the custom_ prefix. A tab page that holds a changed
    /// value gets a trailing asterisk, which saving removes again.
    /// </summary>
    public class XmlEditor
    {
        /// <summary>
        /// These are compared as literal text with element names and type attributes read from the
        /// schema, so they match only a schema that uses the xs prefix. SchemaBool, SchemaInt and
        /// SchemaString choose the checkbox, spin box and text box cases in LoadNonAppSettingsKey.
        /// </summary>
        public const string SchemaBool = "xs:boolean";
        public const string SchemaInt = "xs:int";
        public const string SchemaString = "xs:string";
        public const string SchemaComplex = "xs:complexType";
        public const string SchemaSimple = "xs:simpleType";
        public const string SchemaElement = "xs:element";

        /// <summary>
        /// Inserted as whitespace nodes around newly created elements, so that a saved file keeps
        /// new elements on their own lines.
        /// </summary>
        public const string XmlLineBreak = "\r\n";
        public const string XmlTab = "\t";

        /// <summary>
        /// The web.config that loads, single-value reads and most edits open from disk. SaveChanges
        /// also reads from here, but it may write the result to another path.
        /// </summary>
        private string _webConfigPath = string.Empty;
        /// <summary>
        /// The schema file that CreateKey, RemoveKey, MoveKey, ChangeKeyType, UpdateSchema and
        /// RemoveEnum read and overwrite. The read-only helpers use the schema stream from
        /// _assembly instead.
        /// </summary>
        private string _adminSchemaPath = string.Empty;
        private AssemblyProxy _assembly = null;
        /// <summary>
        /// Keys found in the web.config during a load-mode LoadFromXML. Both appSettings keys and
        /// custom section keys go in here. IsUpdateNeeded and UpdateSchema compare this list with
        /// the schema keys. LoadFromXML clears the other per-load lists but not this one.
        /// </summary>
        private List<WebConfigKey> _webConfigKeys = null;
        /// <summary>
        /// SaveServiceClientType sets this and SaveServerURL reads it to choose the URL suffix. The
        /// type therefore has to be saved before the URL within each save or export.
        /// </summary>
        private string _serviceClientType = string.Empty;
        public List<string> _diagnosticsLogNames = null;
        /// <summary>
        /// Each section's Type is the element name looked up directly under configuration. TabName
        /// and Parent locate the tab that shows the section's keys.
        /// </summary>
        private List<Meldanix.Applications.Web.ConfigSections.CustomConfigSection> _customSections = null;

        /// <summary>
        /// Keys read from the file that have no matching control and are not hidden, stored with
        /// their section and value. HandleMissingControl fills this list, and each load clears it
        /// first.
        /// </summary>
        public List<WebConfigKey> undefinedKeys = new List<WebConfigKey>();
        /// <summary>
        /// The subset of undefined keys met during an import that have no custom_ control either.
        /// They are left for the caller to offer as new settings.
        /// </summary>
        public List<WebConfigKey> newImportKeys = new List<WebConfigKey>();
        public readonly string customIdentifier = "custom_";

        /// <summary>
        /// Names listed in the import summary. These are hidden keys whose imported value differs
        /// from the web.config, later joined by NotAppSettings keys that could not be shown.
        /// </summary>
        private List<string> importErrors = new List<string>();
        /// <summary>
        /// Keyed by key name, with a localized message as the value. The setters fill it when a
        /// value does not parse or is out of range. UpdateControl and LoadNonAppSettingsKey then
        /// check it to paint the matching label red during a load.
        /// </summary>
        private Dictionary<string, string> typeErrors = new Dictionary<string, string>();

        #region public

        /// <summary>
        /// This constructor leaves _adminSchemaPath empty. The methods that open the schema file by
        /// path therefore fail on it and report the failure through their catch blocks. The
        /// four-argument constructor supplies that path.
        /// </summary>
        public XmlEditor(string webConfigPath, AssemblyProxy assembly, List<CustomConfigSection> customSections)
        {
            _webConfigPath = webConfigPath;
            _assembly = assembly;
            _webConfigKeys = new List<WebConfigKey>();
            _customSections = customSections;
        }

        public XmlEditor(string webConfigPath, string schemaPath, AssemblyProxy assembly, List<CustomConfigSection> customSections) : this(webConfigPath, assembly, customSections)
        {
            _adminSchemaPath = schemaPath;
        }

        /// <summary>
        /// Changing this redirects later loads, reads and saves. _webConfigKeys still describes the
        /// file that was loaded before the change.
        /// </summary>
        public string WebConfigPath
        {
            get { return _webConfigPath; }
            set { _webConfigPath = value; }
        }

        public string SchemaPath
        {
            get { return _adminSchemaPath; }
        }

        /// <summary>
        /// Supplies the schema stream that the read-only schema helpers parse, and the
        /// IsAppServerOrWebServer flag that SaveChanges checks.
        /// </summary>
        public AssemblyProxy Assembly
        {
            get { return _assembly; }
        }

        /// <summary>
        /// The console version comes from the console's own appSettings, and the schema version
        /// from the schema's version attribute. Each parses to -1 on failure, and the schema is
        /// read only when the console version parsed. A -1 on either side counts as compatible.
        /// Example: 2.1 against 2.1 gives true and 2.1 against 2.0 gives false. An unreadable
        /// console version gives true without the schema being read at all.
        /// </summary>
        public bool IsVersionCompatible()
        {
            double wamConsoleVersion = -1;
            double schemaVersion = -1;

            wamConsoleVersion = GetAdminConsoleVersion();
            if (wamConsoleVersion != -1)
            {
                schemaVersion = GetSchemaVersion();
            }

            // The values are compared as doubles for exact equality, so both sides must parse to
            // the same number.
            if ((schemaVersion != -1) && (wamConsoleVersion != schemaVersion))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Edits the console's own configuration file, not the web.config. An existing key has its
        /// value attribute replaced. A new key is added by cloning the first element under
        /// appSettings, then overwriting its key and value attributes, so that element must carry
        /// both attributes. Any failure is logged and shown, and the file is then left unsaved.
        /// </summary>
        public void EditAppConfig(string key, string value)
        {
            var wamConsoleDoc = new XmlDocument();
            try
            {
                // The AppDomain's configuration file is the one ConfigurationManager reads for
                // this process, so the later refresh affects the settings this process sees.
                string webAccessConfigPath = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

                using (XmlReader reader = XmlReader.Create(webAccessConfigPath)) {
                    wamConsoleDoc.Load(reader);
                }

                // Reading and processing the nodes
                XmlNodeList nodes = wamConsoleDoc.GetElementsByTagName("appSettings");
                // Only the first appSettings element in the document is searched. Its child nodes
                // include whitespace and comments, which FindKey passes over because they have no
                // attributes.
                nodes = nodes[0].ChildNodes;

                // Check if key exists
                XmlAttribute keyAtt = FindKey(nodes, key);

                if (keyAtt != null)
                {
                    keyAtt.Value = value;
                }
                else
                {
                    XmlNode appSettings = wamConsoleDoc.SelectSingleNode("configuration/appSettings");
                    int i = 0;
                    XmlNode element = appSettings.ChildNodes[i];
                    // In an indented file, whitespace and comment nodes come before the first
                    // entry. The loop walks past them to the first element, which serves as the
                    // template.
                    while (element.NodeType != XmlNodeType.Element)
                    {
                        i++;
                        element = appSettings.ChildNodes[i];
                    }
                    // Clone is deep, so the new entry keeps any further attributes the template
                    // had. Only key and value are overwritten.
                    XmlNode cloneNode = element.Clone();

                    cloneNode.Attributes["key"].Value = key;
                    cloneNode.Attributes["value"].Value = value;

                    appSettings.AppendChild(cloneNode);
                }
                wamConsoleDoc.Save(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                // Reloads the in-memory settings from the saved file, so reads later in this run see
                // the new value without a restart.
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_CACHE_USER_PREFS"), Localize.GetString("STR_RC_ERROR_EDITING_CONFIG_FILE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads values into the controls under controlColl. A null importDoc means load mode: the
        /// method reads _webConfigPath and records keys in _webConfigKeys. A supplied importDoc
        /// means import mode: changed values are painted yellow and a summary is shown. The result
        /// is true only when both the appSettings pass and the NotAppSettings pass finish. A
        /// failure in custom sections is reported but does not change the result. filePath is
        /// handed to GetEncryptedKeys as the file that custom sections are read from.
        /// </summary>
        public bool LoadFromXML(Control.ControlCollection controlColl, XmlDocument importDoc, string filePath,
            List<WebConfigKey> schemaKeys, DeprecatedKeyManager deprecatedKeys)
        {
            bool success = false;
            bool import = false;

            // Clearing these lists makes the highlights and messages reflect only this load.
            this.undefinedKeys.Clear();
            this.newImportKeys.Clear();
            this.importErrors.Clear();
            this.typeErrors.Clear();
            // Collects every key met in this load, including the derived IdP keys and the
            // protected keys. MarkMissingKeys uses it to see which schema keys the document did
            // not hold.
            List<WebConfigKey> freshKeysLoaded = new List<WebConfigKey>(); // used to look for missing keys
            // true if importing, false if loading from web.config
            if (importDoc != null)
            {
                import = true;
            }
            else
            {
                // In load mode an empty document is created and filled below. The custom section
                // pass later searches this same document.
                importDoc = new XmlDocument();
            }

            try
            {
                // In import mode the caller has already loaded the document, so only load mode
                // reads the file here.
                if (!import)
                {
                    using (XmlReader reader = XmlReader.Create(_webConfigPath))
                    {
                        importDoc.Load(reader);
                    }
                }


                XPathNavigator navigator = importDoc.CreateNavigator();
                // Only add elements directly under configuration/appSettings are read, in document
                // order. Remove and clear elements are ignored.
                XPathNodeIterator appSettings = navigator.Select("configuration/appSettings/add");

                if (appSettings != null)
                {
                    while (appSettings.MoveNext())
                    {
                        XPathNavigator currNode = appSettings.Current;
                        string nameSpace = currNode.NamespaceURI;
                        string key = currNode.GetAttribute("key", nameSpace);
                        // GetAttribute returns an empty string for a missing attribute. An add
                        // element without a value therefore clears a text box, resets a spin box
                        // to zero and unchecks a checkbox.
                        string value = currNode.GetAttribute("value", nameSpace);

                        // Deprecated keys neither update a control nor count as loaded.
                        if (!deprecatedKeys.isDeprecated(key))
                        {
                            // The single stored IdPUrl value fills four separate fields. A value
                            // with exactly four semicolon-separated parts, such as a;b;c;d, gives
                            // server location a, tenant b, client c and secret d. Any other count,
                            // for example a value with no semicolon, puts the whole value in
                            // server location and empties the other three fields. IdPUrl itself is
                            // never recorded in _webConfigKeys.
                            if(key == "IdPUrl")
                            {
                                WebConfigKey serverLocation = new WebConfigKey("IdPServerLocation", "AppSettings");
                                WebConfigKey tenant = new WebConfigKey("IdPTenant", "AppSettings");
                                WebConfigKey client = new WebConfigKey("IdPClient", "AppSettings");
                                WebConfigKey secret = new WebConfigKey("IdPSecret", "AppSettings");

                                var serverLocationValue = string.Empty;
                                var tenantValue = string.Empty;
                                var clientValue = string.Empty;
                                var secretValue = string.Empty;
                                // Split keeps empty parts. For example, a;;c;d still has four
                                // parts and simply gives an empty tenant.
                                string[] sloBreakdown = value.Split(';');
                                if (sloBreakdown.Length == 4)
                                {
                                    serverLocationValue = sloBreakdown[0];
                                    tenantValue = sloBreakdown[1];
                                    clientValue = sloBreakdown[2];
                                    secretValue = sloBreakdown[3];
                                }
                                else
                                {
                                    serverLocationValue = value;
                                }


                                // The derived keys count as loaded, so MarkMissingKeys does not
                                // flag the four fields. They are not added to _webConfigKeys.
                                freshKeysLoaded.Add(serverLocation);
                                freshKeysLoaded.Add(tenant);
                                freshKeysLoaded.Add(client);
                                freshKeysLoaded.Add(secret);

                                // Each derived key goes through UpdateControl on its own, so each
                                // field is highlighted separately when it changes.
                                UpdateControl(controlColl, serverLocation, serverLocationValue, import);
                                UpdateControl(controlColl, tenant, tenantValue, import);
                                UpdateControl(controlColl, client, clientValue, import);
                                UpdateControl(controlColl, secret, secretValue, import);
                            }
                            else
                            {
                                // Every other key is placed in the AppSettings section, which
                                // makes UpdateControl use the first control with that name.
                                WebConfigKey configKey = new WebConfigKey(key, "AppSettings");
                                freshKeysLoaded.Add(configKey);

                                if (!import)
                                {
                                    // Only the real web.config feeds the list that IsUpdateNeeded
                                    // and UpdateSchema compare with the schema. Imported keys are
                                    // not added.
                                    _webConfigKeys.Add(configKey);
                                }

                                UpdateControl(controlColl, configKey, value, import);
                            }                            
                        }
                    }
                }

                // Set only after the whole appSettings pass completes. An exception leaves it
                // false, yet the later passes below still run.
                success = true;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                // After this message, loading carries on with the custom sections and the
                // missing-key check.
                MessageBox.Show(Localize.GetString("STR_RC_LOAD_CONFIG_ERROR"), Localize.GetString("STR_RC_LOADING_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // checking for custom sections
            try
            {
                // Each custom section is looked for as an element named after its Type, directly
                // under configuration in the document being loaded. Sections the document lacks
                // are skipped. An exception that escapes GetEncryptedKeys stops the remaining
                // sections.
                foreach (CustomConfigSection section in _customSections)
                {
                    XmlNode found = importDoc.SelectSingleNode("configuration/" + section.Type);

                    if (found != null)
                    {
                        // GetEncryptedKeys returns the same list it was given, extended with the
                        // section's protected keys.
                        freshKeysLoaded = GetEncryptedKeys(section.Type, controlColl, freshKeysLoaded, filePath, import, importDoc);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_READ_PROTECTED"), Localize.GetString("STR_RC_READ_PROTECTED_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // This runs even when the appSettings pass failed. Keys that were never reached are
            // then painted as missing.
            MarkMissingKeys(controlColl, schemaKeys, freshKeysLoaded);

            if (success)
            {
                List<string> readOnlyKeys = new List<string>();
                // The NotAppSettings pass runs only after a successful appSettings pass, and its
                // result replaces success. readOnlyKeys receives the display names of imported
                // NotAppSettings keys that have no control and whose value differs from the
                // web.config.
                success = FindNonAppSettingsSchemaPaths(importDoc, controlColl, import, out readOnlyKeys);

                // if importing, show the results of the import
                if (import)
                {
                    // The import summary lists hidden-key mismatches and these names together
                    // under one heading.
                    importErrors.AddRange(readOnlyKeys);
                    ShowImportErrors(importErrors, typeErrors);
                }
                else
                {
                    // Load mode reports only type errors, one line per key. Values that failed to
                    // parse are painted red and are not applied to their controls.
                    if (typeErrors.Count > 0)
                    {
                        var msgBuilder = new StringBuilder();
                        msgBuilder.AppendLine(Localize.GetString("STR_RC_ERRORS_FOUND_WHILE_LOADING_CONFIG"));
                        foreach (var detail in typeErrors.Values)
                        {
                            msgBuilder.AppendLine(detail);
                        }
                        msgBuilder.AppendLine(Localize.GetString("STR_RC_VALUES_HIGHLIGHTED_IN_RED"));
                        MessageBox.Show(msgBuilder.ToString(), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Finds the control whose Name equals the key, searching all descendants, and sets it with
        /// the setter for its type. Other control types are left untouched. For AppSettings keys
        /// the first match is used. For section keys, a match on a tab page named after the section
        /// wins, with the first match as the fallback. An import that changed a value paints the
        /// label yellow, and a load with a recorded type error paints it red. A key with no control
        /// goes to HandleMissingControl.
        /// </summary>
        private void UpdateControl(Control.ControlCollection controlColl, WebConfigKey key, string value, bool import)
        {
            bool testChange = false;

            if (key != null)
            {
                Control[] controls = controlColl.Find(key.KeyName, true);
                if (controls.Length > 0)
                {
                    Control control = controls[0];
                    // The comparison is ordinal and case-sensitive, so only the exact text
                    // AppSettings takes the first-match path.
                    if (!key.Section.Equals("AppSettings", StringComparison.Ordinal))
                    {
                        foreach (Control c in controls)
                        {
                            TabPage parent = GetParentTab(c);
                            if (parent != null && parent.Name.Equals(key.Section))
                            {
                                control = c;
                                break;
                            }
                        }
                    }

                    // The setter is chosen by the control's runtime type, not by the schema type.
                    // A key whose control is of any other kind is neither set nor counted as
                    // changed.
                    if (control is TextBox)
                    {
                        TextBox textbox = control as TextBox;
                        testChange = SetTextBoxValue(textbox, value);
                    }
                    else if (control is NumericUpDown)
                    {
                        NumericUpDown spinbox = (NumericUpDown)control;
                        testChange = SetSpinBoxValue(spinbox, key.KeyName, value);
                    }
                    else if (control is CheckBox)
                    {
                        CheckBox checkbox = (CheckBox)control;
                        testChange = SetCheckBoxValue(checkbox, key.KeyName, value);
                    }
                    else if (control is ComboBox)
                    {
                        ComboBox combobox = (ComboBox)control;
                        testChange = SetComboBoxValue(combobox, value);
                    }

                    if (import & testChange)
                    {
                        HighlightImportedKey(controlColl, key.KeyName, key.Section, Color.Yellow);
                    }
                    else if (!import && typeErrors.ContainsKey(key.KeyName))
                    {
                        HighlightImportedKey(controlColl, key.KeyName, key.Section, Color.Red);
                    }
                }
                else
                {
                    // Passes along the section and the import flag, so the caller of LoadFromXML
                    // can tell defined keys from undefined ones.
                    HandleMissingControl(controlColl, key.KeyName, key.Section, value, import);
                }
            }
        }

        /// <summary>
        /// Reads one custom section and sets a control for each child element. When the
        /// configuration at importPath yields the section, its raw XML is parsed into a separate
        /// document. Otherwise the section object comes from _webConfigPath and the child elements
        /// come from importDoc. Each child becomes the key protected plus its element name, on the
        /// section's tab, with its value attribute as the value. Keys go into keysLoaded, and in
        /// load mode into _webConfigKeys, once each. Failures are reported with the block name, and
        /// the keys collected so far are still returned.
        /// </summary>
        private List<WebConfigKey> GetEncryptedKeys(string block, Control.ControlCollection controlColl, List<WebConfigKey> keysLoaded, string importPath, bool import, XmlDocument importDoc)
        {
            // This is the caller's own list, so anything added here stays visible to the caller
            // even if the method fails partway through.
            List<WebConfigKey> freshKeysLoaded = keysLoaded;
            XmlDocument serviceClientDoc = new XmlDocument();
            try
            {
                XmlNode node = null;
                System.Configuration.Configuration config = EncryptionProvider.ReadEncryptedSettings(importPath, block);
                // The as cast yields null both when the file has no such section and when the
                // section is of another type. Either case takes the fallback below.
                CustomConfigSection section = config.GetSection(block) as CustomConfigSection;
                if (null == section)
                {
                    config = EncryptionProvider.ReadEncryptedSettings(_webConfigPath, block);
                    section = config.GetSection(block) as CustomConfigSection;
                    serviceClientDoc = importDoc;
                    node = serviceClientDoc.SelectSingleNode("configuration/" + block);
                }
                else
                {
                    string rawXml = section.SectionInformation.GetRawXml();
                    using (var stringReader = new StringReader(rawXml))
                    using (XmlReader reader = XmlReader.Create(stringReader)) {
                        serviceClientDoc.Load(reader);
                    }
                    // The raw XML has the section element as its root, so the path is only the
                    // block name, without configuration/ in front.
                    node = serviceClientDoc.SelectSingleNode(block);
                }

                string tabName = section.TabName;

                // The child count is read once. Nothing is added to or removed from the node
                // during the loop, so the index stays valid.
                int childNodeCnt = node.ChildNodes.Count;
                for (int i = 0; i < childNodeCnt; i++)
                {
                    XmlNode child = node.ChildNodes[i];
                    string siblingName = child.Name;

                    // Comments and indentation are skipped. Every other child is expected to be an
                    // element with a value attribute; one without it throws, and the rest of the
                    // block is abandoned through the catch.
                    if ((string.Compare(siblingName, "#comment", StringComparison.OrdinalIgnoreCase) == 0)
                        || (string.Compare(siblingName, "#whitespace", StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        continue;
                    }

                    string value = child.Attributes["value"].Value;
                    // Example: a child element Timeout with value 30 becomes the key
                    // protectedTimeout with value 30. GetControlValue strips the prefix again when
                    // saving.
                    siblingName = "protected" + siblingName;
                    WebConfigKey key = new WebConfigKey(siblingName, tabName);

                    if (!freshKeysLoaded.Contains(key))
                    {
                        freshKeysLoaded.Add(key);
                    }

                    // In load mode each protected key is recorded once, so IsUpdateNeeded sees it
                    // as present in the web.config.
                    if (!import && !_webConfigKeys.Contains(key))
                    {
                        _webConfigKeys.Add(key);
                    }

                    // Only direct children named tabControl are searched, so controlColl must be
                    // the collection that holds that control. With no match the array is empty,
                    // and indexing it throws into the catch.
                    Control[] ctrl = controlColl.Find("tabControl", false);
                    if (ctrl != null)
                    {
                        TabControl configurationTabs = ctrl[0] as TabControl;
                        // A section with no Parent lives on a top-level tab named by TabName.
                        // Otherwise its tab is a sub-tab inside the Parent tab.
                        if (configurationTabs.TabPages.ContainsKey(section.TabName) && String.IsNullOrEmpty(section.Parent))
                        {
                            Control.ControlCollection controls = configurationTabs.TabPages[section.TabName].Controls;
                            UpdateControl(controls, key, value, import);
                        }
                        else
                        {
                            // The parent tab's first control is taken to be the TabControl that
                            // holds the sub-tabs.
                            Control.ControlCollection parentControls = configurationTabs.TabPages[section.Parent].Controls;
                            if (parentControls != null)
                            {
                                TabControl subTabs = parentControls[0] as TabControl;
                                Control.ControlCollection controls = subTabs.TabPages[tabName].Controls;
                                UpdateControl(controls, key, value, import);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                StringBuilder errorMsg = new StringBuilder();
                errorMsg.Append(Localize.GetString("STR_RC_READ_PROTECTED"));
                errorMsg.Append(" ");
                errorMsg.Append(block);
                errorMsg.Append(".");
                MessageBox.Show(errorMsg.ToString(), Localize.GetString("STR_RC_READ_PROTECTED_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return freshKeysLoaded;
        }

        /// <summary>
        /// Compares using the current culture and ignoring case, so text that differs only in case
        /// is kept and counts as unchanged. Example: a box holding Server1 given SERVER1 keeps
        /// Server1 and returns false. Given Server2, it takes the new text and returns true.
        /// </summary>
        private bool SetTextBoxValue(TextBox textbox, string value)
        {
            bool testChange = false;
            if (string.Compare(textbox.Text, value, StringComparison.CurrentCultureIgnoreCase) != 0)
            {
                testChange = true;
                textbox.Text = value;
            }
            return testChange;
        }

        /// <summary>
        /// An empty value resets the box to zero and reports no change. Otherwise the decimal's
        /// text is compared with the value, and any difference counts as a change, even when the
        /// value is then rejected. Example: with Maximum 100, 030 differs from 30 as text, parses
        /// to 30 and is set. 250 is out of range and abc is not an int: both leave the box as it
        /// was and record a type error under the key.
        /// </summary>
        private bool SetSpinBoxValue(NumericUpDown spinbox, string key, string value)
        {
            bool changed = false;
            if (value.Length == 0)
            {
                // reset spin box 
                spinbox.Value = 0;
            }
            else if (String.Compare(spinbox.Value.ToString(), value, System.StringComparison.OrdinalIgnoreCase) != 0)
            {
                changed = true;
                // Messages drop the NotAppSettings marker, so NotAppSettingsSessionStateTimeout
                // appears as SessionStateTimeout.
                var displayName = key.Replace("NotAppSettings", String.Empty);
                int i;
                var isInt = int.TryParse(value, out i);
                if (isInt)
                {
                    if ((i >= spinbox.Minimum) && (i <= spinbox.Maximum))
                    {
                        spinbox.Value = Convert.ToDecimal(i);
                    }
                    else
                    {
                        typeErrors.Add(key, "- " + Meldanix.Localization.Strings.GetString("STR_RC_KEY_OUTSIDE_ALLOWED_RANGE", value, displayName));
                        changed = true;
                    }
                }
                else
                {
                    typeErrors.Add(key, "- " + Meldanix.Localization.Strings.GetString("STR_RC_VALUE_NOT_IMPORTED_MUST_BE_INT", value, displayName));
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// A missing or empty value is read as false. bool.TryParse accepts true or false in any
        /// letter case, with surrounding spaces, so TRUE sets the box. A value of 1 or yes records
        /// a type error, leaves the box alone and counts as a change. A valid value counts as a
        /// change only when it differs from the current check state.
        /// </summary>
        private bool SetCheckBoxValue(CheckBox checkbox, string key, string value)
        {
            bool changed = false;
            bool tempBool = false;

            // If the do not exist keys empty that equals false, set them to false for now.
            if (string.IsNullOrEmpty(value))
            {
                value = "false";
            }
                    
            bool isBool = bool.TryParse(value, out tempBool);
            if (isBool)
            {
                // The changed flag is computed before the assignment, because afterwards the two
                // states are always equal.
                changed = !(tempBool == checkbox.Checked);
                checkbox.Checked = tempBool;
            }
            else
            {
                var displayName = key.Replace("NotAppSettings", String.Empty);
                typeErrors.Add(key, "- " + Meldanix.Localization.Strings.GetString("STR_RC_VALUE_NOT_IMPORTED_MUST_BE_BOOL", value, displayName));
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// A change is detected when nothing is selected and the value is non-empty, or when the
        /// selected item's text differs from the value, ignoring case. An empty value with nothing
        /// selected therefore does nothing. On a change, ComboBoxOptionBase.SelectComboBoxItem
        /// tries to pick an existing option. If it returns false, a new option holding the value is
        /// added and selected, so a value outside the list is kept for the next save.
        /// </summary>
        private bool SetComboBoxValue(ComboBox combobox, string value)
        {
            bool changed = false;

            if ((combobox.SelectedItem == null && !string.IsNullOrEmpty(value)) ||
                (combobox.SelectedItem != null && string.Compare(combobox.SelectedItem.ToString(), value, StringComparison.CurrentCultureIgnoreCase) != 0))
            {
                changed = true;
                if (!ComboBoxOptionBase.SelectComboBoxItem(combobox, value))
                {
                    ConfigSettingComboBoxOption customOption = new ConfigSettingComboBoxOption(value);
                    combobox.Items.Add(customOption);
                    combobox.SelectedItem = customOption;
                }
            }
            return changed;
        }

        /// <summary>
        /// Handles a key that has no control. A key whose entry in the console's own appSettings is
        /// hidden needs no control; it is noted in importErrors only when its value differs from
        /// the web.config on disk. Every other key is recorded in undefinedKeys. If a control named
        /// custom_ plus the key exists, a text box or checkbox there receives the value, and the
        /// label turns yellow when that value differs from the web.config. Without such a control,
        /// an import adds the key to newImportKeys.
        /// </summary>
        private void HandleMissingControl(Control.ControlCollection controlColl, string key, string section, string value, bool import)
        {
            // A key absent from the console's settings yields null. Null never equals hidden in
            // the comparison below, so such a key is treated as visible.
            string isHidden = ConfigurationManager.AppSettings[key];
            if (string.Compare(isHidden, "hidden", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // this key is hidden, so it is ok if there isn't a matching control
                if (String.Compare(GetWebConfigValue(key, string.Empty), value, StringComparison.Ordinal) != 0)
                {
                    // importErrors is displayed only in import mode, so during a load this entry
                    // has no visible effect.
                    importErrors.Add(key);
                }
            }
            else
            {
                // The undefined key keeps its section and value, so the caller can create it later
                // with the imported value.
                WebConfigKey keyNotPossible = new WebConfigKey(key, section, value);
                undefinedKeys.Add(keyNotPossible);

                // check to see if exists in at least customPages tab
                string keyname = customIdentifier + key;
                Control[] controlNotPossible = controlColl.Find(keyname, true);
                if (controlNotPossible.Length > 0)
                {
                    Control customControl = controlNotPossible[0];
                    // The comparison is with the value on disk, not with the control's previous
                    // text. In load mode both come from the same file, so the label normally stays
                    // unpainted.
                    string currentValue = GetWebConfigValue(key, string.Empty);

                    if (customControl is TextBox)
                    {
                        TextBox textbox = customControl as TextBox;
                        textbox.Text = value;
                    }
                    else if (customControl is CheckBox)
                    {
                        CheckBox checkbox = customControl as CheckBox;
                        bool b = false;

                        // A value that does not parse as a boolean leaves the checkbox unchanged,
                        // and no type error is recorded for it.
                        if (Boolean.TryParse(value, out b))
                        {
                            checkbox.Checked = b;
                        }
                    }

                    if (String.Compare(currentValue, value, StringComparison.CurrentCulture) != 0)
                    {
                        HighlightImportedKey(controlColl, keyname, section, Color.Yellow);
                    }
                }
                else if (import)
                {
                    // this key doesn't exist in the scheme, and we are importing
                    // ask the user if they want to make a new setting for it
                    newImportKeys.Add(keyNotPossible);
                }
            }
        }

        /// <summary>
        /// Paints the label of each schema key this load did not read, with three exceptions. Keys
        /// with the NotAppSettings prefix, keys starting with protectedencrypt, and keys hidden in
        /// the console's own settings are not painted. Both prefixes are matched ignoring case. A
        /// single warning then covers all painted keys, so several missing keys produce one message
        /// box.
        /// </summary>
        private void MarkMissingKeys(Control.ControlCollection controlColl, List<WebConfigKey> schemaKeys, List<WebConfigKey> keysLoaded)
        {
            bool error = false;

            foreach (WebConfigKey key in schemaKeys)
            {
                if (!keysLoaded.Contains(key) && 
                    !key.KeyName.StartsWith("NotAppSettings", StringComparison.OrdinalIgnoreCase) &&
                    !key.KeyName.StartsWith("protectedencrypt", StringComparison.OrdinalIgnoreCase))
                {
                    // The console's own settings decide hidden keys here, the same way as in
                    // HandleMissingControl.
                    string isHidden = ConfigurationManager.AppSettings[key.KeyName];
                    if (string.Compare(isHidden, "hidden", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        HighlightImportedKey(controlColl, key.KeyName, key.Section, Color.Yellow);
                        error = true;
                    }
                }
            }

            if (error)
            {
                MessageBox.Show(Meldanix.Localization.Strings.GetString("STR_RC_CONFIGURATION_MISSING_VALUES"), Meldanix.Localization.Strings.GetString("STR_RC_MISSING_KEYS"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Depends on the layout built for the tabs. The owning tab page is expected exactly three
        /// levels above the control, or else exactly five. At any other depth the method returns
        /// null, and both callers then keep the first match they found.
        /// </summary>
        private TabPage GetParentTab(Control control)
        {
            TabPage parent = control.Parent.Parent.Parent as TabPage;
            if (parent == null)
            {
                if (control.Parent.Parent.Parent.Parent.Parent != null)
                {
                    parent = control.Parent.Parent.Parent.Parent.Parent as TabPage;
                }
            }

            return parent;
        }

        /// <summary>
        /// Paints the label named keyName plus _Label. When several labels have that name, the one
        /// on the tab page named tabName is chosen, otherwise the first. An empty tabName skips
        /// that search. The method then adds one asterisk to the page, in the first TabControl
        /// directly in controlColl, that contains the label at any depth. With no label, nothing
        /// happens, not even the asterisk.
        /// </summary>
        public void HighlightImportedKey(Control.ControlCollection controlColl, string keyName, string tabName, Color color)
        {
            // make the corresponding label color turn yellow
            Control[] labelControl = controlColl.Find(keyName + "_Label", true);
            if (labelControl.Length != 0)
            {
                // The control found under the _Label name must be a Label, otherwise the cast
                // throws.
                Label currLabel = (Label)labelControl[0];
                if (tabName.Length > 0)
                {
                    foreach (Control c in labelControl)
                    {
                        TabPage parent = GetParentTab(c);
                        if (parent != null && parent.Name.Equals(tabName))
                        {
                            currLabel = (Label)c;
                            break;
                        }
                    }
                }

                // LoopThroughControls and GetControlValue reset painted labels to Transparent when
                // values are saved.
                currLabel.BackColor = color;

                int colCount = controlColl.Count;
                for (int i = 0; i < colCount; i++)
                {
                    if (controlColl[i] is TabControl)
                    {
                        TabControl tabCollection = controlColl[i] as TabControl;
                        foreach (TabPage page in tabCollection.TabPages)
                        {
                            string currentTabName = page.Text;
                            // Contains searches the page's descendants at any depth. The EndsWith
                            // guard keeps a page at a single asterisk however many keys on it are
                            // painted.
                            if (page.Contains(currLabel) && !currentTabName.EndsWith("*", StringComparison.Ordinal))
                            {
                                page.Text = currentTabName + "*";
                                break;
                            }
                        }
                        // Only the first TabControl in the collection is examined, whether or not
                        // any of its pages held the label.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one summary. The heading for the first list appears only when that list is
        /// non-empty and is followed by one key per line. Type error details follow after a blank
        /// line. The message box appears even when both lists are empty, and then it is a plain
        /// completion notice.
        /// </summary>
        private void ShowImportErrors(List<string> readOnlyKeys, Dictionary<string, string> incorrectType)
        {
            StringBuilder msg = new StringBuilder();
            msg.AppendLine(Localize.GetString("STR_RC_WAMCON_IMPORT_COMPLETE"));
            msg.AppendLine();

            if (readOnlyKeys.Count > 0)
            {
                msg.AppendLine(Localize.GetString("STR_RC_ERROR_KEYS_READONLY_OR_DO_NOT_EXIST"));
            }

            foreach (string key in readOnlyKeys)
            {
                msg.AppendLine(key);
            }

            if (incorrectType.Count > 0)
            {
                if (!msg.ToString().EndsWith("\n", StringComparison.OrdinalIgnoreCase))
                {
                    msg.AppendLine();
                }

                msg.AppendLine();
                foreach (string detail in incorrectType.Values)
                {
                    msg.AppendLine(detail);
                }
            }

            MessageBox.Show(msg.ToString(), Localize.GetString("STR_RC_FINISHED_IMPORTING"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion

        #region Web.Config Methods

        /// <summary>
        /// Reads a single appSettings value from filepath, or from _webConfigPath when filepath is
        /// null or empty, loading the file anew on each call. The first add whose key matches
        /// exactly, case included, wins. A missing key yields an empty string. Only XmlException is
        /// handled here; other failures, such as a missing file or a document without appSettings,
        /// reach the caller.
        /// </summary>
        public string GetWebConfigValue(string key, string filepath)
        {
            string value = string.Empty;
            var doc = new XmlDocument();

            try
            {
                string readPath = string.Empty;
                if (string.IsNullOrEmpty(filepath))
                {
                    readPath = this._webConfigPath;
                }
                else
                {
                    readPath = filepath;
                }

                // Opening the web.config
                using (XmlReader reader = XmlReader.Create(readPath)) {
                    doc.Load(reader);
                }

                // Reading and processing the nodes
                XmlNodeList nodes = doc.GetElementsByTagName("appSettings");
                // Only the first appSettings element is searched. Its whitespace and comment
                // children are passed over by FindKey.
                nodes = nodes[0].ChildNodes;

                XmlAttribute keyAttribute = FindKey(nodes, key);
                if (keyAttribute != null)
                {
                    value = keyAttribute.Value;
                }
            }
            catch (XmlException xex)
            {
                ErrorViewerWriter.Write(xex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_READ_WEBCONFIG"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return value;
        }

        /// <summary>
        /// Scans the schema stream for xs:element entries whose name contains NotAppSettings and
        /// that have both an id attribute and a type attribute; the id holds an XPath into the
        /// configuration. LoadNonAppSettingsKey loads each such entry, and its error names are
        /// gathered into errorKeys. The method returns true only when the whole scan finishes.
        /// errorKeys keeps whatever was gathered before a failure.
        /// </summary>
        private bool FindNonAppSettingsSchemaPaths(XmlDocument doc, Control.ControlCollection controlColl, 
            bool import, out List<string> errorKeys)
        {
            bool success = false;
            errorKeys = new List<string>();
            try
            {
                using (Stream stream = _assembly.GetSchemaStream()) {
                    using (XmlReader reader = XmlReader.Create(stream)) {
                        while (reader.Read()) {
                            if (reader.NodeType == XmlNodeType.Element) {
                                if (String.Compare(reader.Name, XmlEditor.SchemaElement, StringComparison.OrdinalIgnoreCase) == 0) {
                                    string name = reader.GetAttribute("name");

                                    if (!String.IsNullOrEmpty(name)) {
                                        // Contains is case-sensitive, so only the exact marker
                                        // NotAppSettings selects an entry.
                                        if (name.Contains("NotAppSettings")) {
                                            string path = reader.GetAttribute("id");
                                            string type = reader.GetAttribute("type");

                                            if (!String.IsNullOrEmpty(path) && !String.IsNullOrEmpty(type)) {
                                                List<string> keyErrors = LoadNonAppSettingsKey(doc, controlColl, name, path, type, import);
                                                errorKeys.AddRange(keyErrors);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                success = true;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_READING_XML_FILE"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return success;
        }

        /// <summary>
        /// Evaluates path against doc and loads the selected node's value into the control named
        /// name. A missing node or an empty value leaves the control alone. The schema type chooses
        /// the setter: xs:boolean a checkbox, xs:string a text box, xs:int a spin box, and any
        /// other type, such as an enumeration, a combo box. A control of a different kind is
        /// skipped. Highlighting passes an empty tab name, so the first label with that name is
        /// painted.
        /// </summary>
        private List<string> LoadNonAppSettingsKey(XmlDocument doc, Control.ControlCollection controlColl, string name, string path, string type, bool import)
        {
            bool testChange = false;
            List<string> errors = new List<string>();

            XPathNavigator navigator = doc.CreateNavigator();
            // The path can select an element or an attribute. For an element, Value is its text
            // content.
            XPathNavigator node = navigator.SelectSingleNode(path);

            if (node != null)
            {
                string value = node.Value;
                if (!string.IsNullOrEmpty(value))
                {
                    // Example: a stored URL ending in /Service.rem is shown without that suffix,
                    // and SaveServerURL adds the suffix back when saving. The match ignores case.
                    if (String.Compare(name, "NotAppSettingsServerURL", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        value = Regex.Replace(value, "/Service.asmx", string.Empty, RegexOptions.IgnoreCase);
                        value = Regex.Replace(value, "/Service.rem", string.Empty, RegexOptions.IgnoreCase);
                    }

                    Control[] controls = controlColl.Find(name, true);
                    int controlLength = controls.Length;
                    if (controlLength > 0)
                    {
                        Control control = controls[0];
                        
                        switch(type)
                        {
                            case XmlEditor.SchemaBool:
                                CheckBox currCheckBox = control as CheckBox;
                                if (currCheckBox != null)
                                {
                                    testChange = SetCheckBoxValue(currCheckBox, name, value);
                                }
                                break;
                            case XmlEditor.SchemaString:
                                TextBox currTextBox = control as TextBox;
                                if (currTextBox != null)
                                {
                                    testChange = SetTextBoxValue(currTextBox, value);
                                }
                                break;
                            case XmlEditor.SchemaInt:
                                NumericUpDown currNumeric = control as NumericUpDown;
                                if (currNumeric != null)
                                {
                                    testChange = SetSpinBoxValue(currNumeric, name, value);
                                }
                                break;
                            default:
                                ComboBox currCombo = control as ComboBox;
                                if (currCombo != null)
                                {
                                    testChange = SetComboBoxValue(currCombo, value);
                                }
                                break;
                        }

                        // Same highlighting rule as UpdateControl: yellow for a change made by an
                        // import, red for a type error found during a load.
                        if (import & testChange)
                        {
                            HighlightImportedKey(controlColl, name, string.Empty, Color.Yellow);                            
                        }
                        else if (!import && typeErrors.ContainsKey(name))
                        {
                            HighlightImportedKey(controlColl, name, string.Empty, Color.Red);
                        }
                    }
                    else if (import)
                    {
                        // check if it's in the web.config and just not in the control
                        testChange = true;

                        // The web.config is read from disk again for every such key. A read
                        // failure is only logged, and the key stays in the error list.
                        try
                        {
                            XmlDocument webconfigDoc = new XmlDocument();
                            using (XmlReader reader = XmlReader.Create(_webConfigPath)) {
                                webconfigDoc.Load(reader);
                            }
                            XmlNode matchingNode = webconfigDoc.SelectSingleNode(path);
                            if (matchingNode != null)
                            {
                                if (matchingNode.Value.Equals(value))
                                {
                                    testChange = false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.Write(ex);
                        }

                        if (testChange)
                        {
                            // The import summary shows the display name, without the
                            // NotAppSettings marker.
                            string displayName = name.Replace("NotAppSettings", string.Empty);
                            errors.Add(displayName);
                        }
                    }
                }
            }

            return errors;
        }

        #endregion Web.Config Methods

        #region Configuration Editor Methods

        /// <summary>
        /// Returns true when the schema names a key that _webConfigKeys lacks, or when
        /// _webConfigKeys holds a key the schema lacks. Schema keys starting with NotAppSettings or
        /// protectedencrypt, in any case, are exempt from the first check, and empty names are
        /// exempt from both. The list is filled only by a load-mode LoadFromXML, so before any load
        /// every eligible schema key counts as missing.
        /// </summary>
        public bool IsUpdateNeeded(List<WebConfigKey> schemaKeys)
        {
            bool needUpdate = false;
            foreach (WebConfigKey key in schemaKeys)
            {
                if ((!String.IsNullOrEmpty(key.KeyName)) 
                    && (!_webConfigKeys.Contains(key))
                    && !key.KeyName.StartsWith("NotAppSettings", StringComparison.OrdinalIgnoreCase)
                    && !key.KeyName.StartsWith("protectedencrypt", StringComparison.OrdinalIgnoreCase))
                {
                    needUpdate = true;
                    break;
                }
            }

            if (!needUpdate)
            {
                foreach (WebConfigKey key in _webConfigKeys)
                {
                    if ((!String.IsNullOrEmpty(key.KeyName)) && (!schemaKeys.Contains(key)))
                    {
                        needUpdate = true;
                        break;
                    }
                }
            }
            return needUpdate;
        }

        /// <summary>
        /// Brings the schema file in line with the last loaded web.config and returns the string
        /// false, true or error. First, each eligible schema key the web.config lacks is removed
        /// from its category. Then each web.config key the schema lacks is added as a string key in
        /// category Misc with empty help. An error stops both passes, and true means at least one
        /// change was attempted. Example: a web.config key Foo missing from the schema leads to
        /// CreateKey for Foo with type string in Misc, and the result is true.
        /// </summary>
        public string UpdateSchema(List<WebConfigKey> schemaKeys)
        {
            string result = "false";
            foreach (WebConfigKey key in schemaKeys)
            {
                // The error check ignores case and comes before each key, so after one failed step
                // no further file edits are attempted.
                if (String.Compare(result, "error", true) == 0)
                {
                    break; //cancel if an error is found
                }
                if ((!String.IsNullOrEmpty(key.KeyName))
                    && (!_webConfigKeys.Contains(key)))
                {
                    if (!key.KeyName.StartsWith("NotAppSettings", StringComparison.OrdinalIgnoreCase)
                        && !key.KeyName.StartsWith("protectedencrypt", StringComparison.OrdinalIgnoreCase))
                    {
                        result = "true";
                        string category = string.Empty;
                        try
                        {
                            // The schema file is read fresh for each missing key, so it reflects
                            // removals already made. The category is the name of the last
                            // complexType met before the element whose name equals the key
                            // exactly.
                            using (XmlReader reader = XmlReader.Create(_adminSchemaPath)) {
                                while (reader.Read()) {
                                    if (reader.NodeType == XmlNodeType.Element) {
                                        if (String.Compare(reader.Name, XmlEditor.SchemaComplex, StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            category = reader.GetAttribute("name");
                                        }
                                        else if (String.Compare(reader.Name, XmlEditor.SchemaElement, StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            string keyName = reader.GetAttribute("name");
                                            if (String.Compare(keyName, key.KeyName, StringComparison.Ordinal) == 0)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            result = "error";
                            ErrorViewerWriter.Write(ex);
                            MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_UPDATE_SCHEMA"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // An empty category means no complexType preceded the element, and the key
                        // stays in the schema.
                        if (!String.IsNullOrEmpty(category))
                        {
                            bool success = RemoveKey(key.KeyName, category);
                            if (!success)
                            {
                                result = "error";
                            }
                        }
                    }
                }
            }

            // This pass is skipped entirely when the first pass ended in an error.
            foreach (WebConfigKey key in _webConfigKeys)
            {
                if (String.Compare(result, "error", true) == 0)
                {
                    break; //cancel if an error is found
                }

                if ((!String.IsNullOrEmpty(key.KeyName)) && (!schemaKeys.Contains(key)))
                {
                    //change result back to false after failure
                    if (String.Compare(result, "error", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        result = "true";
                    }
                    // A null displayName makes CreateKey store the empty help text as the
                    // element's default value. A null list of values is accepted because the type
                    // is not other.
                    bool success = CreateKey(key.KeyName, null, "string", null, "Misc", string.Empty);
                    if (!success)
                    {
                        result = "error";
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the configuration from the web.config on disk, not from what the controls were
        /// loaded from, so content the console does not show is carried over unchanged. The order
        /// matters: appSettings from all tabs first, then custom sections, then settings outside
        /// appSettings, and the authentication settings only when the assembly reports
        /// IsAppServerOrWebServer. The result goes to savePath, which may differ from the source
        /// file. An exception that reaches this method's catch stops the save before anything is
        /// written.
        /// </summary>
        public void SaveChanges(string savePath, TabControl tabControl)
        {
            var doc = new XmlDocument();
            try
            {
                // Opening the web.config
                using (XmlReader reader = XmlReader.Create(_webConfigPath)) {
                    doc.Load(reader);
                }

                // Reading and processing the nodes
                XmlNodeList nodes = doc.GetElementsByTagName("appSettings");
                // The children of the first appSettings element are the nodes that every
                // appSettings write below searches.
                nodes = nodes[0].ChildNodes;

                // Controls for NotAppSettings and protected keys pass through here too.
                // ChangeValueAttribute does not create entries for them in appSettings, so the
                // savers that follow handle them.
                LoopThroughTabs(doc, nodes, tabControl.TabPages, true);

                SaveProtectedBlocks(doc, tabControl);
                SaveNonAppSettings(doc, tabControl);

                // The authentication elements are written only for this kind of installation.
                // Otherwise they stay exactly as read from disk.
                if (_assembly.IsAppServerOrWebServer)
                {
                    SaveADFSSettings(doc, tabControl);
                }

                // Every change is made in memory first, so the file at savePath is written once,
                // at the end.
                doc.Save(savePath);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_CONFIG_SAVE_ERROR"), Localize.GetString("STR_RC_UNABLE_TO_SAVE_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Visits every page, recursing through nested TabControls. Values are written only from
        /// controls inside a FlowLayoutPanel placed directly on a page; other direct children are
        /// ignored. removeAsterisks affects only the pages at this level, because nested pages are
        /// always passed true. An export therefore keeps asterisks on the top-level tabs but clears
        /// them on sub-tabs.
        /// </summary>
        private void LoopThroughTabs(XmlDocument doc, XmlNodeList nodes, TabControl.TabPageCollection tabCollection, bool removeAsterisks)
        {
            foreach (TabPage page in tabCollection)
            {
                if (removeAsterisks)
                {
                    string tabName = page.Text;
                    // Only one trailing asterisk is removed, matching the single one that
                    // HighlightImportedKey adds.
                    if (tabName.EndsWith("*", StringComparison.Ordinal))
                    {
                        page.Text = tabName.Remove(tabName.Length - 1);
                    }
                }
                foreach (Control control in page.Controls)
                {
                    if (control is TabControl)
                    {
                        TabControl subTabCollection = (TabControl)control;
                        LoopThroughTabs(doc, nodes, subTabCollection.TabPages, true);
                    }
                    else if (control is FlowLayoutPanel)
                    {
                        foreach (Control c in control.Controls)
                        {
                            LoopThroughControls(doc, nodes, c);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one control's value into appSettings under its Name. A panel recurses into its
        /// children. A painted label is reset to transparent. A group box recurses into its first
        /// child's controls, except the Identity Provider group. Text boxes give their text, spin
        /// boxes their number, checkboxes lowercase true or false, and combo boxes the selected
        /// option's Value, or an empty string when nothing is selected. Controls that yield no name
        /// reach ChangeValueAttribute with an empty key, which creates nothing.
        /// </summary>
        private void LoopThroughControls(XmlDocument doc, XmlNodeList nodes, Control control)
        {
            string name = string.Empty;
            string value = string.Empty;

            if (control is Panel)
            {
                foreach (Control c in control.Controls)
                {
                    LoopThroughControls(doc, nodes, c);
                }
            }
            else if (control is Label && control.BackColor != Color.Transparent)
            {
                control.BackColor = Color.Transparent;
            }
            else if (control is GroupBox)
            {
                GroupBox grp = (GroupBox)control;
                // The group is recognized by its exact visible text. If that text changes, its
                // fields go down the generic branch and are written as separate keys.
                if (String.Compare(grp.Text, "Identity Provider", StringComparison.Ordinal) == 0)
                {
                    // The four fields inside this group are written only as the combined IdPUrl
                    // value, because this branch does not recurse into them. LoadFromXML splits
                    // the value again on the next load.
                    name = "IdPUrl";
                    value = CreateMeldanixIdPUrl(grp.Controls[0].Controls);
                }
                else
                {
                    foreach (Control c in grp.Controls[0].Controls)
                    {
                        LoopThroughControls(doc, nodes, c);
                    }
                }
            }
            else if (control is TextBox)
            {
                TextBox textbox = (TextBox)control;
                name = textbox.Name;
                value = textbox.Text;
            }
            else if (control is NumericUpDown)
            {
                NumericUpDown numeric = (NumericUpDown)control;
                name = numeric.Name;
                // The decimal is turned into text using the current culture.
                value = numeric.Value.ToString();
            }
            else if (control is CheckBox)
            {
                CheckBox checkbox = (CheckBox)control;
                name = checkbox.Name;
                // Boolean.ToString gives True or False, so the value is lowered to the true or
                // false form that SetCheckBoxValue and the file use.
                value = checkbox.Checked.ToString().ToLowerInvariant();
            }
            else if (control is ComboBox)
            {
                ComboBox comboBox = (ComboBox)control;
                name = comboBox.Name;
                if (comboBox.SelectedItem != null)
                {
                    var selectedItemOption = comboBox.SelectedItem as ConfigSettingComboBoxOption;
                    // Every combo item is expected to be a ConfigSettingComboBoxOption. Its Value
                    // property is what gets saved.
                    value = selectedItemOption.Value;
                }
            }

            if (name.StartsWith(customIdentifier, StringComparison.OrdinalIgnoreCase))
            {
                // Example: custom_Foo writes to the key Foo, the name HandleMissingControl used to
                // find that control.
                name = name.Substring(customIdentifier.Length);
            }

            ChangeValueAttribute(doc, nodes, name, value);
        }

        /// <summary>
        /// Updates the first appSettings entry whose key equals key exactly. A key that is not
        /// present is appended as a new add element, unless it is empty or starts with
        /// NotAppSettings or protected, in any case; those keys are saved outside appSettings by
        /// other methods. A failure on one key is logged and shown, and the caller goes on with the
        /// next key.
        /// </summary>
        public void ChangeValueAttribute(XmlDocument doc, XmlNodeList nodes, string key, string value)
        {
            XmlAttribute keyAtt = FindKey(nodes, key);

            if (keyAtt != null)
            {
                try
                {
                    // The value is stored as plain text. The catch reports any failure per key
                    // and lets the rest of the save continue.
                    keyAtt.Value = value;
                }
                catch (XmlException ex)
                {
                    ErrorViewerWriter.Write(ex);
                    MessageBox.Show(Meldanix.Localization.Strings.GetString("STR_RC_UNABLE_TO_EDIT_KEY", key), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (!String.IsNullOrEmpty(key) && !key.StartsWith("NotAppSettings", StringComparison.OrdinalIgnoreCase) && !key.StartsWith("protected", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // The new entry goes under the first configuration/appSettings element. A
                    // document without one throws here, and the catch reports the key.
                    XmlNode appSettings = doc.SelectSingleNode("configuration/appSettings");
                    XmlNode newChild = doc.CreateNode(XmlNodeType.Element, "add", null);
                    XmlAttribute newKey = doc.CreateAttribute("key");
                    newKey.Value = key;
                    newChild.Attributes.Append(newKey);
                    XmlAttribute newValue = doc.CreateAttribute("value");
                    newValue.Value = value;
                    newChild.Attributes.Append(newValue);

                    appSettings.AppendChild(newChild);
                    if (String.Compare(appSettings.LastChild.InnerText, XmlLineBreak + "  ", StringComparison.Ordinal) != 0)
                    {
                        appSettings.AppendChild(doc.CreateWhitespace(XmlLineBreak));
                    }
                    appSettings.AppendChild(doc.CreateWhitespace("\t"));
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                    MessageBox.Show(Meldanix.Localization.Strings.GetString("STR_RC_UNABLE_TO_EDIT_KEY", key), Localize.GetString("STR_RC_ERROR_ADDING_KEY"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Saves one control that belongs to a custom section. The protected prefix is stripped to
        /// get the element name, so protectedTimeout writes the Timeout element. The value is taken
        /// from the control as in LoopThroughControls and written to the value attribute of the
        /// first child in nodes with that name, ignoring case. When no child matches, a new element
        /// is appended under configuration plus sectionName, unless the control is the section's
        /// CheckboxName control, which is not added.
        /// </summary>
        private void GetControlValue(XmlDocument doc, Control control, XmlNodeList nodes, string sectionName)
        {
            bool keyFound = false;
            string value = string.Empty;
            string name = control.Name;
            string protectedKey = "protected";

            // The prefix test ignores case, so Protected and PROTECTED are stripped as well.
            if (name.StartsWith(protectedKey, StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(protectedKey.Length);
            }

            if (control is Label && control.BackColor != Color.Transparent)
            {
                control.BackColor = Color.Transparent;
            }
            else if (control is TextBox)
            {
                TextBox textbox = control as TextBox;
                value = textbox.Text;
                keyFound = true;
            }
            else if (control is NumericUpDown)
            {
                NumericUpDown spinbox = control as NumericUpDown;
                value = spinbox.Value.ToString();
                keyFound = true;
            }
            else if (control is CheckBox)
            {
                CheckBox checkbox = control as CheckBox;
                value = checkbox.Checked.ToString().ToLowerInvariant();
                keyFound = true;
            }
            else if (control is ComboBox)
            {
                ComboBox combobox = control as ComboBox;
                if (combobox.SelectedItem != null)
                {
                    var selectedItemOption = combobox.SelectedItem as ConfigSettingComboBoxOption;
                    value = selectedItemOption.Value;
                }
                keyFound = true;
            }

            if (keyFound)
            {
                bool found = false;
                int length = nodes.Count;
                for (int i = 0; i < length; i++)
                {
                    // Elements are matched by their own name here, whereas appSettings entries are
                    // matched by their key attribute.
                    if (String.Compare(nodes[i].Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        nodes[i].Attributes["value"].Value = value;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // The section settings are read from WebConfigPath each time an element is
                    // missing, only to learn CheckboxName. That name is compared with the full
                    // control name, prefix included.
                    System.Configuration.Configuration configuration = EncryptionProvider.ReadEncryptedSettings(WebConfigPath, sectionName);
                    CustomConfigSection section = configuration.GetSection(sectionName) as CustomConfigSection;

                    if (!control.Name.Equals(section.CheckboxName, StringComparison.OrdinalIgnoreCase))
                    {
                        XmlNode parentNode = doc.SelectSingleNode("configuration/" + sectionName);
                        XmlNode newChild = doc.CreateNode(XmlNodeType.Element, name, String.Empty);
                        XmlAttribute newValue = doc.CreateAttribute("value");
                        newValue.Value = value;
                        newChild.Attributes.Append(newValue);
                        parentNode.AppendChild(newChild);
                    }
                }
            }
        }

        /// <summary>
        /// Warns once for each custom section whose tab is missing from the form: a top-level tab
        /// for a section without Parent, or a sub-tab inside the Parent tab. Returns true when any
        /// warning was shown. An exception, such as the web.config failing to load, is only logged.
        /// The result then covers only the sections checked before the exception.
        /// </summary>
        public bool CheckForMissingSections(TabControl tabControl)
        {
            bool issue = false;
            var doc = new XmlDocument();
            try
            {
                // Opening the web.config
                using (XmlReader reader = XmlReader.Create(_webConfigPath)) {
                    doc.Load(reader);
                }

                // Loops through all the custom config sections to check that they are not missing
                foreach (CustomConfigSection section in _customSections)
                {
                    XmlNodeList sectionNodes = doc.GetElementsByTagName(section.Type);
                    if (sectionNodes.Count > 0)
                    {
                        sectionNodes = sectionNodes[0].ChildNodes;
                    }

                    string tabName = section.TabName;
                    if (string.IsNullOrEmpty(section.Parent))
                    {
                        if (!tabControl.TabPages.ContainsKey(tabName))
                        {
                            issue = true;
                            MessageBox.Show(Localize.GetString("STR_RC_MISSINGSECTIONLOADING", tabName), Localize.GetString("STR_RC_MISSING_SECTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        // The Parent tab's first control must be the TabControl holding the
                        // sub-tabs. A missing Parent page makes the lookup return null, and the
                        // exception that follows ends the loop through the catch.
                        TabControl parentTab = tabControl.TabPages[section.Parent].Controls[0] as TabControl;
                        if (!parentTab.TabPages.ContainsKey(tabName))
                        {
                            issue = true;
                            MessageBox.Show(Localize.GetString("STR_RC_MISSINGSECTIONLOADING", tabName), Localize.GetString("STR_RC_MISSING_SECTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
            return issue;
        }

        /// <summary>
        /// Writes every custom section's control values into doc. Each section is handled in its
        /// own try, so a failure is reported with the section name and the next section still runs.
        /// A section whose tab is missing gets only a warning. Values are read from the Panel
        /// children of each FlowLayoutPanel on the tab, and for group boxes from the children of
        /// each control inside the box's first child. Other layouts are not visited.
        /// </summary>
        private void SaveProtectedBlocks(XmlDocument doc, TabControl tabControl)
        {
            foreach (CustomConfigSection section in _customSections)
            {
                string sectionName = section.Type;
                try
                {
                    // When the section element is absent, nodes stays the empty match list, so
                    // every value goes through GetControlValue's creation branch.
                    XmlNodeList nodes = doc.GetElementsByTagName(sectionName);
                    if (nodes.Count > 0)
                    {
                        nodes = nodes[0].ChildNodes;
                    }

                    Control.ControlCollection controlColl = null;
                    string tabName = section.TabName;

                    if (String.IsNullOrEmpty(section.Parent))
                    {
                        if (tabControl.TabPages.ContainsKey(tabName))
                        {
                            controlColl = tabControl.TabPages[tabName].Controls;
                        }
                        else
                        {
                            MessageBox.Show(Localize.GetString("STR_RC_MISSINGFROMWEBCONFIG", tabName), Localize.GetString("STR_RC_MISSING_SECTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        TabControl parentTab = tabControl.TabPages[section.Parent].Controls[0] as TabControl;
                        if (parentTab.TabPages.ContainsKey(tabName))
                        {
                            controlColl = parentTab.TabPages[tabName].Controls;
                        }
                        else
                        {
                            MessageBox.Show(Localize.GetString("STR_RC_MISSINGFROMWEBCONFIG", tabName), Localize.GetString("STR_RC_MISSING_SECTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    if (controlColl != null)
                    {
                        foreach (Control control in controlColl)
                        {
                            if (control is FlowLayoutPanel)
                            {
                                foreach (Control c in control.Controls)
                                {
                                    if (c is Panel)
                                    {
                                        foreach (Control ctrl in c.Controls)
                                        {
                                            GetControlValue(doc, ctrl, nodes, sectionName);
                                        }
                                    }
                                    else if (c is GroupBox)
                                    {
                                        foreach (Control group in c.Controls[0].Controls)
                                        {
                                            foreach (Control ctrl in group.Controls)
                                            {
                                                GetControlValue(doc, ctrl, nodes, sectionName);
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                    StringBuilder errorMsg = new StringBuilder();
                    errorMsg.Append(Localize.GetString("STR_RC_CONFIG_UPDATE_ERROR"));
                    errorMsg.Append(" " + sectionName + ".");
                    MessageBox.Show(errorMsg.ToString(), Localize.GetString("STR_RC_UNABLE_TO_SAVE_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Runs the non-appSettings savers in a fixed order. Each saver catches and reports its own
        /// failures and returns false. SaveServiceClientType must come before SaveServerURL,
        /// because the URL suffix depends on the type it stores. error starts true and becomes
        /// false once any saver has reported a failure. The generic message in the catch therefore
        /// appears only when no saver has already shown one.
        /// </summary>
        private void SaveNonAppSettings(XmlDocument doc, TabControl tabControl)
        {
            bool error = true;
            try
            {
                if (!SaveServiceClientType(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveServerURL(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveServiceLocations_ServicePath(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveServiceLocations_DataSource(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveMeldanixTracing(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveRequestTimeout(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveSessionStateTimeout(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveSessionStateSameSiteCookie(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveExecutionTimeout(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveMaxRequestLength(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveMaxAllowedContentLength(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveWOPISettings(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveIDPNode(doc, tabControl))
                {
                    error = false;
                }

                if (!SaveTrustedCertificate(doc, tabControl))
                {
                    error = false;
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                if (error)
                {
                    MessageBox.Show(Localize.GetString("STR_RC_ERROR_UPDATING_NON_APPSETTINGS"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as SaveNonAppSettings for the authentication-related elements.
        /// Each saver reports its own failure, and the generic message appears only for an
        /// exception that escapes before any saver has failed.
        /// </summary>
        private void SaveADFSSettings(XmlDocument doc, TabControl tabControl)
        {
            var error = true;
            try
            {
                if (!SaveADFSEnabled(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveAuthenticationMode(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveRequestValidationMode(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveSystemIdentityModelValues(doc, tabControl, false))
                {
                    error = false;
                }

                if (!SaveSystemIdentityModelServicesValues(doc, tabControl, false))
                {
                    error = false;
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                if (error)
                {
                    MessageBox.Show(Localize.GetString("STR_RC_ERROR_UPDATING_NON_APPSETTINGS"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Returns the children of the first system.web element. When there is none, an empty
        /// system.web is appended under the root, so callers always get a list. The document is
        /// changed even if nothing is later written into the new element.
        /// </summary>
        private XmlNodeList GetSystemWebNodes(XmlDocument doc)
        {
            XmlNodeList nodes = doc.GetElementsByTagName("system.web");
            if (nodes.Count > 0)
            {
                nodes = nodes[0].ChildNodes;
            }
            else
            {
                XmlNode newWeb = doc.CreateNode(XmlNodeType.Element, "system.web", null);
                doc.DocumentElement.AppendChild(newWeb);
                nodes = newWeb.ChildNodes;
            }
            return nodes;
        }

        /// <summary>
        /// Same as GetSystemWebNodes, for system.webServer: an empty element is appended when none
        /// exists.
        /// </summary>
        private XmlNodeList GetSystemWebServerNodes(XmlDocument doc)
        {
            XmlNodeList nodes = doc.GetElementsByTagName("system.webServer");
            if (nodes.Count > 0)
            {
                nodes = nodes[0].ChildNodes;
            }
            else
            {
                XmlNode newWeb = doc.CreateNode(XmlNodeType.Element, "system.webServer", null);
                doc.DocumentElement.AppendChild(newWeb);
                nodes = newWeb.ChildNodes;
            }
            return nodes;
        }

        /// <summary>
        /// Returns the children of the first Meldanix.Services.Client element. When it is absent,
        /// export mode creates it, wrapped in a tab and a line break. Save mode returns the empty
        /// match list instead, so the savers find nothing to update.
        /// </summary>
        private XmlNodeList GetMeldanixServicesClientNodes(XmlDocument doc, bool export)
        {
            XmlNodeList nodes = doc.GetElementsByTagName("Meldanix.Services.Client");
            if (nodes.Count > 0)
            {
                nodes = nodes[0].ChildNodes;
            }
            else if (export)
            {
                XmlNode newClient = doc.CreateNode(XmlNodeType.Element, "Meldanix.Services.Client", null);
                doc.DocumentElement.AppendChild(doc.CreateWhitespace(XmlTab));
                doc.DocumentElement.AppendChild(newClient);
                doc.DocumentElement.AppendChild(doc.CreateWhitespace(XmlLineBreak));

                nodes = newClient.ChildNodes;
            }
            return nodes;
        }

        /// <summary>
        /// Returns an empty list when Meldanix.Authentication is absent, so the ADFS savers do
        /// nothing.
        /// </summary>
        private XmlNodeList GetADFSNodes(XmlDocument doc)
        {
            XmlNodeList nodes = doc.GetElementsByTagName("Meldanix.Authentication");
            if (nodes.Count > 0)
            {
                nodes = nodes[0].ChildNodes;
            }
            return nodes;
        }

        /// <summary>
        /// Updates only attributes that already exist and creates nothing. When the issuer control
        /// exists but the wsFederation element does not, the method returns true at once and also
        /// skips the certificate and cookie settings. The certificateReference and cookieHandler
        /// elements are expected to exist whenever their controls do.
        /// </summary>
        private bool SaveSystemIdentityModelServicesValues(XmlDocument doc, TabControl tabControl, bool export)
        {
            var saveSuccess = true;
            try
            {
                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsWSFederationIssuer", true);
                if (controlColl.Length > 0)
                {
                    var issuerTextBox = (TextBox)controlColl[0];
                    XmlNode fedConfigNode = doc.SelectSingleNode("configuration/system.identityModel.services/federationConfiguration/wsFederation");

                    if (fedConfigNode == null)
                    {
                        return true;
                    }

                    // Each attribute is written only if present, so a file that lacks an attribute
                    // keeps lacking it after a save.
                    if (fedConfigNode.Attributes["issuer"] != null)
                    {
                        fedConfigNode.Attributes["issuer"].Value = issuerTextBox.Text;
                    }

                    controlColl = tabControl.Controls.Find("NotAppSettingsWSFederationRealm", true);
                    if (controlColl.Length > 0)
                    {
                        var realmTextBox = (TextBox)controlColl[0];
                        if (fedConfigNode.Attributes["realm"] != null)
                        {
                            fedConfigNode.Attributes["realm"].Value = realmTextBox.Text;
                        }
                    }
                }

                controlColl = tabControl.Controls.Find("NotAppSettingsWebServerCertificateReference509FindType", true);
                if (controlColl.Length > 0)
                {
                    var findTypeTextBox = (TextBox)controlColl[0];
                    XmlNode certRefNode = doc.SelectSingleNode("configuration/system.identityModel.services/federationConfiguration/serviceCertificate/certificateReference");

                    if (certRefNode.Attributes["x509FindType"] != null)
                    {
                        certRefNode.Attributes["x509FindType"].Value = findTypeTextBox.Text;
                    }

                    controlColl = tabControl.Controls.Find("NotAppSettingsWebServerCertificateReferenceFindValue", true);
                    if (controlColl.Length > 0)
                    {
                        var findValueTextBox = (TextBox)controlColl[0];
                        if (certRefNode.Attributes["findValue"] != null)
                        {
                            certRefNode.Attributes["findValue"].Value = findValueTextBox.Text;
                        }
                    }

                    controlColl = tabControl.Controls.Find("NotAppSettingsWebServerCertificateReferenceStoreLocation", true);
                    if (controlColl.Length > 0)
                    {
                        var storeLocationTextBox = (TextBox)controlColl[0];
                        if (certRefNode.Attributes["storeLocation"] != null)
                        {
                            certRefNode.Attributes["storeLocation"].Value = storeLocationTextBox.Text;
                        }
                    }

                    controlColl = tabControl.Controls.Find("NotAppSettingsWebServerCertificateReferenceStoreName", true);
                    if (controlColl.Length > 0)
                    {
                        var storeNameTextBox = (TextBox)controlColl[0];
                        if (certRefNode.Attributes["storeName"] != null)
                        {
                            certRefNode.Attributes["storeName"].Value = storeNameTextBox.Text;
                        }
                    }
                }

                controlColl = tabControl.Controls.Find("NotAppSettingsCookieHandlerRequireSSL", true);
                if (controlColl.Length > 0)
                {
                    var requireSslCheckBox = (CheckBox)controlColl[0];
                    XmlNode cookieHandlerNode = doc.SelectSingleNode("configuration/system.identityModel.services/federationConfiguration/cookieHandler");
                    if (cookieHandlerNode.Attributes["requireSsl"] != null)
                    {
                        // Written as lowercase true or false, the same form the other boolean
                        // savers write.
                        cookieHandlerNode.Attributes["requireSsl"].InnerXml = requireSslCheckBox.Checked.ToString().ToLowerInvariant();
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ADFS_UNABLE_TO_SAVE_SYSTEMIDENTITYMODELSERVICES"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return saveSuccess;
        }

        /// <summary>
        /// Writes the value of the first audienceUris add, and the thumbprint and name of the first
        /// trusted issuer, but only where those attributes already exist. When the web server URI
        /// control exists but the audienceUris entry does not, the method returns true at once and
        /// the trusted issuer fields are not saved.
        /// </summary>
        private bool SaveSystemIdentityModelValues(XmlDocument doc, TabControl tabControl, bool export)
        {
            var saveSuccess = true;
            try
            {
                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsWebServerURI", true);
                if (controlColl.Length > 0)
                {
                    var webServerURITextBox = (TextBox)controlColl[0];
                    XmlNode audienceUrisNode = doc.SelectSingleNode("configuration/system.identityModel/identityConfiguration/securityTokenHandlers/securityTokenHandlerConfiguration/audienceUris/add");

                    if (audienceUrisNode == null)
                    {
                        return true;
                    }

                    if (audienceUrisNode.Attributes["value"] != null)
                    {
                        audienceUrisNode.Attributes["value"].Value = webServerURITextBox.Text;
                    }
                }

                controlColl = tabControl.Controls.Find("NotAppSettingsTrustedIssuersThumbprint", true);
                if (controlColl.Length > 0)
                {
                    var thumbprintTextBox = (TextBox)controlColl[0];
                    XmlNode trustedIssuerNode = doc.SelectSingleNode("configuration/system.identityModel/identityConfiguration/securityTokenHandlers/securityTokenHandlerConfiguration/issuerNameRegistry/trustedIssuers/add");
                    if (trustedIssuerNode.Attributes["thumbprint"] != null)
                    {
                        trustedIssuerNode.Attributes["thumbprint"].Value = thumbprintTextBox.Text;
                    }

                    controlColl = tabControl.Controls.Find("NotAppSettingsTrustedIssuersName", true);
                    if (controlColl.Length > 0)
                    {
                        var nameTextBox = (TextBox)controlColl[0];
                        if (trustedIssuerNode.Attributes["name"] != null)
                        {
                            trustedIssuerNode.Attributes["name"].Value = nameTextBox.Text;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ADFS_UNABLE_TO_SAVE_SYSTEMIDENTITYMODEL"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return saveSuccess;
        }

        /// <summary>
        /// Sets requestValidationMode on the first httpRuntime element under system.web, but only
        /// when that attribute already exists. GetSystemWebNodes may add an empty system.web as a
        /// side effect.
        /// </summary>
        private bool SaveRequestValidationMode(XmlDocument doc, TabControl tabControl, bool export)
        {
            var saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetSystemWebNodes(doc);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsRequestValidationMode", true);
                if (controlColl.Length > 0)
                {
                    var validationTextBox = (TextBox)controlColl[0];
                    foreach (XmlNode node in nodes)
                    {
                        // Element names are compared ordinally, so the case must match exactly.
                        if (String.Compare(node.Name, "httpRuntime", StringComparison.Ordinal) == 0)
                        {
                            XmlAttribute attribute = node.Attributes["requestValidationMode"];
                            if (attribute != null)
                            {
                                attribute.Value = validationTextBox.Text;
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ADFS_UNABLE_TO_SAVE_REQVALMODE"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return saveSuccess;
        }

        /// <summary>
        /// Writes the selected option's Value to the mode attribute of the first authentication
        /// element in system.web. That attribute must exist and an option must be selected;
        /// otherwise the catch reports the failure and the method returns false.
        /// </summary>
        private bool SaveAuthenticationMode(XmlDocument doc, TabControl tabControl, bool export)
        {
            var saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetSystemWebNodes(doc);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsAuthenticationMode", true);
                if (controlColl.Length > 0)
                {
                    var modeCombobox = (ComboBox)controlColl[0];
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "authentication", StringComparison.Ordinal) == 0)
                        {
                            XmlAttribute attribute = node.Attributes["mode"];
                            attribute.InnerXml = ((ConfigSettingComboBoxOption)modeCombobox.SelectedItem).Value;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ADFS_UNABLE_TO_SAVE_AUTHMODE"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return saveSuccess;
        }

        /// <summary>
        /// Writes lowercase true or false to the enabled attribute of the first adfs element under
        /// Meldanix.Authentication. When that section is absent, the node list is empty and nothing
        /// is written.
        /// </summary>
        private bool SaveADFSEnabled(XmlDocument doc, TabControl tabControl, bool export)
        {
            var saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetADFSNodes(doc);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsADFSEnabled", true);
                if (controlColl.Length > 0)
                {
                    var enabledCheckBox = (CheckBox)controlColl[0];

                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "adfs", StringComparison.Ordinal) == 0)
                        {
                            XmlAttribute attribute = node.Attributes.GetNamedItem("enabled") as XmlAttribute;
                            attribute.InnerXml = enabledCheckBox.Checked.ToString().ToLowerInvariant();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ADFS_UNABLE_TO_SAVE_ADFSENABLED"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return saveSuccess;
        }

        /// <summary>
        /// Stores the selected option's Value in the ServiceClientType attribute of the first
        /// ApplicationServer element, and remembers it in _serviceClientType for SaveServerURL.
        /// When no such element exists, export mode creates one with an empty Url and the selected
        /// item's ToString text. Save mode writes nothing in that case and leaves
        /// _serviceClientType as it was.
        /// </summary>
        private bool SaveServiceClientType(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetMeldanixServicesClientNodes(doc, export);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsServiceClientType", true);
                if (controlColl.Length > 0)
                {
                    var serviceClientType = (ComboBox)controlColl[0];

                    bool created = false;
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "ApplicationServer", StringComparison.Ordinal) == 0)
                        {
                            _serviceClientType = ((ConfigSettingComboBoxOption)serviceClientType.SelectedItem).Value;
                            XmlAttribute attribute = node.Attributes["ServiceClientType"];
                            attribute.InnerXml = _serviceClientType;
                            created = true;
                            break;
                        }
                    }

                    if (!created && export)
                    {
                        XmlNode parentNode = doc.SelectSingleNode("configuration/Meldanix.Services.Client");
                        XmlNode newChild = doc.CreateNode(XmlNodeType.Element, "ApplicationServer", null);
                        XmlAttribute attribute = doc.CreateAttribute("Url");
                        attribute.Value = string.Empty;
                        newChild.Attributes.Append(attribute);

                        attribute = doc.CreateAttribute("ServiceClientType");
                        attribute.Value = serviceClientType.SelectedItem.ToString();
                        _serviceClientType = serviceClientType.SelectedItem.ToString();
                        newChild.Attributes.Append(attribute);

                        // The whitespace nodes indent the new element one level deeper than its
                        // parent and put the closing tag back on its own line.
                        parentNode.AppendChild(doc.CreateWhitespace("\r\n\t\t"));
                        parentNode.AppendChild(newChild);
                        parentNode.AppendChild(doc.CreateWhitespace("\r\n\t"));
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_SAVE_SERVICECLIENTTYPE"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return saveSuccess;
        }

        /// <summary>
        /// Writes the text box to the Url attribute of the first ApplicationServer element, after
        /// making sure the text ends with the suffix for the client type. The suffix is
        /// /Service.asmx when _serviceClientType contains SOAP, compared case-sensitively, and
        /// /Service.rem otherwise. The suffix is added to the text box itself as well. Example:
        /// base with a SOAP type becomes base/Service.asmx, while base/Service.rem with any other
        /// type stays as it is.
        /// </summary>
        private bool SaveServerURL(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetMeldanixServicesClientNodes(doc, export);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsServerURL", true);
                if (controlColl.Length > 0)
                {
                    var urlTextBox = (TextBox)controlColl[0];
                    bool created = false;
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "ApplicationServer", StringComparison.Ordinal) == 0)
                        {
                            XmlAttribute attribute = node.Attributes["Url"];
                            if (_serviceClientType.Contains("SOAP"))
                            {
                                if (!urlTextBox.Text.EndsWith("/Service.asmx", StringComparison.OrdinalIgnoreCase))
                                {
                                    urlTextBox.Text = urlTextBox.Text + "/Service.asmx";
                                }
                            }
                            else
                            {
                                if (!urlTextBox.Text.EndsWith("/Service.rem", StringComparison.OrdinalIgnoreCase))
                                {
                                    urlTextBox.Text = urlTextBox.Text + "/Service.rem";
                                }
                            }
                            attribute.Value = urlTextBox.Text;
                            created = true;
                            break;
                        }
                    }

                    if (!created && export)
                    {
                        XmlNode parentNode = doc.SelectSingleNode("Meldanix.Services.Client");
                        XmlNode newChild = doc.CreateNode(XmlNodeType.Element, "ApplicationServer", null);
                        XmlAttribute attribute = doc.CreateAttribute("Url");
                        attribute.Value = urlTextBox.Text + "/Service.rem";
                        newChild.Attributes.Append(attribute);

                        attribute = doc.CreateAttribute("ServiceClientType");
                        attribute.Value = "Remoting";
                        newChild.Attributes.Append(attribute);

                        parentNode.AppendChild(newChild);
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_SAVE_SERVERURL"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Sets ServicePath on the first add element inside the first ServiceLocations element.
        /// That attribute must exist, and nothing is created when either element is missing.
        /// </summary>
        private bool SaveServiceLocations_ServicePath(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetMeldanixServicesClientNodes(doc, export);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsServicePath", true);
                if (controlColl.Length > 0)
                {
                    var urlTextBox = (TextBox)controlColl[0];
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "ServiceLocations", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            XmlNodeList serviceNodes = node.ChildNodes;
                            foreach (XmlNode child in serviceNodes)
                            {
                                if (String.Compare(child.Name, "add", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    XmlAttribute attribute = child.Attributes["ServicePath"];
                                    attribute.Value = urlTextBox.Text;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLETOSAVESERVICEPATH"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Uses the same lookup as the service path saver, but writes the DataSource attribute.
        /// </summary>
        private bool SaveServiceLocations_DataSource(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetMeldanixServicesClientNodes(doc, export);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsDataSource", true);
                if (controlColl.Length > 0)
                {
                    var dataSourceTextbox = (TextBox)controlColl[0];
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "ServiceLocations", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            XmlNodeList locationNodes = node.ChildNodes;
                            foreach (XmlNode child in locationNodes)
                            {
                                if (String.Compare(child.Name, "add", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    XmlAttribute attribute = child.Attributes["DataSource"];
                                    attribute.Value = dataSourceTextbox.Text;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLETOSAVEDATASOURCE"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Writes the spin box value to the Value attribute, with a capital V, of the first
        /// RequestTimeoutSeconds element. When that element is missing, it is created under the
        /// first Meldanix.Services.Client element, if there is one, in both save and export.
        /// </summary>
        private bool SaveRequestTimeout(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetMeldanixServicesClientNodes(doc, export);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsRequestTimeoutSeconds", true);
                if (controlColl.Length > 0)
                {
                    NumericUpDown timeoutSpinBox = (NumericUpDown)controlColl[0];

                    bool created = false;
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "RequestTimeoutSeconds", StringComparison.Ordinal) == 0)
                        {
                            XmlAttribute attribute = node.Attributes["Value"];
                            attribute.InnerXml = timeoutSpinBox.Value.ToString();
                            created = true;
                            break;
                        }
                    }

                    if (!created)
                    {
                        if (doc.GetElementsByTagName("Meldanix.Services.Client").Count > 0)
                        {
                            XmlNode parentNode = doc.GetElementsByTagName("Meldanix.Services.Client")[0];

                            XmlNode newChild = doc.CreateNode(XmlNodeType.Element, "RequestTimeoutSeconds", null);
                            XmlAttribute newValue = doc.CreateAttribute("Value");
                            newValue.Value = timeoutSpinBox.Value.ToString();
                            newChild.Attributes.Append(newValue);
                            parentNode.AppendChild(newChild);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLETOSAVEREQUESTTIMEOUT"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Walks system.webServer, security, requestFiltering and requestLimits, taking the first
        /// match by name at each level and ignoring case. maxAllowedContentLength is set only where
        /// that attribute already exists, and nothing is created when any level is missing.
        /// Reassigning nodes inside the loops does not disturb iteration, because each foreach
        /// already holds its own enumerator.
        /// </summary>
        private bool SaveMaxAllowedContentLength(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;

            try
            {
                XmlNodeList nodes = GetSystemWebServerNodes(doc);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsMaxAllowedContentLength", true);
                if (controlColl.Length > 0)
                {
                    var contentSpinBox = (NumericUpDown)controlColl[0];
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "security", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            nodes = node.ChildNodes;
                            foreach (XmlNode child1 in nodes)
                            {
                                if (String.Compare(child1.Name, "requestFiltering", StringComparison.OrdinalIgnoreCase) == 0) {
                                    nodes = child1.ChildNodes;
                                    foreach (XmlNode child2 in nodes) {
                                        if (String.Compare(child2.Name, "requestLimits", StringComparison.OrdinalIgnoreCase) == 0) {
                                            XmlAttribute attribute = child2.Attributes["maxAllowedContentLength"] as XmlAttribute;
                                            if (attribute != null) {
                                                attribute.InnerXml = contentSpinBox.Value.ToString();
                                            }
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLETOSAVEMAXCONTENTLENGTH"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Writes the timeout attribute of the first sessionState element in system.web. When there
        /// is no sessionState, one is created carrying only that attribute.
        /// </summary>
        private bool SaveSessionStateTimeout(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetSystemWebNodes(doc);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsSessionStateTimeout", true);
                if (controlColl.Length > 0)
                {
                    NumericUpDown timeoutSpinBox = (NumericUpDown)controlColl[0];

                    bool created = false;
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "sessionState", StringComparison.Ordinal) == 0)
                        {
                            XmlAttribute attribute = node.Attributes["timeout"];
                            attribute.InnerXml = timeoutSpinBox.Value.ToString();
                            created = true;
                            break;
                        }
                    }

                    if (!created)
                    {
                        if (doc.GetElementsByTagName("system.web").Count > 0)
                        {
                            XmlNode parentNode = doc.GetElementsByTagName("system.web")[0];

                            XmlNode newChild = doc.CreateNode(XmlNodeType.Element, "sessionState", null);
                            XmlAttribute newValue = doc.CreateAttribute("timeout");
                            newValue.Value = timeoutSpinBox.Value.ToString();
                            newChild.Attributes.Append(newValue);
                            parentNode.AppendChild(newChild);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_SAVE_SESSIONTIMEOUT"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Saves the combo box's Text, not an option Value, into cookieSameSite on the first
        /// sessionState element. When there is no sessionState, one is created carrying only that
        /// attribute.
        /// </summary>
        private bool SaveSessionStateSameSiteCookie(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            
            try
            {
                XmlNodeList nodes = GetSystemWebNodes(doc);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsSessionStateSameSiteCookie", true);
                if (controlColl.Length > 0)
                {
                    ComboBox sameSiteCookieComboBox = (ComboBox)controlColl[0];

                    bool created = false;
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "sessionState", StringComparison.Ordinal) == 0)
                        {
                            XmlAttribute attribute = node.Attributes["cookieSameSite"];
                            attribute.InnerXml = sameSiteCookieComboBox.Text;
                            created = true;
                            break;
                        }
                    }

                    if (!created)
                    {
                        if (doc.GetElementsByTagName("system.web").Count > 0)
                        {
                            XmlNode parentNode = doc.GetElementsByTagName("system.web")[0];

                            XmlNode newChild = doc.CreateNode(XmlNodeType.Element, "sessionState", null);
                            XmlAttribute newValue = doc.CreateAttribute("cookieSameSite");
                            newValue.Value = sameSiteCookieComboBox.Text;
                            newChild.Attributes.Append(newValue);
                            parentNode.AppendChild(newChild);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_SAVE_SAMESITECOOKIE"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Writes maxRequestLength on the first httpRuntime element under system.web. When there is
        /// none, an httpRuntime element carrying only that attribute is created.
        /// </summary>
        private bool SaveMaxRequestLength(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetSystemWebNodes(doc);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsMaxRequestLength", true);
                if (controlColl.Length > 0)
                {
                    NumericUpDown lengthSpinBox = (NumericUpDown)controlColl[0];

                    bool created = false;
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "httpRuntime", StringComparison.Ordinal) == 0)
                        {
                            XmlAttribute attribute = node.Attributes["maxRequestLength"];
                            attribute.InnerXml = lengthSpinBox.Value.ToString();
                            created = true;
                            break;
                        }
                    }

                    if (!created)
                    {
                        if (doc.GetElementsByTagName("system.web").Count > 0)
                        {
                            XmlNode parentNode = doc.GetElementsByTagName("system.web")[0];

                            XmlNode newChild = doc.CreateNode(XmlNodeType.Element, "httpRuntime", null);
                            XmlAttribute newValue = doc.CreateAttribute("maxRequestLength");
                            newValue.Value = lengthSpinBox.Value.ToString();
                            newChild.Attributes.Append(newValue);
                            parentNode.AppendChild(newChild);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLETOSAVEMAXREQUESTLENGTH"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return saveSuccess;
        }

        /// <summary>
        /// Same as SaveMaxRequestLength, but for executionTimeout on the first httpRuntime element.
        /// </summary>
        private bool SaveExecutionTimeout(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetSystemWebNodes(doc);

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsExecutionTimeout", true);
                if (controlColl.Length > 0)
                {
                    NumericUpDown executionTimeoutSpinBox = (NumericUpDown)controlColl[0];

                    bool created = false;
                    foreach (XmlNode node in nodes)
                    {
                        if (String.Compare(node.Name, "httpRuntime", StringComparison.Ordinal) == 0)
                        {
                            XmlAttribute attribute = node.Attributes["executionTimeout"];
                            attribute.InnerXml = executionTimeoutSpinBox.Value.ToString();
                            created = true;
                            break;
                        }
                    }

                    if (!created)
                    {
                        if (doc.GetElementsByTagName("system.web").Count > 0)
                        {
                            XmlNode parentNode = doc.GetElementsByTagName("system.web")[0];

                            XmlNode newChild = doc.CreateNode(XmlNodeType.Element, "httpRuntime", null);
                            XmlAttribute newValue = doc.CreateAttribute("executionTimeout");
                            newValue.Value = executionTimeoutSpinBox.Value.ToString();
                            newChild.Attributes.Append(newValue);
                            parentNode.AppendChild(newChild);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLETOSAVEEXECUTIONTIMEOUT"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return saveSuccess;
        }

        /// <summary>
        /// Finds the switches element under system.diagnostics and sets the value of its add entry
        /// named meldanixTracing from the spin box. In export mode, missing pieces are created:
        /// system.diagnostics with switches, switches alone when system.diagnostics exists without
        /// children, and finally the add entry itself. If system.diagnostics has children but none
        /// of them is switches, the loop scans those children instead.
        /// </summary>
        private bool SaveMeldanixTracing(XmlDocument doc, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            try
            {
                XmlNodeList nodes = null;
                XmlNodeList diagNodes = doc.GetElementsByTagName("system.diagnostics");
                if (diagNodes.Count > 0)
                {
                    nodes = diagNodes[0].ChildNodes;
                    if (nodes.Count > 0)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            if (String.Compare(node.Name, "switches", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                nodes = node.ChildNodes;
                                break;
                            }
                        }
                    }
                    else if (export)
                    {
                        // Need to add switches node, just because we made it this far piecing together valid siblings
                        // Does not mean we have properly constructed system.diagnostics element and its collection of children
                        XmlNode switches = doc.CreateNode(XmlNodeType.Element, "switches", null);
                        XmlNode parentNode = diagNodes[0];
                        parentNode.AppendChild(switches);
                        nodes = switches.ChildNodes;
                    }
                }
                else if (export)
                {
                    // Need to add system.diagnostics element complete with switches node
                    XmlNode systemDiag = doc.CreateNode(XmlNodeType.Element, "system.diagnostics", null);
                    doc.DocumentElement.AppendChild(doc.CreateWhitespace("\t"));
                    doc.DocumentElement.AppendChild(systemDiag);
                    doc.DocumentElement.AppendChild(doc.CreateWhitespace(XmlLineBreak));

                    XmlNode switches = doc.CreateNode(XmlNodeType.Element, "switches", null);
                    systemDiag.AppendChild(doc.CreateWhitespace("\r\n\t\t"));
                    systemDiag.AppendChild(switches);
                    systemDiag.AppendChild(doc.CreateWhitespace("\r\n\t"));

                    nodes = switches.ChildNodes;
                }

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsMeldanixTracing", true);
                if (controlColl.Length > 0)
                {
                    NumericUpDown tracingSpinBox = (NumericUpDown)controlColl[0];
                    bool created = false;
                    foreach (XmlNode node in nodes)
                    {
                        // Any add element under switches sets created. This stops a second
                        // meldanixTracing entry from being added, even when the existing add has a
                        // different name.
                        if (String.Compare(node.Name, "add", StringComparison.Ordinal) == 0)
                        {
                            created = true;
                            // Each add under switches is expected to carry a name attribute.
                            string attrVal = node.Attributes["name"].Value;
                            if (String.Compare(attrVal, "meldanixTracing", StringComparison.Ordinal) == 0)
                            {
                                XmlAttribute attribute = node.Attributes["value"];
                                attribute.InnerXml = tracingSpinBox.Value.ToString();
                            }
                        }
                    }

                    if (!created && export)
                    {
                        XmlNode newChild = doc.CreateNode(XmlNodeType.Element, "add", null);
                        XmlAttribute newName = doc.CreateAttribute("name");
                        newName.Value = "meldanixTracing";
                        newChild.Attributes.Append(newName);
                        XmlAttribute newValue = doc.CreateAttribute("value");
                        newValue.Value = tracingSpinBox.Value.ToString();
                        newChild.Attributes.Append(newValue);

                        // The switches element is looked up again from the document, because nodes
                        // holds only a child list and switches may have been created in one of the
                        // branches above.
                        diagNodes = doc.GetElementsByTagName("system.diagnostics");
                        XmlNode switchesNode = diagNodes[0].SelectSingleNode("switches");

                        // The meldanixTracing entry is appended to the switches element of
                        // system.diagnostics.
                        switchesNode.AppendChild(doc.CreateWhitespace("\r\n\t\t\t"));
                        switchesNode.AppendChild(newChild);
                        switchesNode.AppendChild(doc.CreateWhitespace("\r\n\t\t"));
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_SAVE_HYLANDTRACING"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Collects the children of Meldanix.Core.Wopi, creating that element in export mode, and
        /// runs the three WOPI savers, which report failure only through their result. The
        /// &amp;&amp; chain stops at the first failure, so the later settings are skipped, and one
        /// message covers them all. In save mode with the element absent, nothing is written.
        /// </summary>
        private bool SaveWOPISettings(XmlDocument doc, TabControl tabControl, bool export)
        {

            XmlNodeList nodes = doc.GetElementsByTagName("Meldanix.Core.Wopi");
            if (nodes.Count > 0) {
                nodes = nodes[0].ChildNodes;
            } else if (export) {
                XmlNode wopiNode = doc.CreateElement("Meldanix.Core.Wopi");
                doc.DocumentElement.AppendChild(wopiNode);
                nodes = wopiNode.ChildNodes;
            }

            bool success = SaveUseOfficeWebAppServer(doc, nodes, tabControl, export)
                && SaveOWAServerUri(doc, nodes, tabControl, export)
                && SaveOWAProxyBase(doc, nodes, tabControl, export);

            if (!success) {
                System.Windows.Forms.MessageBox.Show(Localize.GetString("STR_RC_UNABLETOSAVEWOPISETTINGS"), Localize.GetString("STR_RC_ERROR_SAVING_VALUE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return success;
        }

        private bool SaveUseOfficeWebAppServer(XmlDocument doc, XmlNodeList wopiNodes, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;

            try
            {
                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsUseOfficeWebAppServer", true);
                if (controlColl.Length > 0) {
                    CheckBox useOWACheckbox = (CheckBox)controlColl[0];
                    bool created = false;
                    foreach (XmlNode node in wopiNodes) {
                        if (String.Compare(node.Name, "useOfficeWebAppServer", StringComparison.OrdinalIgnoreCase) == 0) {
                            // Existing entries get lowercase true or false.
                            node.Attributes["value"].InnerText = useOWACheckbox.Checked.ToString().ToLowerInvariant();
                            created = true;
                            break;
                        }
                    }

                    // New WOPI elements are added only under an existing Meldanix.Core.Wopi
                    // element. On export, the code above creates that element first.
                    if (!created && doc.GetElementsByTagName("Meldanix.Core.Wopi").Count > 0) {
                        XmlNode parentNode = doc.GetElementsByTagName("Meldanix.Core.Wopi")[0];

                        XmlNode newChild = doc.CreateElement("useOfficeWebAppServer");
                        XmlAttribute newValue = doc.CreateAttribute("value");
                        newValue.Value = useOWACheckbox.Checked.ToString();
                        newChild.Attributes.Append(newValue);
                        parentNode.AppendChild(newChild);
                    }
                }
            } catch (Exception ex) {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Same pattern for owaServerUri: the existing element's value attribute is replaced, or a
        /// new element is appended under Meldanix.Core.Wopi.
        /// </summary>
        private bool SaveOWAServerUri(XmlDocument doc, XmlNodeList wopiNodes, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;

            try
            {
                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsOwaServerUri", true);
                if (controlColl.Length > 0)
                {
                    TextBox owaServerUriTextBox = (TextBox)controlColl[0];
                    bool created = false;
                    foreach (XmlNode node in wopiNodes)
                    {
                        if (String.Compare(node.Name, "owaServerUri", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            node.Attributes["value"].InnerText = owaServerUriTextBox.Text;
                            created = true;
                            break;
                        }
                    }

                    if (!created && doc.GetElementsByTagName("Meldanix.Core.Wopi").Count > 0)
                    {
                        XmlNode parentNode = doc.GetElementsByTagName("Meldanix.Core.Wopi")[0];

                        XmlNode newChild = doc.CreateElement("owaServerUri");
                        XmlAttribute newValue = doc.CreateAttribute("value");
                        newValue.Value = owaServerUriTextBox.Text;
                        newChild.Attributes.Append(newValue);
                        parentNode.AppendChild(newChild);
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Same pattern for owaProxyBase: the existing element's value attribute is replaced, or a
        /// new element is appended.
        /// </summary>
        private bool SaveOWAProxyBase(XmlDocument doc, XmlNodeList wopiNodes, TabControl tabControl, bool export)
        {
            bool saveSuccess = true;
            try
            {

                Control[] controlColl = tabControl.Controls.Find("NotAppSettingsOwaProxyBase", true);
                if (controlColl.Length > 0)
                {
                    TextBox owaProxyBaseTextBox = (TextBox)controlColl[0];
                    bool created = false;
                    foreach (XmlNode node in wopiNodes)
                    {
                        if (String.Compare(node.Name, "owaProxyBase", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            node.Attributes["value"].InnerText = owaProxyBaseTextBox.Text;
                            created = true;
                            break;
                        }
                    }

                    if (!created && doc.GetElementsByTagName("Meldanix.Core.Wopi").Count > 0)
                    {
                        XmlNode parentNode = doc.GetElementsByTagName("Meldanix.Core.Wopi")[0];

                        XmlNode newChild = doc.CreateElement("owaProxyBase");
                        XmlAttribute newValue = doc.CreateAttribute("value");
                        newValue.Value = owaProxyBaseTextBox.Text;
                        newChild.Attributes.Append(newValue);
                        parentNode.AppendChild(newChild);
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Writes the root and traceLevel attributes of the first idp element under
        /// Meldanix.Authentication, taking them from the NotAppSettingsRoot text box and the
        /// selected trace level option. Both attributes must already exist. A failure is logged,
        /// shown and returned as false.
        /// </summary>
        private bool SaveIDPNode(XmlDocument doc, TabControl tabControl)
        {
            bool saveSuccess = true;
            try
            {
                XmlNodeList nodes = GetADFSNodes(doc);
                if (nodes != null)
                {
                    Control[] controlColl = tabControl.Controls.Find("NotAppSettingsRoot", true);
                    if (controlColl.Length > 0)
                    {
                        TextBox metadataURLTextBox = (TextBox)controlColl[0];

                        foreach (XmlNode node in nodes)
                        {
                            if (String.Compare(node.Name, "idp", StringComparison.Ordinal) == 0)
                            {
                                node.Attributes["root"].Value = metadataURLTextBox.Text;
                                break;
                            }
                        }
                    }

                    controlColl = tabControl.Controls.Find("NotAppSettingsTraceLevel", true);
                    if (controlColl.Length > 0)
                    {
                        ComboBox traceLevelBox = (ComboBox)controlColl[0];

                        foreach (XmlNode node in nodes)
                        {
                            if (String.Compare(node.Name, "idp", StringComparison.Ordinal) == 0)
                            {
                                node.Attributes["traceLevel"].Value = ((ConfigSettingComboBoxOption)traceLevelBox.SelectedItem).Value;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_CONFIG_SAVE_ERROR"), Localize.GetString("STR_RC_UNABLE_TO_SAVE_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return saveSuccess;
        }

        /// <summary>
        /// Copies the store location, store name, find type, find value and description fields into
        /// a trustCertificate element under idp, and does nothing when there is no idp element. A
        /// missing trustCertificate is created only when at least one field is non-empty. The four
        /// certificate attributes are then always written, and created if absent. Description is
        /// added only when non-empty, but an existing description is overwritten, even with empty
        /// text. Example: with no element and only find value ABC filled, the result has three
        /// empty attributes, findValue ABC and no description.
        /// </summary>
        private bool SaveTrustedCertificate(XmlDocument doc, TabControl tabControl)
        {
            bool saveSuccess = true;
            try
            {
                XmlNode idpNode = doc.SelectSingleNode("configuration/Meldanix.Authentication/idp");

                if (idpNode != null)
                {
                    string location = string.Empty;
                    string storeName = string.Empty;
                    string findType = string.Empty;
                    string findValue = string.Empty;
                    string desc = string.Empty;

                    // Whether these values are empty strings or null is ambiguous in the schema. Because of that  
                    // we need to account for the fact that any of the strings above might be null or empty string.
                    // So store those values that we'll check are null or empty local in these scope.

                    Control[] controlColl = tabControl.Controls.Find("NotAppSettingsStoreLocation", true);
                    if (controlColl.Length > 0)
                    {
                        ComboBox storeLocationCombo = (ComboBox)controlColl[0];
                        if (storeLocationCombo.SelectedItem != null)
                        {
                            location = ((ConfigSettingComboBoxOption)storeLocationCombo.SelectedItem).Value;
                        }
                    }

                    controlColl = tabControl.Controls.Find("NotAppSettingsStoreName", true);
                    if (controlColl.Length > 0)
                    {
                        ComboBox storeNameCombo = (ComboBox)controlColl[0];
                        if (storeNameCombo.SelectedItem != null)
                        {
                            storeName = ((ConfigSettingComboBoxOption)storeNameCombo.SelectedItem).Value;
                        }
                    }

                    controlColl = tabControl.Controls.Find("NotAppSettingsFindType", true);
                    if (controlColl.Length > 0)
                    {
                        ComboBox findTypeCombo = (ComboBox)controlColl[0];
                        if (findTypeCombo.SelectedItem != null)
                        {
                            findType = ((ConfigSettingComboBoxOption)findTypeCombo.SelectedItem).Value;
                        }
                    }

                    controlColl = tabControl.Controls.Find("NotAppSettingsFindValue", true);
                    if (controlColl.Length > 0)
                    {
                        var findValueTextbox = (TextBox)controlColl[0];
                        findValue = findValueTextbox.Text;
                    }

                    controlColl = tabControl.Controls.Find("NotAppSettingsDescription", true);
                    if (controlColl.Length > 0)
                    {
                        var descriptionTextbox = (TextBox)controlColl[0];
                        desc = descriptionTextbox.Text;
                    }

                    XmlNode trustedCertNode = idpNode.SelectSingleNode("trustCertificate");
                    // With no element and every field empty, the method leaves the document
                    // unchanged.
                    if (null == trustedCertNode)
                    {
                        // We'll store the values anyway - even if they're empty strings - because that's what the user asked for, the way the original
                        // official wamcon version did.
                        if (location.Length > 0 || storeName.Length > 0 || findType.Length > 0 || findValue.Length > 0 || desc.Length > 0)
                        {
                            trustedCertNode = doc.CreateElement("trustCertificate");
                            idpNode.AppendChild(trustedCertNode);
                        }
                        else
                        {
                            return true;
                        }
                    }

                    var locAttributes = trustedCertNode.Attributes.GetNamedItem("storeLocation");
                    if (locAttributes == null)
                    {
                        locAttributes = doc.CreateAttribute("storeLocation");
                        trustedCertNode.Attributes.Append((XmlAttribute)locAttributes);
                    }
                    locAttributes.Value = location;

                    var storeAttributes = trustedCertNode.Attributes.GetNamedItem("storeName");
                    if (storeAttributes == null)
                    {
                        storeAttributes = doc.CreateAttribute("storeName");
                        trustedCertNode.Attributes.Append((XmlAttribute)storeAttributes);
                    }
                    storeAttributes.Value = storeName;

                    var findTypeAttributes = trustedCertNode.Attributes.GetNamedItem("findType");
                    if (findTypeAttributes == null)
                    {
                        findTypeAttributes = doc.CreateAttribute("findType");
                        trustedCertNode.Attributes.Append((XmlAttribute)findTypeAttributes);
                    }
                    findTypeAttributes.Value = findType;

                    var findValueAttributes = trustedCertNode.Attributes.GetNamedItem("findValue");
                    if (findValueAttributes == null)
                    {
                        findValueAttributes = doc.CreateAttribute("findValue");
                        trustedCertNode.Attributes.Append((XmlAttribute)findValueAttributes);
                    }
                    findValueAttributes.Value = findValue;

                    var descAttributes = trustedCertNode.Attributes.GetNamedItem("description");
                    if (descAttributes == null && desc.Length > 0)
                    {
                        descAttributes = doc.CreateAttribute("description");
                        trustedCertNode.Attributes.Append((XmlAttribute)descAttributes);
                    }

                    if (descAttributes != null)
                    {
                        descAttributes.Value = desc;
                    }
                }
            }
            catch (Exception ex)
            {
                saveSuccess = false;
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_CONFIG_SAVE_ERROR"), Localize.GetString("STR_RC_UNABLE_TO_SAVE_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return saveSuccess;
        }

        #endregion

        #region Schema Modification Methods + Other Helper Methods

        /// <summary>
        /// Adds a key to the schema file in category. The category is created when
        /// DoesCategoryExist returns false, and nothing is done when it returns error. The
        /// element's type is xs plus type, and its default value holds the help text, prefixed with
        /// displayName and a colon when displayName is given. For type other, a simple type named
        /// key plus Enum is added, listing values, and the element points to it. Example: Foo with
        /// label Foo label, type int and help text help becomes element Foo of type xs:int with
        /// default Foo label: help.
        /// </summary>
        public bool CreateKey(string keyName, string displayName, string type, List<string> values, string category, string help)
        {
            bool isSuccess = false;

            // Whether the category exists is checked against the schema stream from _assembly,
            // while the edit below reads and writes the file at _adminSchemaPath.
            string categoryExists = DoesCategoryExist(category);

            if (String.Compare(categoryExists, "error", StringComparison.OrdinalIgnoreCase) != 0)
            {
                XmlSchema xmlSchema = new XmlSchema();
                try
                {
                    using (FileStream reader = new FileStream(_adminSchemaPath, FileMode.Open)) {
                        xmlSchema = XmlSchema.Read(reader, null);
                    }

                    if (String.Compare(categoryExists, "false", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        XmlSchemaComplexType categoryTag = new XmlSchemaComplexType();
                        categoryTag.Name = category;
                        xmlSchema.Items.Add(categoryTag);
                    }

                    XmlSchemaComplexType categoryNode = GetCategory(xmlSchema, category);

                    XmlSchemaElement element = new XmlSchemaElement();
                    element.Name = keyName;
                    element.SchemaTypeName = new XmlQualifiedName("xs:" + type);
                    if (string.IsNullOrEmpty(displayName))
                    {
                        element.DefaultValue = help;
                    }
                    else
                    {
                        StringBuilder helpBuilder = new StringBuilder();
                        helpBuilder.Append(displayName);
                        helpBuilder.Append(": ");
                        helpBuilder.Append(help);
                        element.DefaultValue = helpBuilder.ToString();
                    }

                    // A category's content is kept as an xs:all group, which is created for its
                    // first key. Any other particle type fails the cast.
                    if (categoryNode.Particle == null)
                    {
                        XmlSchemaAll particleAll = new XmlSchemaAll();
                        particleAll.Items.Add(element);
                        categoryNode.Particle = particleAll;
                    }
                    else
                    {
                        XmlSchemaAll particleAll = (XmlSchemaAll)categoryNode.Particle;
                        particleAll.Items.Add(element);
                    }

                    if (String.Compare(type, "other", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        XmlSchemaSimpleType enumList = CreateCustomType(keyName, values);
                        xmlSchema.Items.Add(enumList);
                        element.SchemaTypeName = new XmlQualifiedName("mstns:" + keyName + "Enum");
                    }

                    // The whole schema is written back over the file, replacing its previous text.
                    using (StreamWriter sw = new StreamWriter(_adminSchemaPath)) {
                        xmlSchema.Write(sw);
                    }

                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                    MessageBox.Show(Localize.GetString("STR_RC_ERROR_READING_FROM_SCHEMA"), Localize.GetString("STR_RC_EMBEDDED_XML_SCHEMA_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Appends a key to the web.config's appSettings by cloning the first element there and
        /// giving it a default for its type: 0 for int, true for boolean, and an empty string
        /// otherwise. The type is compared ignoring case. The file is saved at once. An
        /// XPathException gets its own message before the general catch.
        /// </summary>
        public void AddKeyToWebConfig(string keyName, string type)
        {
            var doc = new XmlDocument();
            try
            {
                // Opening the web.config
                using (XmlReader reader = XmlReader.Create(_webConfigPath)) {
                    doc.Load(reader);
                }

                // Reading and processing the nodes
                XmlNode appSettings = doc.SelectSingleNode("configuration/appSettings");
                int i = 0;
                XmlNode element = appSettings.ChildNodes[i];
                while (element.NodeType != XmlNodeType.Element)
                {
                    i++;
                    element = appSettings.ChildNodes[i];
                }
                XmlNode cloneNode = element.Clone();

                cloneNode.Attributes["key"].Value = keyName;
                if (String.Compare(type, "int", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    cloneNode.Attributes["value"].Value = Convert.ToString(0);
                }
                else if (String.Compare(type, "boolean", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    cloneNode.Attributes["value"].Value = "true";
                }
                else
                {
                    cloneNode.Attributes["value"].Value = string.Empty;
                }
                appSettings.AppendChild(cloneNode);
                appSettings.AppendChild(doc.CreateWhitespace(XmlLineBreak + "\t\t"));
                doc.Save(_webConfigPath);
            }
            catch (XPathException ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_FIND_APPSETTINGS"), Localize.GetString("STR_RC_UNABLE_TO_EDIT_WEB_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_SAVING_WEB_CONFIG"), Localize.GetString("STR_RC_UNABLE_TO_EDIT_WEB_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Calls RemoveEnum for an enum type of that name, then removes keyName from the category's
        /// xs:all group and writes the schema back. A missing category or element leaves the group
        /// unchanged, yet the schema is still written and true is returned.
        /// </summary>
        public bool RemoveKey(string keyName, string category)
        {
            bool isSuccess = false;
            XmlSchema xmlSchema = new XmlSchema();
            try
            {
                using (FileStream reader = new FileStream(_adminSchemaPath, FileMode.Open)) {
                    xmlSchema = XmlSchema.Read(reader, null);
                }

                XmlSchemaComplexType ctCategory = GetCategory(xmlSchema, category);
                XmlSchemaElement element = GetElement(xmlSchema, keyName);

                RemoveEnum(xmlSchema, keyName);

                if (ctCategory != null && element != null)
                {
                    XmlSchemaAll allCategory = (XmlSchemaAll)ctCategory.Particle;
                    allCategory.Items.Remove(element);
                }

                using (StreamWriter sw = new StreamWriter(_adminSchemaPath)) {
                    xmlSchema.Write(sw);
                }
                isSuccess = true;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_REMOVE_KEY"), Localize.GetString("STR_RC_ERROR_EDITING_SCHEMA"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return isSuccess;
        }

        /// <summary>
        /// Deletes the first appSettings entry whose key equals keyName exactly from the given
        /// document, then saves the document to _webConfigPath, whichever file it came from.
        /// appSettings is looked for among the root's direct children, ignoring case.
        /// </summary>
        public void RemoveKeyFromWebConfig(XmlDocument doc, string keyName)
        {
            XmlNode appSettings = null;
            try
            {
                // Removing key from web.config
                XmlNode root = doc.DocumentElement;
                XmlNodeList nodes = root.ChildNodes;
                int length = nodes.Count;
                for (int i = 0; i < length; i++)
                {
                    if (String.Compare(nodes[i].Name, "appSettings", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        appSettings = nodes[i];
                        nodes = appSettings.ChildNodes;
                        break;
                    }
                }

                length = nodes.Count;
                for (int i = 0; i < length; i++)
                {
                    if (nodes[i].Attributes != null && nodes[i].Attributes["key"] != null &&
                        String.Compare(nodes[i].Attributes["key"].Value, keyName, StringComparison.Ordinal) == 0)
                    {
                        appSettings.RemoveChild(nodes[i]);
                        break;
                    }
                }

                doc.Save(_webConfigPath);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_REMOVE_KEY"), Localize.GetString("STR_RC_UNABLE_TO_EDIT_WEB_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }        
        
        /// <summary>
        /// Moves an element from the xs:all group of oldCategory to that of newCategory. The new
        /// category is created when DoesCategoryExist returns false, and an xs:all group is created
        /// when the category has none. The old category is expected to have an xs:all group holding
        /// the element. Failures are logged and shown, and the schema file is written only after a
        /// successful move.
        /// </summary>
        public void MoveKey(string keyName, string oldCategory, string newCategory)
        {
            String result = DoesCategoryExist(newCategory);
            if (String.Compare(result, "error", StringComparison.OrdinalIgnoreCase) != 0)
            {
                XmlSchema xmlSchema = new XmlSchema();
                try
                {
                    using (FileStream reader = new FileStream(_adminSchemaPath, FileMode.Open)) {
                        xmlSchema = XmlSchema.Read(reader, null);
                    }

                    if (String.Compare(result, "false", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        XmlSchemaComplexType categoryTag = new XmlSchemaComplexType();
                        categoryTag.Name = newCategory;
                        xmlSchema.Items.Add(categoryTag);
                    }

                    XmlSchemaComplexType categoryOld = GetCategory(xmlSchema, oldCategory);
                    XmlSchemaComplexType categoryNew = GetCategory(xmlSchema, newCategory);
                    XmlSchemaElement element = GetElement(xmlSchema, keyName);

                    XmlSchemaAll all = (XmlSchemaAll)categoryOld.Particle;
                    all.Items.Remove(element);

                    if (categoryNew.Particle == null)
                    {
                        all = new XmlSchemaAll();
                        all.Items.Add(element);
                        categoryNew.Particle = all;
                    }
                    else
                    {
                        all = (XmlSchemaAll)categoryNew.Particle;
                        all.Items.Add(element);
                    }

                    using (StreamWriter sw = new StreamWriter(_adminSchemaPath)) {
                        xmlSchema.Write(sw);
                    }
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                    MessageBox.Show(Localize.GetString("STR_RC_ERROR_OCCURRED_EDIT_SCHEMA"), Localize.GetString("STR_RC_ERROR_EDITING_SCHEMA"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Lists the names of elements that come after the complexType named category and before
        /// the next complexType, in schema order. Spaces become underscores first, reversing
        /// GetTabsFromXSD; for example, Session Settings looks up Session_Settings. On failure a
        /// message is shown and the names gathered so far are returned.
        /// </summary>
        public string[] GetKeysFromCategory(string category)
        {
            category = category.Replace(' ', '_');

            List<string> keys = new List<string>();
            string currentCategory = string.Empty;

            try
            {
                using (Stream stream = _assembly.GetSchemaStream()) {
                    using (XmlReader reader = XmlReader.Create(stream)) {
                        while (reader.Read()) {
                            if (reader.NodeType == XmlNodeType.Element) {
                                if (String.Compare(reader.Name, XmlEditor.SchemaComplex, StringComparison.OrdinalIgnoreCase) == 0) {
                                    currentCategory = reader.GetAttribute("name");
                                }

                                if (String.Compare(currentCategory, category, StringComparison.Ordinal) == 0) {
                                    if (String.Compare(reader.Name, XmlEditor.SchemaElement, StringComparison.OrdinalIgnoreCase) == 0) {
                                        string key = reader.GetAttribute("name");
                                        keys.Add(key);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_READING_FROM_SCHEMA"), Localize.GetString("STR_RC_XML_SCHEMA_DEFINITION_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return keys.ToArray();
        }

        /// <summary>
        /// Lists every complexType name in the schema stream, in order, with underscores shown as
        /// spaces, so Session_Settings becomes Session Settings.
        /// </summary>
        public string[] GetTabsFromXSD()
        {
            List<string> tabs = new List<string>();

            try
            {
                using (Stream stream = _assembly.GetSchemaStream()) {
                    using (XmlReader reader = XmlReader.Create(stream)) {
                        while (reader.Read()) {
                            if (reader.NodeType == XmlNodeType.Element) {
                                if (String.Compare(reader.Name, XmlEditor.SchemaComplex, StringComparison.OrdinalIgnoreCase) == 0) {
                                    string tabName = reader.GetAttribute("name");
                                    tabName = tabName.Replace("_", " ");
                                    tabs.Add(tabName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_GET_CATEGORY_NAMES"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return tabs.ToArray();
        }

        /// <summary>
        /// Finds a top-level complexType by exact, case-sensitive name, and returns null when there
        /// is none.
        /// </summary>
        private XmlSchemaComplexType GetCategory(XmlSchema schema, string categoryName)
        {
            XmlSchemaComplexType ctCategory = null;

            foreach (XmlSchemaObject xso in schema.Items)
            {
                if (xso is XmlSchemaComplexType)
                {
                    XmlSchemaComplexType ct = (XmlSchemaComplexType)xso;
                    if (String.Compare(ct.Name, categoryName, StringComparison.Ordinal) == 0)
                    {
                        ctCategory = ct;
                        break;
                    }
                }
            }
            return ctCategory;
        }

        /// <summary>
        /// Searches the xs:all group of every top-level complexType for an element named
        /// elementName, case-sensitively. The break leaves only the inner loop, so when several
        /// categories hold that name, the last one's element is returned. Each category's particle
        /// must be an xs:all group of elements.
        /// </summary>
        private XmlSchemaElement GetElement(XmlSchema schema, string elementName)
        {
            XmlSchemaElement element = null;
            foreach (XmlSchemaObject xso in schema.Items)
            {
                if (xso is XmlSchemaComplexType)
                {
                    XmlSchemaComplexType ct = (XmlSchemaComplexType)xso;
                    if (ct.Particle != null)
                    {
                        XmlSchemaAll particleAll = (XmlSchemaAll)ct.Particle;
                        foreach (XmlSchemaObject xsoChild in particleAll.Items)
                        {
                            XmlSchemaElement child = (XmlSchemaElement)xsoChild;
                            if (String.Compare(child.Name, elementName, StringComparison.Ordinal) == 0)
                            {
                                element = child;
                                break;
                            }
                        }
                    }
                }
            }
            return element;
        }

        /// <summary>
        /// Reads the schema from the stream supplied by _assembly, one string per line. On failure
        /// a message is shown and the lines read so far are returned.
        /// </summary>
        private List<string> ReadLines()
        {
            List<string> lines = new List<string>();

            try
            {
                using (Stream stream = _assembly.GetSchemaStream()) {
                    using (StreamReader fileReader = new StreamReader(stream)) {
                        string currLine = fileReader.ReadLine();
                        while (currLine != null) {
                            lines.Add(currLine);
                            currLine = fileReader.ReadLine();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_READING_FROM_SCHEMA"), Localize.GetString("STR_RC_XML_SCHEMA_DEFINITION_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return lines;
        }

        /// <summary>
        /// Looks among the schema's top-level items for a simple type named enumName and records
        /// line numbers from XmlSchemaObject.LineNumber. Those lines are then deleted, by one-based
        /// number, from the text ReadLines returns. The remaining lines are written to
        /// _adminSchemaPath, so the file is rewritten from the stream's text even when nothing
        /// matched.
        /// </summary>
        private void RemoveEnum(XmlSchema schema, string enumName)
        {
            XmlSchemaSimpleType enumType = null;
            List<int> lineList = new List<int>();
            foreach (XmlSchemaObject xso in schema.Items)
            {
                if (enumType != null)
                {
                    if (xso is XmlSchemaEnumerationFacet)
                    {
                        lineList.Add(xso.LineNumber);
                    }
                    else
                    {
                        break;
                    }
                }
                else if (xso is XmlSchemaSimpleType)
                {
                    enumType = (XmlSchemaSimpleType)xso;
                    if (String.Compare(enumType.Name, enumName, StringComparison.Ordinal) == 0)
                    {
                        int lineNum = xso.LineNumber;
                        lineList.Add(lineNum);
                        lineList.Add(lineNum + 1);
                    }
                    else
                    {
                        enumType = null;
                    }
                }
            }

            List<string> xsdLines = ReadLines();
            foreach (int lineNum in lineList)
            {
                xsdLines.RemoveAt(lineNum - 1);
            }

            try
            {
                using (StreamWriter sw = new StreamWriter(_adminSchemaPath)) {
                    foreach (string currLine in xsdLines) {
                        sw.WriteLine(currLine);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_REMOVE_ENUM"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the string true, false or error instead of a bool, so that a failure to read the
        /// schema can be told apart from a missing category. The match is on an exact complexType
        /// name in the schema stream.
        /// </summary>
        private string DoesCategoryExist(string categoryName)
        {
            string exists = "false";

            try
            {
                using (Stream stream = _assembly.GetSchemaStream()) {
                    using (XmlReader categoryReader = XmlReader.Create(stream)) {
                        while (categoryReader.Read()) {
                            if (categoryReader.NodeType == XmlNodeType.Element) {
                                if (String.Compare(categoryReader.Name, XmlEditor.SchemaComplex, StringComparison.OrdinalIgnoreCase) == 0 &&
                                    String.Compare(categoryReader.GetAttribute("name"), categoryName, StringComparison.Ordinal) == 0) {
                                    exists = "true";
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exists = "error";
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_READING_FROM_SCHEMA"), Localize.GetString("STR_RC_XML_SCHEMA_DEFINITION_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return exists;
        }

        /// <summary>
        /// Returns the value attribute, not the key attribute, of the first node whose key equals
        /// keyName exactly. Callers assign to its Value to change the entry in place. Null is
        /// returned when no key matches or when the matching node has no value attribute. Nodes
        /// without attributes, such as whitespace and comments, are passed over.
        /// </summary>
        public XmlAttribute FindKey(XmlNodeList nodes, string keyName)
        {
            XmlAttribute keyAttribute = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes[i];
                if (node.Attributes != null && node.Attributes["key"] != null &&
                    String.Compare(node.Attributes["key"].Value, keyName, StringComparison.Ordinal) == 0)
                {
                    keyAttribute = node.Attributes["value"];
                    break;
                }
            }
            return keyAttribute;
        }

        /// <summary>
        /// Looks up keyName in the schema stream, ignoring case, and returns its type without the
        /// xs: prefix, so xs:int gives int. Any other type, such as a custom enum, gives
        /// enumeration, and an unknown key gives an empty string.
        /// </summary>
        public string GetKeyType(string keyName)
        {
            string type = string.Empty;
            try
            {
                using (Stream stream = _assembly.GetSchemaStream()) {
                    using (XmlReader reader = XmlReader.Create(stream)) {
                        while (reader.Read()) {
                            if (reader.NodeType == XmlNodeType.Element) {
                                if (String.Compare(reader.Name, XmlEditor.SchemaElement, StringComparison.OrdinalIgnoreCase) == 0) {
                                    string value = reader.GetAttribute("name");
                                    if (String.Compare(value, keyName, StringComparison.OrdinalIgnoreCase) == 0) {
                                        type = reader.GetAttribute("type");
                                        if (type.StartsWith("xs:", StringComparison.Ordinal)) {
                                            type = type.Remove(0, "xs:".Length);
                                        } else {
                                            type = "enumeration";
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_READING_FROM_SCHEMA"), Localize.GetString("STR_RC_UNABLE_TO_GET_KEY_TYPE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return type;
        }

        /// <summary>
        /// Points the element for keyName at a new type in the schema file. For enumeration this is
        /// a new simple type built from enumVals and named key plus Enum; otherwise it is xs plus
        /// newType. The element must exist. Failures are logged and shown, and the file is then not
        /// written.
        /// </summary>
        public void ChangeKeyType(string keyName, string newType, List<string> enumVals)
        {
            XmlSchema xmlSchema = new XmlSchema();
            try
            {
                using (FileStream reader = new FileStream(_adminSchemaPath, FileMode.Open)) {
                    xmlSchema = XmlSchema.Read(reader, null);
                }

                XmlSchemaElement element = GetElement(xmlSchema, keyName);

                if (String.Compare(newType, "enumeration", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    element.SchemaTypeName = new XmlQualifiedName("mstns:" + keyName + "Enum");
                    XmlSchemaSimpleType enumList = CreateCustomType(keyName, enumVals);
                    xmlSchema.Items.Add(enumList);
                }
                else
                {
                    element.SchemaTypeName = new XmlQualifiedName("xs:" + newType);
                }

                using (StreamWriter sw = new StreamWriter(_adminSchemaPath)) {
                    xmlSchema.Write(sw);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_STR_RC_UNABLE_TO_UPDATE_SCHEMA"), Localize.GetString("STR_RC_UNABLE_TO_UPDATE_KEY_TYPE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds a simple type that restricts xs:string to the given values, one enumeration facet
        /// per value, in list order. Example: Mode with A and B gives ModeEnum, allowing only A or
        /// B. values must not be null.
        /// </summary>
        private XmlSchemaSimpleType CreateCustomType(string keyName, List<string> values)
        {
            XmlSchemaSimpleType enumList = new XmlSchemaSimpleType();
            enumList.Name = keyName + "Enum";
            XmlSchemaSimpleTypeRestriction restriction = new XmlSchemaSimpleTypeRestriction();
            restriction.BaseTypeName = new XmlQualifiedName(XmlEditor.SchemaString);
            int length = values.Count;
            for (int i = 0; i < length; i++)
            {
                XmlSchemaEnumerationFacet newValue = new XmlSchemaEnumerationFacet();
                newValue.Value = values[i];
                restriction.Facets.Add(newValue);
            }
            enumList.Content = restriction;
            return enumList;
        }
        #endregion

        #region Export + New Config Methods

        /// <summary>
        /// Writes a fresh document holding only what the console shows. Its appSettings section
        /// starts empty, so every key from the tabs goes through ChangeValueAttribute's creation
        /// branch. The non-appSettings savers then run in export mode and create missing elements.
        /// Custom sections and authentication settings are not exported. The savers' results are
        /// ignored; each one reports its own failure, and the file is still written.
        /// </summary>
        public void ExportKeys(string savePath, TabControl tabControl)
        {
            var doc = new XmlDocument();
            try
            {
                // Saving web.config values
                XmlElement xmlTree = doc.CreateElement("configuration");
                doc.AppendChild(xmlTree);
                XmlElement appSetting = doc.CreateElement("appSettings");
                xmlTree.AppendChild(appSetting);

                XmlNodeList nodes = doc.GetElementsByTagName("appSettings");
                nodes = nodes[0].ChildNodes;

                // Passing false keeps the asterisks on the top-level tabs after an export.
                LoopThroughTabs(doc, nodes, tabControl.TabPages, false);
                // Runs before SaveServerURL, so the exported URL gets the suffix that matches the
                // selected client type.
                SaveServiceClientType(doc, tabControl, true);
                SaveServerURL(doc, tabControl, true);
                SaveServiceLocations_ServicePath(doc, tabControl, true);
                SaveServiceLocations_DataSource(doc, tabControl, true);
                SaveMeldanixTracing(doc, tabControl, true);
                SaveSessionStateTimeout(doc, tabControl, true);
                SaveSessionStateSameSiteCookie(doc, tabControl, true);
                SaveRequestTimeout(doc, tabControl, true);
                SaveExecutionTimeout(doc, tabControl, true);
                SaveMaxRequestLength(doc, tabControl, true);
                SaveMaxAllowedContentLength(doc, tabControl, true);
                SaveWOPISettings(doc, tabControl, true);

                // Export
                doc.Save(savePath);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_EXPORTING_KEYS"), Localize.GetString("STR_RC_WAMCON_EXPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Version Methods

        /// <summary>
        /// Reads the version setting from the console's own appSettings. Dots are replaced with the
        /// culture's percent decimal separator, and the text is then parsed as a double in the
        /// current culture. Example: 2.1 becomes 2,1 under a culture that uses a comma, and parses
        /// as 2.1. A value that does not parse is reported, and -1 is returned.
        /// </summary>
        public double GetAdminConsoleVersion()
        {
            double wamConsoleVersion = -1;
            string wamConsoleVersionStr = ConfigurationManager.AppSettings["version"];
            try
            {
                string percentDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentDecimalSeparator;
                wamConsoleVersionStr = wamConsoleVersionStr.Replace(".", percentDecimalSeparator);
                if (!double.TryParse(wamConsoleVersionStr, out wamConsoleVersion))
                {
                    MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_GET_WAMCON_VERSION"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_READ_CULTURE_SETTINGS"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return wamConsoleVersion;
        }

        /// <summary>
        /// Reads the version attribute of the schema root from the assembly's schema stream and
        /// parses it the same way as the console version. Returns -1 when the attribute cannot be
        /// read or parsed.
        /// </summary>
        public double GetSchemaVersion()
        {
            double schemaVersion = -1;
            string schemaVersionStr = string.Empty;
            XmlSchema xmlSchema = new XmlSchema();
            try
            {
                using (Stream stream = _assembly.GetSchemaStream()) {
                    xmlSchema = XmlSchema.Read(stream, null);
                }
                schemaVersionStr = xmlSchema.Version;

                string percentDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentDecimalSeparator;
                schemaVersionStr = schemaVersionStr.Replace(".", percentDecimalSeparator);
                if (!double.TryParse(schemaVersionStr, out schemaVersion))
                {
                    MessageBox.Show(Localize.GetString("STR_RC_SCHEMA_VERSION_IMPROPERLY_FORMATTED"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_READING_SCHEMA_VERSION"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return schemaVersion;
        }

        #endregion

        #region Import/Export Configuration Methods

        /// <summary>
        /// Replaces each custom section element in the web.config with a deep copy of the same
        /// element from the import file. This happens only for sections both files contain;
        /// sections found only in the import file are not added. There is no catch here, so load
        /// and save failures reach the caller. The web.config is saved even when nothing was
        /// replaced.
        /// </summary>
        public void CopyCustomBlocks(string importFilePath)
        {
            XmlDocument doc = new XmlDocument();

            // Opening the web.config
            using (XmlReader reader = XmlReader.Create(_webConfigPath)) {
                doc.Load(reader);
            }

            XmlDocument importDoc = new XmlDocument();

            // Opening the import configuration file
            using (XmlReader reader = XmlReader.Create(importFilePath)) {
                importDoc.Load(reader);
            }

            XmlNode parentWebConfig = doc.SelectSingleNode("configuration");

            foreach (CustomConfigSection section in _customSections)
            {
                XmlNode foundInWebConfig = doc.SelectSingleNode("configuration/" + section.Type);
                XmlNode foundInImport = importDoc.SelectSingleNode("configuration/" + section.Type);

                if (foundInWebConfig != null && foundInImport != null)
                {
                    // ImportNode creates a copy owned by the web.config document. A node cannot be
                    // inserted into a document other than its own.
                    XmlNode importedChildNode = doc.ImportNode(foundInImport, true);
                    parentWebConfig.ReplaceChild(importedChildNode, foundInWebConfig);
                }
            }

            doc.Save(_webConfigPath);
        }

        /// <summary>
        /// Returns true when any element anywhere in the schema stream has a name attribute
        /// containing protected, compared case-sensitively. Read failures are not caught here.
        /// </summary>
        public bool DoProtectedKeysExist()
        {
            bool foundKey = false;
            using (Stream stream = _assembly.GetSchemaStream()) {
                using (XmlReader reader = XmlReader.Create(stream)) {
                    while (reader.Read()) {
                        if (reader.NodeType == XmlNodeType.Element) {
                            string name = reader.GetAttribute("name");
                            if (!String.IsNullOrEmpty(name) && name.Contains("protected")) {
                                foundKey = true;
                                break;
                            }
                        }
                    }
                }
            }

            return foundKey;
        }
        #endregion

        #region Theme Templates
        /// <summary>
        /// Reads ThemePart elements from a template file. Each part is parsed in its own try, so a
        /// bad part is logged and skipped while the rest still load. The type and property
        /// attributes are required. The name and group attributes are localization keys translated
        /// here. advancedTypes is a comma-separated list whose unknown entries are dropped without
        /// notice. If the file cannot be read, a message is shown and the parts gathered so far are
        /// returned.
        /// </summary>
        public List<Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePart> GetThemeParts(string templateFilePath)
        {
            var parts = new List<Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePart>();
            try
            {
                using (var fileStream = File.OpenRead(templateFilePath))
                {
                    using (XmlReader reader = XmlReader.Create(fileStream))
                    {
                        while (reader.Read()) {
                            if (reader.NodeType == XmlNodeType.Element && String.Compare(reader.Name, "ThemePart", StringComparison.OrdinalIgnoreCase) == 0) {
                                try {  //Eat any exceptions and skip malformed theme parts
                                    string thePartType = reader.GetAttribute("type");
                                    Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePartType themePartType = (Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePartType)Enum.Parse(typeof(Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePartType), thePartType, true);
                                    string name = reader.GetAttribute("name");
                                    if (!String.IsNullOrEmpty(name))
                                    {
                                        name = Localize.GetString(name);
                                    }
                                    string groupName = reader.GetAttribute("group");
                                    if (!String.IsNullOrEmpty(groupName))
                                    {
                                        groupName = Localize.GetString(groupName);
                                    }
                                    string selector = reader.GetAttribute("selector");
                                    string value = reader.GetAttribute("value");
                                    // The hyphens are removed before the case-insensitive enum
                                    // lookup, so background-color looks up backgroundcolor.
                                    string cssProperty = reader.GetAttribute("property").Replace("-", "");
                                    Meldanix.Web.ManagementConsole.ThemeDesigner.CSSPropertyName cssName = (Meldanix.Web.ManagementConsole.ThemeDesigner.CSSPropertyName)Enum.Parse(typeof(Meldanix.Web.ManagementConsole.ThemeDesigner.CSSPropertyName), cssProperty, true);

                                    var newPart = new Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePart(themePartType, name, groupName, selector, cssName, value);
                                    string advancedSelector = reader.GetAttribute("advancedSelector");
                                    if (!String.IsNullOrEmpty(advancedSelector))
                                    {
                                        newPart.AdvancedSelector = advancedSelector;
                                    }

                                    string basicPart = reader.GetAttribute("basicPart");
                                    if (!String.IsNullOrEmpty(basicPart)) {
                                        var parsedPart = (Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePartType)Enum.Parse(typeof(Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePartType), basicPart, true);
                                        newPart.BasicPart = (Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePartType?)parsedPart;
                                    }
                                    string advanced = reader.GetAttribute("advancedTypes");
                                    if (!String.IsNullOrEmpty(advanced)) {
                                        string[] splitArray = new string[] { "," };
                                        string[] advTypes = advanced.Split(splitArray, StringSplitOptions.RemoveEmptyEntries);
                                        var parsedTypes = new List<Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePartType>();
                                        foreach (var advType in advTypes) {
                                            Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePartType parsedType;
                                            if (Enum.TryParse<Meldanix.Web.ManagementConsole.ThemeDesigner.ThemePartType>(advType, true, out parsedType)) {
                                                parsedTypes.Add(parsedType);
                                            }
                                        }
                                        newPart.AdvancedTypes = parsedTypes;
                                    }

                                    parts.Add(newPart);
                                }
                                catch (Exception ex) {  // If we can't parse a part - don't swallow the whole theme
                                    ErrorViewerWriter.Write(ex);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Localize.GetString("STR_RC_FAILED_TO_READ_TEMPLATE"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorViewerWriter.Write(ex);
            }
            return parts;
        }
        #endregion

        #region ADFS Settings

        /// <summary>
        /// Joins the non-empty text boxes found one level inside each control, in control order,
        /// with semicolons. Empty boxes are skipped rather than kept as empty parts. Example: a, b,
        /// c and d give a;b;c;d, while a, an empty box, c and d give a;c;d.
        /// </summary>
        public string CreateMeldanixIdPUrl(Control.ControlCollection controls)
        {
            string combinedString = string.Empty;

            foreach (Control ctrl in controls)
            {
                foreach (Control c in ctrl.Controls)
                {
                    if (c is TextBox && c.Text != string.Empty)
                    {
                        combinedString += c.Text + ";";
                    }
                }
            }

            // If we created a string, remove the last ";"
            if (combinedString.Length > 0)
            {
                combinedString = combinedString.Remove(combinedString.Length - 1);
            }

            return combinedString;
        }

        /// <summary>
        /// Reads the ID attribute, whose name must match in exact case, and returns an empty string
        /// when it is absent.
        /// </summary>
        private string GetIDAttribute(XmlNode node)
        {
            string id = string.Empty;

            XmlAttribute attribute = node.Attributes["ID"];
            if (attribute != null)
            {
                id = attribute.Value;
            }
            return id;
        }
        #endregion

        #region Required Keywords
        /// <summary>
        /// Reads RequiredKeywords from the web.config as pairs of query and keyword IDs. A Query
        /// must have an integer ID or *, and each Keyword must have an integer ID; anything else is
        /// skipped. The IDs are kept as the strings written in the file. Example: Query ID * with
        /// Keyword IDs 12 and x yields only the pair * and 12. On failure a message is shown and
        /// the pairs found so far are returned.
        /// </summary>
        public List<RequiredKeywordItem> GetRequiredKeywords()
        {
            var doc = new XmlDocument();
            List<RequiredKeywordItem> listOfKeywords = new List<RequiredKeywordItem>();
            try
            {
                // Opening the web.config
                using (XmlReader reader = XmlReader.Create(_webConfigPath)) {
                    doc.Load(reader);
                }

                // Reading and processing the nodes
                XmlNode requiredKeywordNodes = doc.SelectSingleNode("configuration/RequiredKeywords");
                if (requiredKeywordNodes != null)
                {
                    int childCount = requiredKeywordNodes.ChildNodes.Count;
                    for (int i = 0; i < childCount; i++)
                    {
                        XmlNode child = requiredKeywordNodes.ChildNodes[i];
                        if (String.Compare(child.Name, "Query", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            string queryId = GetIDAttribute(child);

                            long convertedQueryId = 0;
                            if (Int64.TryParse(queryId, out convertedQueryId) || String.Compare(queryId, "*", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                XmlNodeList childNodes = child.ChildNodes;
                                int subChildCount = childNodes.Count;
                                for (int j = 0; j < subChildCount; j++)
                                {
                                    XmlNode subChild = childNodes[j];
                                    if (String.Compare(subChild.Name, "Keyword", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        string keywordId = GetIDAttribute(subChild);
                                        // convertedQueryId is reused only as the TryParse target,
                                        // and the parsed number is discarded.
                                        if (Int64.TryParse(keywordId, out convertedQueryId))
                                        {
                                            RequiredKeywordItem item = new RequiredKeywordItem(queryId, keywordId);
                                            listOfKeywords.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_READ_REQ_KEYWORDS"), Localize.GetString("STR_RC_ERROR_READING_FROM_WEBCONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return listOfKeywords;
        }

        /// <summary>
        /// Applies all additions and then all removals to one loaded copy of the web.config, and
        /// saves it once, so an exception before the save leaves the file unchanged. Without a
        /// RequiredKeywords element, the additions and removals do nothing.
        /// </summary>
        public void SaveRequiredKeywords(List<RequiredKeywordItem> keysToAdd, List<RequiredKeywordItem> keysToRemove)
        {
            var doc = new XmlDocument();
            try
            {
                // Opening the web.config
                using (XmlReader reader = XmlReader.Create(_webConfigPath)) {
                    doc.Load(reader);
                }

                foreach (RequiredKeywordItem item in keysToAdd)
                {
                    doc = AddRequiredKeyword(doc, item.QueryID, item.KeywordID);
                }

                foreach (RequiredKeywordItem item in keysToRemove)
                {
                    doc = RemoveRequiredKeyword(doc, item.QueryID, item.KeywordID);
                }

                doc.Save(_webConfigPath);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_UPDATE_REQ_KEYWORDS"), Localize.GetString("STR_RC_UNABLE_TO_SAVE_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Appends a Keyword with keywordID under the Query whose ID equals queryID, creating that
        /// Query, with indentation whitespace, when it is missing. No duplicate check is made, so
        /// adding an existing pair adds a second Keyword element.
        /// </summary>
        private XmlDocument AddRequiredKeyword(XmlDocument doc, string queryID, string keywordID)
        {
            XmlNode queryNode = null;
            XmlNode requiredKeywordNodes = doc.SelectSingleNode("configuration/RequiredKeywords");
            if (requiredKeywordNodes != null)
            {
                queryNode = FindReqKeywordNode(requiredKeywordNodes, "Query", queryID);

                XmlElement newKeyword = doc.CreateElement("Keyword");
                XmlAttribute newKeywordAttribute = doc.CreateAttribute("ID");
                newKeywordAttribute.Value = keywordID;
                newKeyword.Attributes.Append(newKeywordAttribute);

                if (queryNode == null)
                {
                    queryNode = doc.CreateElement("Query");
                    XmlAttribute newQueryAttribute = doc.CreateAttribute("ID");
                    newQueryAttribute.Value = queryID;
                    queryNode.Attributes.Append(newQueryAttribute);

                    queryNode.AppendChild(doc.CreateWhitespace("\r\n\t\t\t"));
                    queryNode.AppendChild(newKeyword);
                    queryNode.AppendChild(doc.CreateWhitespace("\r\n\t\t"));

                    requiredKeywordNodes.AppendChild(doc.CreateWhitespace("\t"));
                    requiredKeywordNodes.AppendChild(queryNode);
                    requiredKeywordNodes.AppendChild(doc.CreateWhitespace("\r\n\r\n"));
                }
                else
                {
                    queryNode.AppendChild(doc.CreateWhitespace("\t"));
                    queryNode.AppendChild(newKeyword);
                    queryNode.AppendChild(doc.CreateWhitespace("\r\n\t\t"));
                }
            }

            return doc;
        }

        /// <summary>
        /// Removes the first Keyword with keywordID from the matching Query. When there is no
        /// matching Query, the document is left unchanged.
        /// </summary>
        private XmlDocument RemoveRequiredKeyword(XmlDocument doc, string queryID, string keywordID)
        {
            XmlNode requiredKeywordNodes = doc.SelectSingleNode("configuration/RequiredKeywords");
            if (requiredKeywordNodes != null)
            {
                XmlNode queryNode = FindReqKeywordNode(requiredKeywordNodes, "Query", queryID);
                if (queryNode != null)
                {
                    XmlNode keywordNode = FindReqKeywordNode(queryNode, "Keyword", keywordID);
                    queryNode.RemoveChild(keywordNode);

                }
            }
            return doc;
        }

        /// <summary>
        /// Searchs for a given nodeID within a search space (node). Returns null if node cannot be found.
        /// </summary>
        /// <param name="node"> The search space </param>
        /// <param name="nodeType"> The type of the element value to search for within the node param </param>
        /// <param name="nodeID"> The string value to search the node serch space </param>
        /// <returns> An XmlNode object if it was found or null if the nodeID is was not found within the search space </returns>
        private XmlNode FindReqKeywordNode(XmlNode node, string nodeType, string nodeID)
        {
            XmlNode keywordNode = null;

            try
            {
                if (node != null)
                {
                    int length = node.ChildNodes.Count;
                    for (int i = 0; i < length; i++)
                    {
                        XmlNode child = node.ChildNodes[i];
                        if (String.Compare(child.Name, nodeType, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            string id = GetIDAttribute(child);
                            // The comparison is culture-sensitive and case-sensitive, so an ID
                            // must match as written in the file.
                            if (String.Compare(nodeID, id, StringComparison.CurrentCulture) == 0)
                            {
                                keywordNode = child;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_READ_REQ_KEYWORDS"), Localize.GetString("STR_RC_ERROR_READING_FROM_WEBCONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return keywordNode;
        }
        #endregion
    }
}
