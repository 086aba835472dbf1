/*
 * Lets a user pick one of the navigation panel's control bars and edit its name, display name and
 * path, reading and writing those values directly in the NavigationPanel section of an XML config
 * file. The constructor fills the drop-down with display-name/option pairs from every non-help
 * context, then shows the first bar. Every read goes through GetControlBarAttribute and
 * GetNavPanelNode, which reload the file each time. A save goes through SaveControlBar, which
 * validates the text boxes, rewrites the matching element with UpdateControlBar and then reloads
 * the nav panel contexts. Switching the selection compares the boxes with the file and offers to
 * save, discard or stay, using _selectedIndex and _ignoreSelectedIndexChanged as shared state.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using Meldanix.Applications.Web.UI.Menu;
using Meldanix.Core.ServiceHandlers.Enumerations;

namespace Meldanix.Web.ManagementConsole
{
    public partial class EditControlBar : Form
    {
        /// <summary>
        /// Config file that every read and write loads from scratch; it is set in the constructor
        /// before the first DisplayAttributes call, which reads it.
        /// </summary>
        private string _webConfigPath = string.Empty;
        /// <summary>
        /// Start folder for the Browse dialog; a chosen file must lie under it and is stored
        /// relative to it.
        /// </summary>
        private string _pathDir = string.Empty;
        /// <summary>
        /// Index of the bar whose values the text boxes hold; it lags lstControlBars.SelectedIndex
        /// until the change handler accepts the switch.
        /// </summary>
        private int _selectedIndex = 0;
        /// <summary>
        /// Raised while the change handler runs, so that resetting SelectedIndex from inside the
        /// handler does not re-enter it.
        /// </summary>
        private bool _ignoreSelectedIndexChanged = false;
        /// <summary>
        /// Reloaded after each successful save.
        /// </summary>
        private NavPanelContexts _navPanelContexts = null;

        /// <summary>
        /// Bars from help contexts are left out, so they cannot be chosen or edited here.
        /// </summary>
        public EditControlBar(List<ContextMenuOption> contexts, string webConfigPath, string pathDir, NavPanelContexts navPanelContext)
        {
            InitializeComponent();
            LocalizeStrings();

            //Display list of control bars
            List<string> existingControlBars = new List<string>();
            foreach (ContextMenuOption context in contexts)
            {
                // Don't allow to edit control bar of help mode context
                if (!context.IsHelpContext)
                {
                    foreach (ControlBar controlBar in context.ControlBars)
                    {
                        // Add name to list to check duplicate names
                        existingControlBars.Add(controlBar.Option);
                        // Key is the text shown in the list; Value is the bar's option name, which
                        // GetControlBarNameByIndex returns and which is matched against the name
                        // elements in the file.
                        lstControlBars.Items.Add(new KeyValuePair<string, string>(controlBar.DisplayName, controlBar.Option));
                    }
                }
            }

            //Select the first control bar and list its attributes
            _webConfigPath = webConfigPath;
            _pathDir = pathDir;
            // Needs at least one listed bar, since setting index 0 on an empty combo box throws.
            // The change handler is not attached yet, so this first selection runs no change
            // check.
            lstControlBars.SelectedIndex = _selectedIndex;
            DisplayAttributes(GetControlBarNameByIndex(_selectedIndex));

            lstControlBars.DisplayMember = "Key";
            lstControlBars.ValueMember = "Value";
            // Attached only after the initial selection and display, so the handler only reacts to
            // user changes.
            lstControlBars.SelectedIndexChanged += new System.EventHandler(this.lstControlBars_SelectedIndexChanged);
            _navPanelContexts = navPanelContext;
        }

        private void LocalizeStrings()
        {
            // Runs right after InitializeComponent so the localized texts replace the designer's
            // fixed captions.
            this.Text = Localize.GetString("STR_RC_EDIT_CONTROL_BAR");
            lblEditContexts.Text = Localize.GetString("STR_RC_CHOOSE_CONTROL_BAR");
            lblName.Text = Localize.GetString("STR_RC_NAME");
            lblDisplayName.Text = Localize.GetString("STR_RC_DISPLAY_NAME");
            lblPath.Text = Localize.GetString("STR_RC_PATH");
            btnSave.Text = Localize.GetString("STR_RC_SAVE");
            btnCancel.Text = Localize.GetString("STR_RC_CANCEL");
            btnBrowse.Text = Localize.GetString("STR_RC_BROWSE");
        }

        //Display the attributes of the selected control bar.
        private void DisplayAttributes(string controlBar)
        {
            // Each attribute lookup reloads the file; a bar or child element that is not found
            // shows as an empty box.
            txtName.Text = controlBar;
            txtDisplayName.Text = GetControlBarAttribute(controlBar, "displayName");
            txtPath.Text = GetControlBarAttribute(controlBar, "path");

            //Disable default control bars
            bool disabled = Enum.IsDefined(typeof(MenuOption), controlBar);
            if (disabled)
            {
                txtName.Enabled = false;
                txtDisplayName.Enabled = false;
                txtPath.Enabled = false;
            }
            else
            {
                txtName.Enabled = true;
                txtDisplayName.Enabled = true;
                txtPath.Enabled = true;
            }
        }

        //returns true if saving was successful
        private bool SaveControlBar(string contextToSave, bool confirm = true)
        {
            //Validate inputs
            bool valid = true;
            // Trimmed values are validated and written, while CheckControlBarChanges compares the
            // untrimmed box text.
            string name = txtName.Text.Trim();
            string displayName = txtDisplayName.Text.Trim();
            string path = txtPath.Text.Trim();
            // The else-if chain stops at the first failing field, so only one message appears per
            // attempt.
            if (!Validation.IsValidName(name))
            {
                valid = false;
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_NAME"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (!Validation.IsValidDisplayName(displayName))
            {
                valid = false;
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_DISPLAY_NAME"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (!Validation.IsValidFilePath(path))
            {
                valid = false;
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_PATH"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // ConfirmSave is only reached when all three fields pass. confirm is false when the
            // user already chose Yes in the change handler, so the user is not asked twice.
            if (valid && (!confirm || Utility.ConfirmSave(this, name)))
            {
                //Update context in nav panel
                try
                {
                    // contextToSave is the bar's name before the edit, so the element can still be
                    // found when the name box holds a new name.
                    UpdateControlBar(contextToSave, name, displayName, path);
                }
                catch
                {
                    // UpdateControlBar has already shown its own error before rethrowing, so a
                    // failure just becomes false here and the caller keeps the form or the
                    // selection as it was.
                    return false;
                }
                // Contexts are reloaded only after the file was written without an exception.
                _navPanelContexts.Reload();
                return true;
            }
            return false;
        }

        //Display attributes when selecting a new control bar
        private void lstControlBars_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_ignoreSelectedIndexChanged)
            {
                _ignoreSelectedIndexChanged = true;
                //Check for changes in current control bar
                int currentListIndex = _selectedIndex;
                _selectedIndex = lstControlBars.SelectedIndex;
                // currentListIndex is the bar being left; its file values are compared with the
                // boxes, which still hold that bar's edits.
                bool hasChanges = CheckControlBarChanges(GetControlBarNameByIndex(currentListIndex), txtName.Text, txtDisplayName.Text, txtPath.Text);

                if (hasChanges)
                {
                    //Save changes to current control bar?
                    DialogResult result = Utility.ConfirmUnsavedChanges(this, Localize.GetString("STR_RC_CHANGES_TO_CONTROL_BAR"));

                    if (result == DialogResult.Yes)
                    {
                        // No second confirmation is shown, because the user just answered Yes.
                        bool saved = SaveControlBar(GetControlBarNameByIndex(currentListIndex), false);
                        if (saved)
                        {
                            //Update index
                            lstControlBars.Items[currentListIndex] = new KeyValuePair<string, string>(txtDisplayName.Text.Trim(), txtName.Text.Trim());
                            DisplayAttributes(GetControlBarNameByIndex(_selectedIndex));
                        }
                        else
                        {
                            // On a failed save the list goes back to the old bar, and the boxes
                            // keep the unsaved edits; the raised flag keeps this reset from
                            // re-entering the handler.
                            _selectedIndex = currentListIndex;
                            lstControlBars.SelectedIndex = currentListIndex;
                        }
                    }
                    else if (result == DialogResult.No)
                    {
                        //List attributes of selected control bar
                        DisplayAttributes(GetControlBarNameByIndex(_selectedIndex));
                    }
                    else
                    {
                        //Go back to previous control bar that was not saved but still contains changes
                        _selectedIndex = currentListIndex;
                        // Any answer other than Yes or No keeps the user on the edited bar without
                        // saving.
                        lstControlBars.SelectedIndex = currentListIndex;
                    }
                }
                else
                {
                    //List attributes of selected control 
                    DisplayAttributes(GetControlBarNameByIndex(_selectedIndex));
                }
                // Cleared last, so every SelectedIndex change made above is ignored by the
                // handler.
                _ignoreSelectedIndexChanged = false;
            }
        }

        private string GetControlBarNameByIndex(int index)
        {
            // Unboxing cast; it relies on every item being a KeyValuePair<string, string>, as the
            // constructor and handler add them.
            KeyValuePair<string, string> kp = (KeyValuePair<string, string>)lstControlBars.Items[index];
            return kp.Value;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Saves under the shown bar's name from the list, with a confirmation; the form closes
            // only when the save succeeds.
            bool result = SaveControlBar(GetControlBarNameByIndex(_selectedIndex), true);
            if (result)
            {
                Close();
            }
        }

        private void btnPathBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = false;
                dialog.CheckFileExists = true;
                dialog.InitialDirectory = _pathDir;
                DialogResult result = dialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    string filePath = dialog.FileName;
                    // The prefix test is culture-sensitive. Remove drops the folder plus one
                    // separator, e.g. folder "C:\Site" and file "C:\Site\bars\top.ascx" give
                    // "bars\top.ascx".
                    if (filePath.StartsWith(_pathDir, StringComparison.CurrentCulture))
                    {
                        txtPath.Text = filePath.Remove(0, _pathDir.Length + 1);
                    }
                    else
                    {
                        MessageBox.Show(Localize.GetString("STR_RC_PATH_MUST_BE_WITHIN", _pathDir), Localize.GetString("STR_RC_INVALIDFILEPATH"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        //Returns control bar attribute.
        private string GetControlBarAttribute(string controlBar, string attribute)
        {
            // Stays empty when no bar element or no matching child is found.
            string name = string.Empty;
            XmlNode node = GetNavPanelNode(controlBar);
            if (node != null)
            {
                for (int j = 0; j < node.ChildNodes.Count; j++)
                {
                    XmlNode childnode = node.ChildNodes[j];
                    // Child names are matched case-insensitively, and the first match wins.
                    if (string.Compare(childnode.Name, attribute, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        name = childnode.InnerText;
                        break;
                    }
                }
            }

            return name;
        }

        //Check for changes in current control bar
        private bool CheckControlBarChanges(string controlBar, string name, string displayName, string path)
        {
            // The stored values are read from the file, not from the list, so they reflect the
            // latest save.
            string currentControlBarName = GetControlBarAttribute(controlBar, "displayName");
            string currentControlBarPath = GetControlBarAttribute(controlBar, "path");

            // Name and path compare ordinally, so a case-only change such as "Bar1" to "bar1"
            // counts as a change. The display name uses a culture-sensitive compare.
            if ((string.Compare(controlBar, name, StringComparison.Ordinal) != 0)
               || (string.Compare(currentControlBarName, displayName, StringComparison.CurrentCulture) != 0)
               || (string.Compare(currentControlBarPath, path, StringComparison.Ordinal) != 0))
            {
                return true;
            }
            return false;
        }

        //Updates the XML node for the corresponding context and control bar or adds new control bar to context.
        private void UpdateControlBar(string controlBar, string name, string displayName, string path)
        {
            bool valueFound = false;
            XmlDocument xDoc = new XmlDocument();

            try
            {
                // The file is read fresh each time, so values saved earlier in this session are
                // included.
                using (XmlReader reader = XmlReader.Create(_webConfigPath))
                {
                    xDoc.Load(reader);
                }

                XmlNode section = xDoc.SelectSingleNode("configuration/NavigationPanel");
                XmlNodeList nodeList = xDoc.GetElementsByTagName("NavigationPanel");

                // Only the first NavigationPanel element in document order is searched.
                // GetElementsByTagName finds it at any depth.
                if (nodeList.Count > 0)
                {
                    nodeList = nodeList[0].ChildNodes;
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        // Only Context children are scanned; each child of a Context is a bar
                        // element whose own children hold name, displayName and path.
                        if (string.Compare(nodeList[i].Name, "Context", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            for (int j = 0; j < nodeList[i].ChildNodes.Count; j++)
                            {
                                // Once a bar has matched, the remaining bars of this context are
                                // skipped.
                                if (valueFound)
                                {
                                    break;
                                }

                                XmlNode node = nodeList[i].ChildNodes[j];
                                for (int k = 0; k < node.ChildNodes.Count; k++)
                                {
                                    XmlNode childnode = node.ChildNodes[k];

                                    //Check for original name because the text may have been updated
                                    if (!valueFound && (string.Compare(childnode.Name, "name", StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(childnode.InnerText, controlBar, StringComparison.OrdinalIgnoreCase) == 0))
                                    {
                                        valueFound = true;
                                        // The value is wrapped in CDATA, so characters such as <
                                        // or & need no escaping in InnerXml.
                                        childnode.InnerXml = "<![CDATA[" + name + "]]>";
                                    }
                                    else if (string.Compare(childnode.Name, "displayName", StringComparison.OrdinalIgnoreCase) == 0 && valueFound)
                                    {
                                        childnode.InnerXml = "<![CDATA[" + displayName + "]]>";
                                    }
                                    else if (string.Compare(childnode.Name, "path", StringComparison.OrdinalIgnoreCase) == 0 && valueFound)
                                    {
                                        childnode.InnerXml = "<![CDATA[" + path + "]]>";
                                    }

                                }
                            }

                        }
                    }

                    // The file is written only when a bar matched. With no match, the method
                    // returns normally, so SaveControlBar still reports success.
                    if (valueFound)
                    {
                        xDoc.Save(_webConfigPath);
                    }

                }
            }
            catch
            {
                // The message is shown here, and the rethrow lets SaveControlBar return false.
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_EDITING_NAVPANEL_SECTION"),
                    Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                throw;
            }
        }

        /// <summary>
        /// Loads the file and returns the bar element whose name child matches nodeName
        /// case-insensitively, or null. The break leaves only the innermost loop, so a later
        /// matching bar replaces an earlier one.
        /// </summary>
        private XmlNode GetNavPanelNode(string nodeName)
        {
            XmlDocument xDoc = new XmlDocument();
            XmlNode node = null;

            try
            {
                using (XmlReader reader = XmlReader.Create(_webConfigPath))
                {
                    xDoc.Load(reader);
                }

                XmlNode section = xDoc.SelectSingleNode("configuration/NavigationPanel");
                XmlNodeList sectionList = xDoc.GetElementsByTagName("NavigationPanel");

                if (sectionList.Count > 0)
                {
                    sectionList = sectionList[0].ChildNodes;
                    for (int i = 0; i < sectionList.Count; i++)
                    {
                        if (string.Compare(sectionList[i].Name, "Context", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            for (int j = 0; j < sectionList[i].ChildNodes.Count; j++)
                            {
                                XmlNode tempNode = sectionList[i].ChildNodes[j];
                                for (int k = 0; k < tempNode.ChildNodes.Count; k++)
                                {
                                    XmlNode childnode = tempNode.ChildNodes[k];

                                    if (string.Compare(childnode.Name, "name", StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(childnode.InnerText, nodeName, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        node = tempNode;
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
                // Load and search errors are shown and then swallowed, so callers get null and
                // GetControlBarAttribute yields empty strings.
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_READING_NAVPANEL_SECTION"),
                    Localize.GetString("STR_RC_ERROR_READING_CONTEXTS_CONTROLBARS"),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return node;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit Dispose, not on finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Windows Form Designer generated code
    }
}
