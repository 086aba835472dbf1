/*
 * Edits the list of trusted client certificates stored under
 * /configuration/Meldanix.Authentication/trustedClients in a config file, shown in a dialog form.
 * The constructor fills the three option combo boxes, loads each add element into the list box as
 * a Certificate, then marks the form unmodified. Each field editor writes its value straight into
 * the selected Certificate, or into a pending new one created by Add, and marks the form modified.
 * Saving reads the file again, replaces the children of trustedClients with the listed entries
 * plus the pending one, writes the file, then reloads the list and restores the selection. Closing
 * with unsaved changes asks whether to save, and the form stays open if the user cancels or that
 * save fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO; 
using Meldanix.Logging;

namespace Meldanix.Web.ManagementConsole.Identity_Provider
{
    public partial class TrustedClients : Form
    {
        /// <summary>
        /// Path of the config file that LoadTrustedClients reads and SaveAppServerConfiguration
        /// reads again and overwrites.
        /// </summary>
        string _appServerConfigPath = string.Empty;
        /// <summary>
        /// When true, SaveCertificateConfiguration asks Utility.ConfirmSave before writing.
        /// TrustedClients_FormClosing turns it off for one save, because the user has already said
        /// yes.
        /// </summary>
        private bool _showConfirm = true;
        /// <summary>
        /// Kept in step with btnSave.Enabled by EnableSave. True means the form holds edits that
        /// are not yet in the file.
        /// </summary>
        private bool _modified = false;
        /// <summary>
        /// Set when SaveAppServerConfiguration throws. SaveCertificateConfiguration checks it to
        /// skip the reload, so the edits stay on screen and Save stays enabled.
        /// </summary>
        private bool _saveFailed = false;
        
        /// <summary>
        /// Entry started by Add but not yet in the list box. The field handlers edit it while
        /// nothing is selected, and it is appended at save. Selecting any list item discards it.
        /// </summary>
        private Certificate _newTrustedClient = null;

        /// <summary>
        /// Controls must exist before TranslateStrings and the combo filling run.
        /// LoadTrustedClients may uncheck chkTrustMode, which fires its handler and sets _modified,
        /// so EnableSave(false) has to run last.
        /// </summary>
        public TrustedClients(bool showConfirm, string webConfigPath)
        {
            _showConfirm = showConfirm;
            _appServerConfigPath = webConfigPath;
            InitializeComponent();
            TranslateStrings();

            StoreLocationComboBoxOption.GenerateComboBoxOptions(cbTCStoreLocation);
            StoreNameComboBoxOption.GenerateComboBoxOptions(cbTCStoreName);
            FindTypeComboBoxOption.GenerateComboBoxOptions(cbTCFindType);

            LoadTrustedClients();
            EnableSave(false);
        }

        /// <summary>
        /// The "&amp;" prefix on button texts gives each localized caption its keyboard mnemonic
        /// again. The tooltip created here is disposed in TrustedClients_Unload.
        /// </summary>
        void TranslateStrings()
        {
            this.Text = Localize.GetString("STR_RC_TRUSTED_CERTIFICATES");
            btnSave.Text = "&" + Localize.GetString("STR_RC_SAVE");
            btnClose.Text = "&" + Localize.GetString("STR_RC_CLOSE");

            btnAdd.Text = "&" + Localize.GetString("STR_RC_ADD");
            btnRemove.Text = "&" + Localize.GetString("STR_RC_REMOVE");
            lblTrustedClients.Text = Localize.GetString("STR_RC_TRUSTED_CLIENTS");

            groupTrustedClients.Text = Localize.GetString("STR_RC_TRUSTED_CLIENTS");
            lblTCStoreLocation.Text = Localize.GetString("STR_RC_STORE_LOCATION");
            lblTCStoreName.Text = Localize.GetString("STR_RC_STORE_NAME");
            lblTCFindType.Text = Localize.GetString("STR_RC_FIND_TYPE");
            lblTCFindValue.Text = Localize.GetString("STR_RC_FIND_VALUE");
            lblTCDesc.Text = Localize.GetString("STR_RC_DESCRIPTION");
            chkTrustMode.Text = Localize.GetString("STR_RC_TRUST_MODE");
            trustModeTooltip = new ToolTip();
            trustModeTooltip.SetToolTip(chkTrustMode, Localize.GetString("STR_RC_TRUST_MODE_TOOLTIP"));
        }

        void TrustedClients_Unload(Object sender, FormClosedEventArgs e)
        {
            if (trustModeTooltip != null)
            {
                trustModeTooltip.Dispose();
                trustModeTooltip = null;
            }
        }

        void TrustedClients_FormClosing(Object sender, FormClosingEventArgs e)
        {
            if (_modified)
            {
                // Yes saves without a second confirmation, Cancel keeps the form open, and any
                // other answer lets the form close and drops the changes.
                DialogResult result = Utility.ConfirmUnsavedChanges(this, Localize.GetString("STR_RC_SAVE_CHANGES_BEFORE_CLOSING"));
                if (result == DialogResult.Yes)
                {
                    //The user needs to save the changes before closing the form
                    bool showConfirm = _showConfirm;
                    _showConfirm = false;
                    SaveCertificateConfiguration();
                    // A failed save returns before EnableSave(false), so _modified is still true.
                    // In that case the close is cancelled and the earlier confirm setting comes
                    // back.
                    if (_modified)
                    {
                        _showConfirm = showConfirm;
                        e.Cancel = true;
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// This is the only place that sets _modified, so the flag and the Save button never
        /// disagree.
        /// </summary>
        void EnableSave(bool enabled)
        {
            _modified = enabled;
            btnSave.Enabled = enabled;
        }

        void chkTrustMode_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
        }

        void ValueChanged(object sender, EventArgs e)
        {
            EnableSave(true);
        }

        /// <summary>
        /// Marks the form modified, then copies the chosen option's Value into the selected entry,
        /// or into the pending new entry when nothing is selected. With neither, only the flag
        /// changes. The other field handlers below follow the same pattern.
        /// </summary>
        void  cbTCStoreLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
 	        ValueChanged(sender, e);

            Certificate currCert = trustedClientsList.SelectedItem as Certificate  ?? _newTrustedClient;
            if (currCert != null)
            {
                currCert.StoreLocation = ((StoreLocationComboBoxOption)cbTCStoreLocation.SelectedItem).Value;
            }
        }

        void cbTCStoreName_SelectedIndexChanged(object sender, EventArgs e)
        {
            ValueChanged(sender, e);
                   
            Certificate currCert = trustedClientsList.SelectedItem as Certificate ?? _newTrustedClient;
            if (currCert != null)
            {
                currCert.StoreName = ((StoreNameComboBoxOption)cbTCStoreName.SelectedItem).Value;
            }
        }

        void cbTCFindType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ValueChanged(sender, e);

            Certificate currCert = trustedClientsList.SelectedItem as Certificate ?? _newTrustedClient;
            if (currCert != null)
            {
                currCert.FindType = ((FindTypeComboBoxOption)cbTCFindType.SelectedItem).Value;
            }
        }

        void txtTCFindValue_TextChanged(object sender, EventArgs e)
        {
            ValueChanged(sender, e);

            Certificate currCert = trustedClientsList.SelectedItem as Certificate ?? _newTrustedClient;
            if (currCert != null)
            {
                currCert.FindValue = txtTCFindValue.Text;
            }
        }

        void txtTCDesc_TextChanged(object sender, EventArgs e)
        {
            ValueChanged(sender, e);

            Certificate currCert = trustedClientsList.SelectedItem as Certificate ?? _newTrustedClient;
            if (currCert != null)
            {
                currCert.Description = txtTCDesc.Text;
            }
        }

        void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        void btnSave_Click(object sender, EventArgs e)
        {
            SaveCertificateConfiguration();
        }

        void btnAdd_Click(object sender, EventArgs e)
        {
            // When an item was selected, clearing the selection runs
            // trustedClientsList_SelectedIndexChanged, which nulls _newTrustedClient. The new
            // Certificate is therefore created after this call, or it would be discarded at once.
            trustedClientsList.ClearSelected();
            _newTrustedClient = new Certificate();
            EnableTrustedClientFields(true);
            // Nothing is selected now, so each field that actually changes writes its reset value
            // into the new Certificate through its handler.
            ClearTrustedClientFields();
            EnableSave(true);
        }

        void btnRemove_Click(object sender, EventArgs e)
        {
            if (trustedClientsList.SelectedIndex > -1)
            {
                // Only the in-memory list changes here; the file is rewritten at save.
                trustedClientsList.Items.RemoveAt(trustedClientsList.SelectedIndex);
                EnableSave(true);
                if (trustedClientsList.Items.Count == 0)
                {
                    btnRemove.Enabled = false;
                }                
            }
        }

        void EnableTrustedClientFields(bool enabled)
        {
            cbTCStoreLocation.Enabled = enabled;
            cbTCStoreName.Enabled = enabled;
            cbTCFindType.Enabled = enabled;
            txtTCFindValue.Enabled = enabled;
            txtTCDesc.Enabled = enabled;
        }
        
        /// <summary>
        /// Sets every combo box to its first option and empties both text boxes. While an entry is
        /// selected or pending, the change handlers copy these values into it.
        /// </summary>
        void ClearTrustedClientFields()
        {
            cbTCStoreLocation.SelectedIndex = 0;
            cbTCStoreName.SelectedIndex = 0;
            cbTCFindType.SelectedIndex = 0;
            txtTCFindValue.Text = string.Empty;
            txtTCDesc.Text = string.Empty;
        }
        
        /// <summary>
        /// Runs on user clicks and when code changes the selection (Add, Refresh). Filling the
        /// fields fires their handlers, which set _modified. The flag is therefore saved first and
        /// restored at the end, so a plain selection never counts as an edit.
        /// </summary>
        void trustedClientsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isModified = _modified;

            //New Trusted Client may not be saved
            _newTrustedClient = null;

            if (trustedClientsList.SelectedItem != null)
            {
                btnRemove.Enabled = true;
                EnableTrustedClientFields(true);

                // While the fields are filled, their handlers fire and write the displayed values
                // back into currCert.
                Certificate currCert = trustedClientsList.SelectedItem as Certificate;
                ComboBoxOptionBase.SelectComboBoxItem(cbTCStoreLocation, currCert.StoreLocation.ToString());
                ComboBoxOptionBase.SelectComboBoxItem(cbTCStoreName, currCert.StoreName.ToString());
                ComboBoxOptionBase.SelectComboBoxItem(cbTCFindType, currCert.FindType.ToString());
                txtTCFindValue.Text = currCert.FindValue;
                txtTCDesc.Text = currCert.Description;
            }
            else
            {
                // _newTrustedClient was nulled above, so the handlers fired by the reset only
                // touch the flag.
                ClearTrustedClientFields();
                EnableTrustedClientFields(false);
            }

            //make sure we preserve whether or not anything was modified
            if (!isModified)
            {
                EnableSave(false);
            }            
        }

        /// <summary>
        /// Any exception while reading or parsing is shown in a message box, which can leave the
        /// list empty or partly filled. Only a trustMode value equal to "Off", in any case,
        /// unchecks the box; a missing attribute or any other value leaves it as it was.
        /// </summary>
        void LoadTrustedClients()
        {
            trustedClientsList.Items.Clear();

            XmlDocument xdoc = new XmlDocument();
            try
            {
                using (XmlReader reader = XmlReader.Create(_appServerConfigPath))
                {
                    xdoc.Load(reader);
                }

                //find trustedClients tag
                XmlNode trustedClients = xdoc.SelectSingleNode("/configuration/Meldanix.Authentication/trustedClients");
                if (trustedClients != null)
                {
                    XmlAttribute trustMode = trustedClients.Attributes["trustMode"];
                    if (trustMode != null)
                    {
                        if (string.Compare(trustMode.Value, "Off", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            chkTrustMode.Checked = false;
                        }
                    }

                    //load and parse all 'add' children of this node
                    XmlNodeList childNodes = trustedClients.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        // Only children named add, in any case, become entries; comments and other
                        // elements are skipped.
                        if (childNode.Name.Equals("add", StringComparison.OrdinalIgnoreCase))
                        {
                            Certificate cert = new Certificate();
                            cert.LoadFromXML(childNode);

                            trustedClientsList.Items.Add(cert);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Localize.GetString("STR_RC_ERROR_READING_FROM_WEBCONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }                        
        }

        /// <summary>
        /// Reloads the list from the file after a save and reselects by index. A pending entry was
        /// saved last, so it is selected as the final item. For example, with 3 listed entries plus
        /// a new one saved, there are 4 items and index 3 is selected.
        /// </summary>
        void Refresh()
        {
            int selectedIndex = trustedClientsList.SelectedIndex;
            // Both values are captured before LoadTrustedClients clears the items and the
            // selection.
            bool isRefreshingNewTrustCert = (selectedIndex == -1 && _newTrustedClient != null);

            ClearTrustedClientFields();
            EnableTrustedClientFields(false);
            LoadTrustedClients();
            if(selectedIndex > -1)
            {
                trustedClientsList.SelectedIndex = selectedIndex;
            }
            else if(isRefreshingNewTrustCert)
            {
                trustedClientsList.SelectedIndex = trustedClientsList.Items.Count - 1;
            }

            // Selecting an item already nulls this in the selection handler; it is cleared here as
            // well for the path where nothing gets selected.
            _newTrustedClient = null;
        }

        void SaveCertificateConfiguration()
        {
            // Declining the confirmation changes nothing, and _modified stays true.
            bool saveConfig = _showConfirm ? Utility.ConfirmSave(this, Path.GetFileName(_appServerConfigPath)) : true;
            if (saveConfig == true)
            {
                List<Certificate> trustedClientToSave = new List<Certificate>();
                foreach(Certificate cert in trustedClientsList.Items)
                {
                    trustedClientToSave.Add(cert);
                }
                
                //also save adding a node
                if(_newTrustedClient != null)
                {
                    trustedClientToSave.Add(_newTrustedClient);
                }

                SaveAppServerConfiguration(trustedClientToSave);
                // On failure the refresh and EnableSave(false) are skipped, so the edits, the
                // pending entry and the enabled Save button all remain.
                if (_saveFailed)
                {
                    return;
                }
                //then refresh
                Refresh();
                // Refresh preserves the modified flag through its selection changes, so it is
                // cleared only afterwards.
                EnableSave(false);
            }
        }

        /// <summary>
        /// Reads the file afresh and rebuilds only the trustedClients element, so the other
        /// elements in the file are kept.
        /// </summary>
        void SaveAppServerConfiguration(List<Certificate> trustedClientsToSave)
        {
            _saveFailed = false;
            XmlDocument xdoc = new XmlDocument();
            try
            {
                using (XmlReader reader = XmlReader.Create(_appServerConfigPath))
                {
                    xdoc.Load(reader);
                }

                //find the Meldanix.Authentication tag and update it.
                XmlNode authConfigTag = xdoc.SelectSingleNode("/configuration/Meldanix.Authentication");
                // If the file has no Meldanix.Authentication element, nothing is changed, but the
                // document is still saved back to the same path.
                if (authConfigTag != null)
                {
                    // If trustedClients is missing under Meldanix.Authentication, it is created
                    // and appended there.
                    XmlNode trustedClientRoot = authConfigTag.SelectSingleNode("trustedClients");
                    if (trustedClientRoot == null)
                    {
                        trustedClientRoot = xdoc.CreateElement("trustedClients");
                        authConfigTag.AppendChild(trustedClientRoot);
                    }

                    //blow out all children!
                    trustedClientRoot.RemoveAll();

                    // RemoveAll also removes attributes, so trustMode is written again, as On or
                    // Off from the checkbox.
                    XmlAttribute trustModeAttribute = xdoc.CreateAttribute("trustMode");
                    trustModeAttribute.Value = chkTrustMode.Checked ? "On" : "Off";
                    trustedClientRoot.Attributes.Append(trustModeAttribute);

                    //now create the children
                    foreach (Certificate cert in trustedClientsToSave)
                    {
                        CreateAddNode(cert, trustedClientRoot, xdoc);
                    }
                }

                // Any exception from reading, querying or saving sets _saveFailed, is logged, and
                // is reported in a message box.
                xdoc.Save(_appServerConfigPath);
            }
            catch (Exception ex)
            {
                _saveFailed = true;
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                MessageBox.Show(Localize.GetString("STR_RC_CONFIG_SAVE_ERROR"), Localize.GetString("STR_RC_UNABLE_TO_SAVE_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Always writes storeLocation, storeName, findType and findValue. Description is written
        /// only when non-empty. The first three are written as ToString text, the same strings that
        /// trustedClientsList_SelectedIndexChanged uses to select combo items.
        /// </summary>
        void CreateAddNode(Certificate cert, XmlNode root, XmlDocument doc)
        {
            XmlNode child = doc.CreateElement("add");
            // Attributes added after this append still land on the attached node, because child is
            // the same object.
            root.AppendChild(child);
            //store location
            XmlAttribute attrStoreLocation = doc.CreateAttribute("storeLocation");
            attrStoreLocation.Value = cert.StoreLocation.ToString();
            child.Attributes.Append(attrStoreLocation);

            //store name
            XmlAttribute attrStoreName = doc.CreateAttribute("storeName");
            attrStoreName.Value = cert.StoreName.ToString();
            child.Attributes.Append(attrStoreName);

            //find type
            XmlAttribute attrFindType = doc.CreateAttribute("findType");
            attrFindType.Value = cert.FindType.ToString();
            child.Attributes.Append(attrFindType);

            //find value
            XmlAttribute attrFindValue = doc.CreateAttribute("findValue");
            attrFindValue.Value = cert.FindValue;
            child.Attributes.Append(attrFindValue);

            //description
            if (cert.Description.Length > 0)
            {
                XmlAttribute attrDescription = doc.CreateAttribute("description");
                attrDescription.Value = cert.Description;
                child.Attributes.Append(attrDescription);
            }
        }
    }
}
