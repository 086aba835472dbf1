/*
 * A Windows Forms dialog for editing navigation panel contexts stored in a web.config file. The
 * user picks a context from a drop-down and sees its name, display name and display order, which
 * are read from the file. Changes are written back to the file. The constructor fills the
 * drop-down with (display name, name) pairs, leaving out help contexts. Changing the selection
 * goes through a handler that compares the fields with the file and offers to save, discard or
 * cancel. Every lookup reloads and reparses the file, so no XML document is kept between calls,
 * and a successful save asks the supplied NavPanelContexts to reload.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Applications.Web.UI.Menu;

namespace Meldanix.Web.ManagementConsole
{
    public class EditContext
        : System.Windows.Forms.Form
    {
        private NumericUpDown sboxOrder;
        private Button btnCancel;
        private Button btnSave;
        private TextBox txtDisplayName;
        private TextBox txtName;
        private Label lblOrder;
        private Label lblDisplayName;
        private Label lblName;
        private ComboBox lstContexts;
        private Label lblEditContexts;
        private HelpProvider helpProvider1;

        /// <summary>
        /// Path of the config file that every lookup reads and UpdateContext rewrites; it must be
        /// set before the first DisplayAttributes call.
        /// </summary>
        string _webConfigPath = string.Empty;
        /// <summary>
        /// Index of the context whose values are in the text boxes. During the selection handler it
        /// still points at the old entry until the new one is accepted.
        /// </summary>
        int _selectedIndex = 0;
        /// <summary>
        /// Set while the selection handler runs, so the selection changes the handler makes itself
        /// do not re-enter it.
        /// </summary>
        bool _ignoreSelectedIndexChanged = false;
        NavPanelContexts _navPanelContexts = null;
        /// <summary>
        /// Written by UpdateContext and read by SaveContext right after the call, because
        /// UpdateContext returns no status.
        /// </summary>
        bool _updateFailed = false;

        private IContainer components = null;

        public EditContext(List<ContextMenuOption> contexts, string webConfigPath, NavPanelContexts navPanelContext)
            : base()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it overwrites the Text of controls that
            // InitializeComponent creates.
            LocalizeStrings();

            // Populate contexts list
            foreach (ContextMenuOption contextMenuOption in contexts)
            {
                // To ensure the Search bar context is not listed.
                if (!contextMenuOption.IsHelpContext)
                {
                    // The key is the display name shown in the list; the value is the name used to
                    // find the context's node in the file.
                    lstContexts.Items.Add(new KeyValuePair<string, string>(contextMenuOption.DisplayName, contextMenuOption.Option));
                }
            }

            _webConfigPath = webConfigPath;
            // The handler is attached only later, so this first selection does not run the
            // unsaved-changes check. At least one non-help context is needed, since index 0 must
            // exist.
            lstContexts.SelectedIndex = _selectedIndex;
            DisplayAttributes(GetContextNameByIndex(_selectedIndex));

            // This allows us to display the "DisplayName" and store the "Name"
            lstContexts.DisplayMember = "Key";
            lstContexts.ValueMember = "Value";

            lstContexts.SelectedIndexChanged += new EventHandler(lstContexts_SelectedIndexChanged);

            // Used only by SaveContext, which cannot run before construction ends.
            _navPanelContexts = navPanelContext;
        }

        /// <summary>
        /// Localize display strings in this form to the current language
        /// </summary>
        void LocalizeStrings()
        {
            // Set form text
            this.Text = Localize.GetString("STR_RC_EDIT_CONTEXT");

            // Set text in labels
            this.lblOrder.Text = Localize.GetString("STR_RC_DISPLAY_ORDER");
            this.lblDisplayName.Text = Localize.GetString("STR_RC_DISPLAY_NAME");
            this.lblName.Text = Localize.GetString("STR_RC_NAME");
            this.lblEditContexts.Text = Localize.GetString("STR_RC_CHOOSE_CONTEXT");

            //Set text in buttons
            this.btnSave.Text = Localize.GetString("STR_RC_SAVE");
            this.btnCancel.Text = Localize.GetString("STR_RC_CANCEL");


        }

        // Display all the attributes for the current context
        void DisplayAttributes(string context)
        {
            txtName.Text = context;
            txtDisplayName.Text = GetContextAttribute(context, "displayName");

            // replace the xml's decimal separator of '.' with the
            // current culture's decimal separator
            string attribute = GetContextAttribute(context, "displayOrder");
            // The file stores "2.5"; in a culture whose separator is a comma this becomes "2,5",
            // which TryParse then reads as 2.5 under the current culture.
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            attribute = attribute.Replace(".", decimalSeparator);
            decimal decimalValue;

            if (decimal.TryParse(attribute, out decimalValue))
            {
                // Values outside the control's Minimum and Maximum, which InitializeComponent
                // leaves at their defaults, make this assignment throw.
                sboxOrder.Value = decimalValue;
            }
            else
            {
                // A missing node or attribute yields an empty string, which fails to parse, so the
                // order shows 0.
                sboxOrder.Value = 0;
            }

            // if this is a system defined context, disable changes to the name and displayname
            bool systemPreDefined = Enum.IsDefined(typeof(MenuOption), context);
            if (systemPreDefined)
            {
                txtName.Enabled = false;
                txtDisplayName.Enabled = false;
            }
            else
            {
                txtName.Enabled = true;
                txtDisplayName.Enabled = true;
            }

        }


        // Save the changes to the control bar
        bool SaveContext(string contextToSave, bool confirm = true)
        {
            // Returns true only when both fields pass validation, the user confirms (or confirm is
            // false) and UpdateContext raised no error. contextToSave is the old name used to find
            // the node, and the trimmed field values are what gets written.
            bool saveAllowed = true;
            string name = txtName.Text.Trim();
            string displayName = txtDisplayName.Text.Trim();

            // Name must not be blank
            if (!Validation.IsValidName(name))
            {
                saveAllowed = false;
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_NAME"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Display name must not be blank
            else if (!Validation.IsValidDisplayName(displayName))
            {
                saveAllowed = false;
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_DISPLAY_NAME"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (saveAllowed && (!confirm || Utility.ConfirmSave(this, name)))
            {
                // The cast drops any fraction, so 2.5 is written as 2.
                UpdateContext(contextToSave, name, displayName, (int)sboxOrder.Value);
                // When no node matches contextToSave, UpdateContext saves nothing but does not set
                // the flag, so this still returns true.
                if (_updateFailed)
                {
                    return false;
                }
                // Makes the navigation panel re-read the file it now shares with this dialog.
                _navPanelContexts.Reload();

                return true;
            }

            return false;
        }

        void lstContexts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting SelectedIndex below raises this event again; the flag turns that nested call
            // into a no-op.
            if (!_ignoreSelectedIndexChanged)
            {
                _ignoreSelectedIndexChanged = true;
                // prevIndex names the context whose edits are still in the fields.
                int prevIndex = _selectedIndex;
                _selectedIndex = lstContexts.SelectedIndex;

                // Check for unsaved changes before switching contexts
                bool isUnsaved = CheckContextChanges(GetContextNameByIndex(prevIndex), txtName.Text, txtDisplayName.Text, (int)sboxOrder.Value);
                // The fields are compared with what the file holds for the previous context, not
                // with what was first displayed.
                if (isUnsaved)
                {
                    DialogResult result = Utility.ConfirmUnsavedChanges(this, Localize.GetString("STR_RC_CHANGES_TO_CONTEXT_MENU"));
                    if (result == DialogResult.Yes)
                    {
                        // confirm is false because the user has already answered the
                        // unsaved-changes prompt.
                        bool saveStatus = SaveContext(GetContextNameByIndex(prevIndex), false);
                        // On success the old entry is replaced with the new display name and name,
                        // so later lookups by index find the renamed node.
                        if (saveStatus == true)
                        {
                            // There was a save
                            lstContexts.Items[prevIndex] = new KeyValuePair<string, string>(txtDisplayName.Text.Trim(), txtName.Text.Trim());
                            DisplayAttributes(GetContextNameByIndex(_selectedIndex));
                        }
                        else
                        {
                            // Validation failures on save
                            _selectedIndex = prevIndex;
                            // Puts the user back on the context that failed validation, with the
                            // edits still in the fields.
                            lstContexts.SelectedIndex = prevIndex;
                        }
                    }
                    else if (result == DialogResult.No)
                    {
                        // Ignore changes and switch to new context
                        DisplayAttributes(GetContextNameByIndex(_selectedIndex));
                    }
                    else // Cancel out of switching contexts
                    {
                        // Any result other than Yes or No, including closing the prompt, cancels
                        // the switch.
                        _selectedIndex = prevIndex;
                        lstContexts.SelectedIndex = prevIndex;
                    }
                }
                else
                {
                    DisplayAttributes(GetContextNameByIndex(_selectedIndex));
                }
                _ignoreSelectedIndexChanged = false;
            }
        }

        /// <summary>
        /// Returns the name stored as the Value of the pair; the index must be within the item
        /// count.
        /// </summary>
        private string GetContextNameByIndex(int index)
        {
            return ((KeyValuePair<string, string>)lstContexts.Items[index]).Value;
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Wired to btnSave, which is also the form's AcceptButton, so Enter runs it too; the form
        /// stays open when the save is declined or fails.
        /// </summary>
        void btnOK_Click(object sender, EventArgs e)
        {
            //If a save performed then close the Edit Context window
            bool saveStatus = SaveContext(GetContextNameByIndex(_selectedIndex));
            if (saveStatus == true)
            {
                Close();
            }
        }

        // Get the value of given context attribute from the web.config
        string GetContextAttribute(string context, string attribute)
        {
            // Empty string when the context node or the child is missing; the first child whose
            // name matches, ignoring case, wins.
            string value = string.Empty;

            XmlNode nodeFound = GetNavPanelNode(context);

            if (nodeFound != null)
            {
                for (int i = 0; i < nodeFound.ChildNodes.Count; i++)
                {
                    XmlNode childNode = nodeFound.ChildNodes[i];

                    if (string.Compare(childNode.Name, attribute, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        value = childNode.InnerText;
                        break;
                    }
                }
            }

            return value;

        }

        // Check if there is any unsaved changes
        bool CheckContextChanges(string context, string name, string displayName, int order)
        {
            // Name is compared case-sensitively, display name by current culture, and order as
            // text. A stored "2.0" against a box value of 2 therefore counts as a change.
            string displayNameOld = GetContextAttribute(context, "displayName");
            string orderOld = GetContextAttribute(context, "displayOrder");

            if (string.Compare(context, name, StringComparison.Ordinal) == 0 &&
                string.Compare(displayNameOld, displayName, StringComparison.CurrentCulture) == 0 &&
                string.Compare(orderOld, order.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            return true;
        }


        // Update the config to edit the context
        void UpdateContext(string context, string name, string displayName, int order)
        {
            // Walks the children of the first NavigationPanel element, then each Context element,
            // then each child element of those. When a "name" child matches the context (ignoring
            // case) it is rewritten, and only the displayName and displayOrder siblings after it
            // in the same element are updated.
            bool found = false;
            _updateFailed = false;
            XmlDocument xmlDocument = new XmlDocument();

            try
            {
                using (XmlReader xmlReader = XmlReader.Create(_webConfigPath))
                {
                    xmlDocument.Load(xmlReader);
                }

                // get the navigationPanel node
                XmlNodeList elements = xmlDocument.GetElementsByTagName("NavigationPanel");

                if (elements.Count > 0)
                {
                    elements = elements[0].ChildNodes;
                    for (int i = 0; i < elements.Count; i++)
                    {
                        // For each 'Context' node
                        if (string.Compare(elements[i].Name, "Context", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // For each 'EduType' node
                            for (int j = 0; j < elements[i].ChildNodes.Count; j++)
                            {
                                // Once found is set, every later inner loop stops at once, so only
                                // the first matching element is edited.
                                if (found)
                                {
                                    break; // Break out early if found and edited
                                }

                                XmlNode eduType = elements[i].ChildNodes[j];
                                // Look at the child nodes of the 'EduType' node
                                for (int k = 0; k < eduType.ChildNodes.Count; k++)
                                {
                                    XmlNode nextNode = eduType.ChildNodes[k];
                                    if (!found)
                                    {
                                        // Find context node
                                        if (string.Compare(nextNode.Name, "name", StringComparison.OrdinalIgnoreCase) == 0 &&
                                            string.Compare(nextNode.InnerText, context, StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            found = true;
                                            // CDATA keeps characters such as < and & literal
                                            // instead of being parsed as markup.
                                            nextNode.InnerXml = "<![CDATA[" + name + "]]>"; // This escapes XML entities
                                        }
                                    }
                                    // Found context node
                                    else
                                    {
                                        // Find displayName node
                                        if (string.Compare(nextNode.Name, "displayName", StringComparison.OrdinalIgnoreCase) == 0 && found)
                                        {
                                            nextNode.InnerXml = "<![CDATA[" + displayName + "]]>"; // This escapes XML entities
                                        }
                                        else if (string.Compare(nextNode.Name, "displayOrder", StringComparison.OrdinalIgnoreCase) == 0 && found)
                                        {
                                            // InnerText escapes the value itself, so no CDATA
                                            // wrapper is needed for the number.
                                            nextNode.InnerText = order.ToString();
                                        }

                                    }
                                }
                            }
                        }
                    }
                    if (found)
                    {
                        // The file is written only when a match was found; otherwise it is left as
                        // it was.
                        xmlDocument.Save(_webConfigPath);
                    }
                }
            }
            catch
            {
                // Any failure while loading, walking or saving the file lands here, including a
                // missing file or malformed XML.
                _updateFailed = true;
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_EDITING_NAVPANEL_SECTION"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Retrieve a particular node from the navigation panel
        XmlNode GetNavPanelNode(string nodeName)
        {
            // Returns the element whose "name" child matches nodeName, ignoring case, or null. The
            // break leaves only the innermost loop, so scanning goes on and a later match replaces
            // an earlier one.
            XmlDocument xmlDocument = new XmlDocument();

            XmlNode nodeFound = null;

            try
            {
                using (XmlReader xmlReader = XmlReader.Create(_webConfigPath))
                {
                    xmlDocument.Load(xmlReader);
                }

                // get the navigationPanel node
                XmlNodeList elements = xmlDocument.GetElementsByTagName("NavigationPanel");

                if (elements.Count > 0)
                {
                    elements = elements[0].ChildNodes;
                    for (int i = 0; i < elements.Count; i++)
                    {
                        // For each 'Context' node
                        if (string.Compare(elements[i].Name, "Context", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // For each 'EduType' node
                            for (int j = 0; j < elements[i].ChildNodes.Count; j++)
                            {
                                XmlNode eduType = elements[i].ChildNodes[j];
                                // Look at the child nodes of the 'EduType' node
                                for (int k = 0; k < eduType.ChildNodes.Count; k++)
                                {
                                    XmlNode nextNode = eduType.ChildNodes[k];
                                    // Found the node
                                    if (string.Compare(nextNode.Name, "name", StringComparison.OrdinalIgnoreCase) == 0 &&
                                        string.Compare(nextNode.InnerText, nodeName, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        nodeFound = eduType;
                                        break;

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // After the message the method returns null, which GetContextAttribute turns into
                // an empty string. Since DisplayAttributes looks up two attributes, a broken file
                // can show this message twice.
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_READING_NAVPANEL_SECTION"), Localize.GetString("STR_RC_ERROR_READING_CONTEXTS_CONTROLBARS"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return nodeFound;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when non-null and when called from Dispose rather than a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the Save and Cancel click handlers. The
        /// English texts set here are replaced by LocalizeStrings.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EditContext));
            this.sboxOrder = new NumericUpDown();
            this.btnCancel = new Button();
            this.btnSave = new Button();
            this.txtDisplayName = new TextBox();
            this.txtName = new TextBox();
            this.lblOrder = new Label();
            this.lblDisplayName = new Label();
            this.lblName = new Label();
            this.lstContexts = new ComboBox();
            this.lblEditContexts = new Label();
            this.helpProvider1 = new HelpProvider();
            ((ISupportInitialize)(this.sboxOrder)).BeginInit();
            this.SuspendLayout();
            // 
            // sboxOrder
            // 
            this.helpProvider1.SetHelpString(this.sboxOrder, "Position to display this context");
            this.sboxOrder.Location = new Point(123, 152);
            this.sboxOrder.Name = "sboxOrder";
            this.helpProvider1.SetShowHelp(this.sboxOrder, true);
            this.sboxOrder.Size = new Size(65, 20);
            this.sboxOrder.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(260, 202);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(123, 202);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnOK_Click);
            // 
            // txtDisplayName
            // 
            this.helpProvider1.SetHelpString(this.txtDisplayName, "Display name of the context");
            this.txtDisplayName.Location = new Point(123, 113);
            this.txtDisplayName.Name = "txtDisplayName";
            this.helpProvider1.SetShowHelp(this.txtDisplayName, true);
            this.txtDisplayName.Size = new Size(212, 20);
            this.txtDisplayName.TabIndex = 2;
            // 
            // txtName
            // 
            this.helpProvider1.SetHelpString(this.txtName, "Name of the context");
            this.txtName.Location = new Point(123, 78);
            this.txtName.Name = "txtName";
            this.helpProvider1.SetShowHelp(this.txtName, true);
            this.txtName.Size = new Size(212, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblOrder
            // 
            this.lblOrder.AutoSize = true;
            this.helpProvider1.SetHelpString(this.lblOrder, "Position to display this context");
            this.lblOrder.Location = new Point(10, 152);
            this.lblOrder.Name = "lblOrder";
            this.helpProvider1.SetShowHelp(this.lblOrder, true);
            this.lblOrder.Size = new Size(70, 13);
            this.lblOrder.TabIndex = 12;
            this.lblOrder.Text = "Display Order";
            // 
            // lblDisplayName
            // 
            this.lblDisplayName.AutoSize = true;
            this.helpProvider1.SetHelpString(this.lblDisplayName, "Display name of the context");
            this.lblDisplayName.Location = new Point(10, 113);
            this.lblDisplayName.Name = "lblDisplayName";
            this.helpProvider1.SetShowHelp(this.lblDisplayName, true);
            this.lblDisplayName.Size = new Size(72, 13);
            this.lblDisplayName.TabIndex = 11;
            this.lblDisplayName.Text = "Display Name";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.helpProvider1.SetHelpString(this.lblName, "Name of the context");
            this.lblName.Location = new Point(12, 78);
            this.lblName.Name = "lblName";
            this.helpProvider1.SetShowHelp(this.lblName, true);
            this.lblName.Size = new Size(35, 13);
            this.lblName.TabIndex = 8;
            this.lblName.Text = "Name";
            // 
            // lstContexts
            // 
            this.lstContexts.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lstContexts.FormattingEnabled = true;
            this.lstContexts.Location = new Point(123, 34);
            this.lstContexts.Name = "lstContexts";
            this.lstContexts.Size = new Size(212, 21);
            this.lstContexts.TabIndex = 0;
            // 
            // lblEditContexts
            // 
            this.lblEditContexts.AutoSize = true;
            this.lblEditContexts.Location = new Point(120, 9);
            this.lblEditContexts.Name = "lblEditContexts";
            this.lblEditContexts.Size = new Size(82, 13);
            this.lblEditContexts.TabIndex = 21;
            this.lblEditContexts.Text = "Choose Context";
            // 
            // EditContext
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(369, 235);
            this.Controls.Add(this.lblEditContexts);
            this.Controls.Add(this.lstContexts);
            this.Controls.Add(this.sboxOrder);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtDisplayName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblOrder);
            this.Controls.Add(this.lblDisplayName);
            this.Controls.Add(this.lblName);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditContext";
            this.Text = "Edit Context Menus";
            ((ISupportInitialize)(this.sboxOrder)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
