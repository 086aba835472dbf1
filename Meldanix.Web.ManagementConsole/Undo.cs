using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Meldanix.Applications.Web.ConfigSections;
using System.IO;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Maintains a Stack of ModifiedKeys, containing the previous values for the corresponding web config keys.
    /// Last In First Out (LIFO)
    /// </summary>
    public class Undo : List<ModifiedKey>
    {
        /// <summary>
        /// Used to map a tab page to its section type when remembering protected keys.
        /// </summary>
        List<CustomConfigSection> _customSections;
       
        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="customSections">the List of CustomConfigSections</param>
        public Undo(List<CustomConfigSection> customSections)
        {
            _customSections = customSections;
        }

        /// <summary>
        /// Clears the Stack completely
        /// </summary>
        public void ClearStack()
        {
            this.Clear();
        }

        /// <summary>
        /// Uses the most recent key in the Stack to restore the previous value before the last change was made.
        /// when the key has the same name, the old value is used. A flag is returned to determine if its safe to
        /// close the application. if the stack is empty after revering the last change the application can be closed.
        /// 
        /// Utilizes the list anchors to linear traverse the Undo UI controls and their values.
        /// </summary>
        /// <returns>Returns bool determining if it is save to close the application.</returns>
        public bool UndoChange()
        {
            // The result is true only while older changes remain after this undo, so callers keep
            // the undo control enabled and treat closing as unsafe.
            bool disable = false;
            //there must be atleast one item in the list to be undone
            if (this.Count > 0)
            {
                //take the most recent modified key being tracked
                Control cntrl = this[0].LastKeyModified;
                // Index 0 is always the newest entry, because AddToList inserts at the front.
                string value = this[0].LastKeyOldVal;

                if (cntrl is TextBox)
                {
                    TextBox text = cntrl as TextBox;
                    // Setting control values here can raise the same change events as user edits.
                    text.Text = value;
                }
                else if (cntrl is NumericUpDown)
                {
                    NumericUpDown numeric = cntrl as NumericUpDown;
                    // The stored text must parse as a decimal, otherwise this throws before the
                    // entry is removed.
                    numeric.Value = Convert.ToDecimal(value);
                }
                else if (cntrl is CheckBox)
                {
                    CheckBox box = cntrl as CheckBox;
                    // Only "True" or "False" (any case) parse; other text throws.
                    box.Checked = Convert.ToBoolean(value);
                }
                else if (cntrl is ComboBox)
                {
                    ComboBox combo = cntrl as ComboBox;
                    // No break, so if several options match, the last matching index wins; if none
                    // match, the selection stays unchanged.
                    for (int i = 0; i < combo.Items.Count; i++)
                    {
                        ConfigSettingComboBoxOption option = combo.Items[i] as ConfigSettingComboBoxOption;
                        if (string.Compare(option.Value, value, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            combo.SelectedIndex = i; 
                        }
                    }
                }

                #region work to set a flag to determine if its safe to close the application
                // The entry is removed only after the control was restored, so a failed conversion
                // leaves it on the stack.
                this.RemoveAt(0);

                if (this.Count > 0)
                {
                    disable = true;
                }
                #endregion
            }
            return disable;
        }

        /// <summary>
        /// parses the web config for the specified modified key and the value associated before the modification.
        /// this is used to track the previous value in case the user wants to undo the change later.
        /// this is only done when creating the initial list of modified keys.
        /// </summary>
        /// <param name="webConfigPath">path of the web config to read</param>
        /// <param name="customId">custom id of the config settings for prepending to keys</param>
        /// <param name="modifiedKey">key modified, that we need to watch in case it needs to be undone</param>
        public bool RememberKeyValue(string webConfigPath, string customId, ModifiedKey modifiedKey)
        {
            bool retVal = true;

            string keyname = modifiedKey.LastKeyModified.Name;
            // Prefix dispatch order matters: names starting with "protected" go to
            // encrypted-section handling before the "NotAppSettings" check.
            if (keyname.StartsWith("protected", StringComparison.OrdinalIgnoreCase))
            {
                return RememberProtectedKeyValue(webConfigPath, modifiedKey);
            }
            else if (keyname.StartsWith("NotAppSettings", StringComparison.OrdinalIgnoreCase))
            {
                return RememberCustomKeyValue(webConfigPath, modifiedKey);
            }
            else
            {
                try
                {
                    XPathDocument doc;
                    using (XmlReader reader = XmlReader.Create(webConfigPath))
                    {
                        doc = new System.Xml.XPath.XPathDocument(reader);
                    }
                    XPathNavigator nav = doc.CreateNavigator();
                    // Only top-level appSettings entries are scanned; the value stays unset when
                    // no key matches, yet the entry is still added below.
                    XPathNodeIterator appsettings = nav.Select("configuration/appSettings/add");
                    if (appsettings != null)
                    {
                        while (appsettings.MoveNext())
                        {
                            XPathNavigator add = appsettings.Current;

                            string namespacestring = add.NamespaceURI;
                            string key = add.GetAttribute("key", namespacestring);
                            if (!string.IsNullOrEmpty(key))
                            {

                                //first check the key without the custom id
                                if (string.Compare(key, keyname, StringComparison.Ordinal) == 0)
                                {
                                    modifiedKey.LastKeyOldVal = add.GetAttribute("value", namespacestring);

                                    break;
                                }
                                //second check the key with the custom id
                                else if (string.Compare(customId + key, keyname, StringComparison.Ordinal) == 0)
                                {
                                    modifiedKey.LastKeyOldVal = add.GetAttribute("value", namespacestring);
                                }
                            }
                        }
                    }
                    //finally add the modifiedkey to the list after old value has been found
                    AddToList(modifiedKey);
                }
                catch
                {
                    // Any read or parse failure reports false and nothing is added.
                    retVal = false;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets specific config settings that are stored in the web.config file.
        /// Searches the web.config for the type of config setting specified to retrieve the value.
        /// </summary>
        /// <param name="webConfigPath">path of the web config to read</param>
        /// <param name="modifiedKey">Config setting key to search for</param>
        /// <returns>bool based on if we found the config setting or not.</returns>
        public bool RememberCustomKeyValue(string webConfigPath, ModifiedKey modifiedKey)
        {
            bool retVal = true;
            string keyname = modifiedKey.LastKeyModified.Name;
            try
            {
                XmlDocument webConfig = new XmlDocument();
                using (XmlReader reader = XmlReader.Create(webConfigPath))
                {
                    webConfig.Load(reader);
                }


                // Each branch reads one attribute; when the element or attribute is absent nothing
                // is added, yet the method still returns true.
                if (keyname.Equals("NotAppSettingsServiceClientType") || keyname.Equals("NotAppSettingsServerURL"))
                {
                    XmlNodeList servicesClient = webConfig.GetElementsByTagName("Meldanix.Services.Client");
                    if (servicesClient.Count > 0)
                    {
                        servicesClient = servicesClient[0].ChildNodes;
                        foreach (XmlNode node in servicesClient)
                        {
                            if (string.Compare(node.Name, "ApplicationServer", StringComparison.Ordinal) == 0)
                            {
                                XmlAttribute clientType = node.Attributes["ServiceClientType"];
                                // Throws when ServiceClientType is missing; the catch below turns
                                // that into false.
                                string type = clientType.InnerXml;

                                //NotAppSettingsServiceClientType is type
                                if (keyname.Equals("NotAppSettingsServiceClientType"))
                                {
                                    modifiedKey.LastKeyOldVal = type; 
                                }
                                //NotAppSettingsServerURL is url
                                else
                                {
                                    XmlAttribute url = node.Attributes["Url"];

                                    modifiedKey.LastKeyOldVal = url.InnerXml;
                                    if (string.Compare(type, "SOAP", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        //strip off service endpoint
                                        modifiedKey.LastKeyOldVal = modifiedKey.LastKeyOldVal.Replace("/Service.asmx", "");
                                    }
                                    else
                                    {
                                        modifiedKey.LastKeyOldVal = modifiedKey.LastKeyOldVal.Replace("/Service.rem", "");
                                    }

                                }
                                AddToList(modifiedKey);
                                break;
                            }
                        }
                    }
                }
                else if(keyname.Equals("NotAppSettingsServicePath"))
                {
                    XmlNodeList servicesClient = webConfig.GetElementsByTagName("Meldanix.Services.Client");
                    if (servicesClient.Count > 0)
                    {
                        servicesClient = servicesClient[0].ChildNodes;
                        foreach (XmlNode node in servicesClient)
                        {
                            if (string.Compare(node.Name, "ServiceLocations", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                XmlNodeList locations = node.ChildNodes;
                                foreach (XmlNode loc in locations)
                                {
                                    if (string.Compare(loc.Name, "add", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        XmlAttribute url = loc.Attributes["ServicePath"];

                                        modifiedKey.LastKeyOldVal = url.InnerXml;

                                        AddToList(modifiedKey);
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                else if(keyname.Equals("NotAppSettingsDataSource"))
                {
                    XmlNodeList servicesClient = webConfig.GetElementsByTagName("Meldanix.Services.Client");
                    if (servicesClient.Count > 0)
                    {
                        servicesClient = servicesClient[0].ChildNodes;
                        foreach (XmlNode node in servicesClient)
                        {
                            if (string.Compare(node.Name, "ServiceLocations", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                XmlNodeList locations = node.ChildNodes;
                                foreach (XmlNode loc in locations)
                                {
                                    if (string.Compare(loc.Name, "add", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        XmlAttribute datasource = loc.Attributes["DataSource"];

                                        modifiedKey.LastKeyOldVal = datasource.InnerXml;

                                        AddToList(modifiedKey);
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                else if (keyname.Equals("NotAppSettingsRequestTimeoutSeconds"))
                {
                    XmlNodeList servicesClient = webConfig.GetElementsByTagName("Meldanix.Services.Client");
                    if (servicesClient.Count > 0)
                    {
                        servicesClient = servicesClient[0].ChildNodes;
                        foreach (XmlNode node in servicesClient)
                        {
                            if (string.Compare(node.Name, "RequestTimeoutSeconds", StringComparison.Ordinal) == 0)
                            {
                                XmlAttribute timeout = node.Attributes["Value"];

                                modifiedKey.LastKeyOldVal = timeout.InnerXml;

                                AddToList(modifiedKey);
                                break;
                            }
                        }
                    }
                }
                else if (keyname.Equals("NotAppSettingsSessionStateTimeout"))
                {
                    XmlNode sessex = webConfig.SelectSingleNode("/configuration/system.web/sessionState");
                    if (sessex != null 
                        && sessex.Attributes.GetNamedItem("timeout") != null)
                    {
                        modifiedKey.LastKeyOldVal = sessex.Attributes.GetNamedItem("timeout").Value;
                        
                        // These three branches use AddToList, so a repeated event for the same
                        // control is collapsed.
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsMaxRequestLength"))
                {
                    XmlNode maxrequestex = webConfig.SelectSingleNode("/configuration/system.web/httpRuntime");
                    if (maxrequestex != null
                        && maxrequestex.Attributes.GetNamedItem("maxRequestLength") != null)
                    {
                        modifiedKey.LastKeyOldVal = maxrequestex.Attributes.GetNamedItem("maxRequestLength").Value;
                        
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsExecutionTimeout"))
                {
                    XmlNode execex = webConfig.SelectSingleNode("/configuration/system.web/httpRuntime");
                    if (execex != null
                        && execex.Attributes.GetNamedItem("executionTimeout") != null)
                    {
                        modifiedKey.LastKeyOldVal = execex.Attributes.GetNamedItem("executionTimeout").Value;
                        
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsMaxAllowedContentLength"))
                {
                    XmlNode reqLimits = webConfig.SelectSingleNode("/configuration/system.webServer/security/requestFiltering/requestLimits");
                    if (reqLimits != null
                        && reqLimits.Attributes.GetNamedItem("maxAllowedContentLength") != null)
                    {
                        modifiedKey.LastKeyOldVal = reqLimits.Attributes.GetNamedItem("maxAllowedContentLength").Value;
                        
                        this.AddToList(modifiedKey);
                    }
                }
                //only applicable to SSW and not ASP
                else if (keyname.Equals("NotAppSettingsMeldanixTracing"))
                {
                    XmlNodeList MeldanixTracing = null;
                    XmlNodeList diagnostics = webConfig.GetElementsByTagName("system.diagnostics");
                    if (diagnostics.Count > 0 && diagnostics[0].ChildNodes.Count > 0)
                    {
                        bool found = false;
                        MeldanixTracing = diagnostics[0].ChildNodes;
                        foreach (XmlNode sw in MeldanixTracing)
                        {
                            if (string.Compare(sw.Name, "switches", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                MeldanixTracing = sw.ChildNodes;
                                foreach (XmlNode swadd in MeldanixTracing)
                                {
                                    if (string.Compare(swadd.Name, "add", StringComparison.Ordinal) == 0)
                                    {
                                        // Throws if a switch entry has no name attribute, which
                                        // makes the whole method return false.
                                        string name = swadd.Attributes["name"].Value;
                                        if (string.Compare(name, "meldanixTracing", StringComparison.Ordinal) == 0)
                                        {
                                            //this is the node we want
                                            XmlAttribute clientType = swadd.Attributes["value"];
                                            modifiedKey.LastKeyOldVal = clientType.InnerXml;
                                            AddToList(modifiedKey);
                                            found = true;
                                            break;
                                        }
                                    }
                                }
                                // The outer loop stops only once the switch was found; otherwise
                                // later switches elements are searched too.
                                if (found)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (keyname.Equals("NotAppSettingsUseOfficeWebAppServer"))
                {
                    XmlNode contentSty = webConfig.SelectSingleNode("configuration/Meldanix.Core.Wopi/useOfficeWebAppServer/@value");
                    if (contentSty != null)
                    {
                        modifiedKey.LastKeyOldVal = contentSty.Value;
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsOwaServerUri"))
                {
                    XmlNode contentSty = webConfig.SelectSingleNode("configuration/Meldanix.Core.Wopi/owaServerUri/@value");
                    if (contentSty != null)
                    {
                        modifiedKey.LastKeyOldVal = contentSty.Value;
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsOwaProxyBase"))
                {
                    XmlNode contentSty = webConfig.SelectSingleNode("configuration/Meldanix.Core.Wopi/owaProxyBase/@value");
                    if (contentSty != null)
                    {
                        modifiedKey.LastKeyOldVal = contentSty.Value;
                        AddToList(modifiedKey);
                    }
                }
                //only for ADFS.config
                else if (keyname.Equals("NotAppSettingsRoot"))
                {
                    XmlNode sessex = webConfig.SelectSingleNode("/configuration/Meldanix.Authentication/idp");
                    if (sessex != null
                        && sessex.Attributes.GetNamedItem("root") != null)
                    {
                        modifiedKey.LastKeyOldVal = sessex.Attributes.GetNamedItem("root").Value;
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsTraceLevel"))
                {
                    XmlNode sessex = webConfig.SelectSingleNode("/configuration/Meldanix.Authentication/idp");
                    if (sessex != null
                        && sessex.Attributes.GetNamedItem("traceLevel") != null)
                    {
                        modifiedKey.LastKeyOldVal = sessex.Attributes.GetNamedItem("traceLevel").Value;
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsStoreLocation"))
                {
                    XmlNode sessex = webConfig.SelectSingleNode("/configuration/Meldanix.Authentication/idp/trustCertificate");
                    if (sessex != null
                        && sessex.Attributes.GetNamedItem("storeLocation") != null)
                    {
                        modifiedKey.LastKeyOldVal = sessex.Attributes.GetNamedItem("storeLocation").Value;
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsStoreName"))
                {
                    XmlNode sessex = webConfig.SelectSingleNode("/configuration/Meldanix.Authentication/idp/trustCertificate");
                    if (sessex != null
                        && sessex.Attributes.GetNamedItem("storeName") != null)
                    {
                        modifiedKey.LastKeyOldVal = sessex.Attributes.GetNamedItem("storeName").Value;
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsFindType"))
                {
                    XmlNode sessex = webConfig.SelectSingleNode("/configuration/Meldanix.Authentication/idp/trustCertificate");
                    if (sessex != null
                        && sessex.Attributes.GetNamedItem("findType") != null)
                    {
                        modifiedKey.LastKeyOldVal = sessex.Attributes.GetNamedItem("findType").Value;
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsFindValue"))
                {
                    XmlNode sessex = webConfig.SelectSingleNode("/configuration/Meldanix.Authentication/idp/trustCertificate");
                    if (sessex != null
                        && sessex.Attributes.GetNamedItem("findValue") != null)
                    {
                        modifiedKey.LastKeyOldVal = sessex.Attributes.GetNamedItem("findValue").Value;
                        AddToList(modifiedKey);
                    }
                }
                else if (keyname.Equals("NotAppSettingsDescription"))
                {
                    XmlNode sessex = webConfig.SelectSingleNode("/configuration/Meldanix.Authentication/idp/trustCertificate");
                    if (sessex != null
                        && sessex.Attributes.GetNamedItem("description") != null)
                    {
                        modifiedKey.LastKeyOldVal = sessex.Attributes.GetNamedItem("description").Value;
                        AddToList(modifiedKey);
                    }
                }
            }
            catch
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Track modified keys and encrypted keys added/removed.  encrypted keys exist in the config (even if null) or don't.
        /// if they don't, they will be deleted when modified.  Track this through the undo stack used for appsettings so that
        /// if a key mod is undone we can also remove the configProtectedData and other related settings.
        /// 
        /// </summary>
        /// <param name="webConfigPath">path of the web config to read</param>
        /// <param name="modifiedKey">encrypted key modified, that we need to watch, in case it needs to be undone</param>
        /// <returns></returns>
        public bool RememberProtectedKeyValue(string webConfigPath, ModifiedKey modifiedKey)
        {
            bool retVal = false;

            //get custom section type of the lasdmodified tabpage
            string type = string.Empty;
            // The section type comes from the tab holding the control; if no section matches, type
            // stays empty.
            string targetedTabName = modifiedKey.LastKeyTabPage.Name;
            foreach (CustomConfigSection custom in _customSections)
            {
                if (string.Compare(custom.TabName, targetedTabName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    type = custom.Type;
                    break;
                }
            }

            //void event is called when toggling an encrypt checkbox, remember initial value
            if (modifiedKey.LastKeyModified.Name.StartsWith("protectedencrypt", StringComparison.OrdinalIgnoreCase))
            {
                bool encrypted = EncryptionProvider.IsEncrypted(webConfigPath, type);
                modifiedKey.LastKeyOldVal = encrypted.ToString();
                // Returning true makes the encrypt checkbox undoable even when the section is
                // absent.
                retVal = true; // always true.  key might not exist in web.config, but it still may have content without a config protected section. 
            }
            else
            {
                //void event is called when key value changes
                if (!string.IsNullOrEmpty(type))
                {
                    modifiedKey.LastKeyOldVal = EncryptionProvider.ReadEncryptedKey(webConfigPath, type, modifiedKey.LastKeyModified.Name);
                    // A null result means the key could not be read, so the change is not tracked
                    // and false is returned.
                    if (modifiedKey.LastKeyOldVal != null)
                    {
                        retVal = true;
                    }
                }
            }

            if (retVal)
            {
                AddToList(modifiedKey);
            }

            return retVal;
        }

        /// <summary>
        /// Helper function that handles adding to the stack and ensuring that the same event isn't added twice in a row.  
        /// This can happen with components (like combobox) when they cause multiple events related to the same change.
        /// </summary>
        /// <param name="modifiedKey"></param>
        private void AddToList(ModifiedKey modifiedKey)
        {
            //combobox can cause multiple events, but there will be no non-related events intertwined like there would be for complicated controls (numeric, timespan, list with modal dialog)
            if (this.Count > 0 && this[0].LastKeyModified == modifiedKey.LastKeyModified)
            {
                return;
            }

            // Inserting at the front keeps the list newest first, which UndoChange depends on.
            this.Insert(0, modifiedKey);
        }
    }
}
