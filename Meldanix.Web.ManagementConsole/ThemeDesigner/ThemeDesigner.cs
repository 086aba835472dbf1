using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Configuration;
using System.Drawing;
using Meldanix.Localization;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    /// <summary>
    /// Modal editor for stylesheet themes. One theme is selected at a time, and `_changesMade`
    /// guards every action that would discard it. Each action goes through `PromptToSaveChanges`,
    /// and `true` from that call means abort.
    /// </summary>
    public class ThemeDesigner : Form
    {
        /// <summary>
        /// The default theme file names are resolved against `_resourcesPath` in
        /// `LoadDefaultTheme`, so they must stay bare file names.
        /// </summary>
        private const string DEFAULT_THEME_PATH_CONTROL = "Default_Theme_ControlTemplate.css";
        private const string DEFAULT_THEME_PATH_DATASOURCE = "Default_Theme_DatasourceTemplate.css";

        private const string CONTROL_TEMPLATE_XML_BASIC = "ThemeDesigner\\XMLTemplates\\ControlTemplateBasic.xml";
        private const string CONTROL_TEMPLATE_XML_ADVANCED = "ThemeDesigner\\XMLTemplates\\ControlTemplateAdvanced.xml";
        private const string DATASOURCE_TEMPLATE_XML_BASIC = "ThemeDesigner\\XMLTemplates\\DatasourceTemplateBasic.xml";
        private const string DATASOURCE_TEMPLATE_XML_ADVANCED = "ThemeDesigner\\XMLTemplates\\DatasourceTemplateAdvanced.xml";

        /// <summary>
        /// Layout constants shared by `CreateStyleFields` and the `Add*ThemePart` methods. The
        /// second row of a border or font part is aligned by arithmetic on these values, so
        /// changing one shifts the columns.
        /// </summary>
        private const int SPACING = 16;
        private const int CONTROL_XPOS = 8;
        private const int CONTROL_HEIGHT = 17; 
        private const int LABEL_WIDTH = 150;
        private const int TEXTBOX_WIDTH = 135;
        private const int COMBOBOX_WIDTH = 55;

        private Button btnClose;
        private Label lblTheme;
        private Button btnReset;
        private Button btnLoad;
        private Panel themePanel;
        private GroupBox grpThemePart;
        private Button btnSave;
        private Label lblGenerating;
        private System.Windows.Forms.WebBrowser previewBrowser;
        private GroupBox grpPreview;
        private RadioButton radioControlTemplate;
        private RadioButton radioDatasourceTemplate;
        private GroupBox grpTemplateType;
        private ComboBox cbTheme;
        private Button btnNew;
        private Label lblName;
        private TextBox txtName;
        private Button btnDuplicate;
        private RadioButton radioBasic;
        private RadioButton radioAdvanced;
        private GroupBox grpMode;

        private XmlEditor _xmleditor = null;
        private PreviewGenerator _previewGen = null;

        private string _virtualDirectory = String.Empty;
        private string _resourcesPath = String.Empty;

        /// <summary>
        /// Set by any edit to the name or a style field. Cleared only after a save, a discard or a
        /// load.
        /// </summary>
        private bool _changesMade = false; //flag to track if changes have been made since saving last theme
        private bool _advancedMode = false;
        private TemplateType _template = TemplateType.ControlTemplate;

        /// <summary>
        /// Kept separately from `cbTheme.SelectedItem` so that a cancelled combo change can restore
        /// the previous selection.
        /// </summary>
        private ThemeDropDownItem selectedTheme = null; //track selected dropdown item for changes made
        private List<ThemePart> themePartList = null;
        /// <summary>
        /// Maps every combo box created in `CreateStyleFields` to its theme part.
        /// `CheckForValidTheme` indexes this map with every combo box found on the panel, so any
        /// combo box added there must also be added here.
        /// </summary>
        private Dictionary<ComboBox, ThemePart> themeDictionary = null;

        //only used to dynamically create controls for the page
        private GroupBox partGroup = null;
        private Label partLabel = null;
        private TextBox partField = null;
        private ComboBox partDropDown = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ThemeDesigner(XmlEditor editor)
        {
            InitializeComponent();
            // Runs after `InitializeComponent`, because it checks radio buttons that must already
            // exist.
            LoadConfigurationSettings();

            _xmleditor = editor;
            // The whole path is lower-cased before "web.config" is stripped, so the folder and
            // resources paths are lower-case too. For example, "C:\Site\Web.config" becomes
            // "c:\site\" and the resources path becomes "c:\site\resources". Every occurrence of
            // "web.config" in the path is removed.
            _virtualDirectory = _xmleditor.WebConfigPath.ToLower().Replace("web.config", string.Empty);
            _resourcesPath = _virtualDirectory + "resources";

            _previewGen = new PreviewGenerator(previewBrowser, _virtualDirectory);
        }

        #region Event Handlers

        /// <summary>
        /// Handler for form load event, initializes localized strings and loads
        /// themes into dropdown menu
        /// </summary>
        private void ThemeDesigner_Load(object sender, EventArgs e)
        {
            LocalizeStrings();

            themePanel.Click += new EventHandler(themePanel_Click);

            cbTheme.Items.Clear();
            List<ThemeDropDownItem> allThemes = ThemeFileIO.GetAllExistingThemes(_resourcesPath);
            cbTheme.Items.AddRange(allThemes.ToArray());
        }

        /// <summary>
        /// Handler for form unloaded, used to cleanup the generated preview files
        /// </summary>
        private void ThemeDesigner_Unload(object sender, FormClosedEventArgs e)
        {
            // The part fields hold only the last control created, so earlier dynamic controls are
            // not reached here.
            _previewGen.CleanupPreviewFiles();

            if (partGroup != null) { partGroup.Dispose(); partGroup = null; }
            if (partLabel != null) { partLabel.Dispose(); partLabel = null; }
            if (partField != null) { partField.Dispose(); partField = null; }
            if (partDropDown != null) { partDropDown.Dispose(); partDropDown = null; }
        }

        /// <summary>
        /// Handler for form closing event, prompts the user to save changes before closing
        /// if they exist
        /// </summary>
        private void ThemeDesigner_FormClosing(object sender, FormClosingEventArgs e)
        {
            // `true` means the user cancelled, or the save failed or was invalid, so the form
            // stays open.
            bool cancelEvent = PromptToSaveChanges();

            if (cancelEvent) { e.Cancel = true; }
        }

        /// <summary>
        /// Handler for theme panel click event, makes sure when panel is clicked 
        /// that any fields in group box are not immediately focused
        /// </summary>
        private void themePanel_Click(object sender, EventArgs e)
        {
            themePanel.Focus();
        }

        #endregion

        #region Designer Form Methods

        /// <summary>
        /// Localize all the display strings on the form based on current UI language
        /// </summary>
        private void LocalizeStrings()
        {
            this.Text = Localize.GetString("STR_RC_PAVTHEME_DESIGNER");

            //control defaults
            this.lblTheme.Text = Localize.GetString("STR_RC_THEME");
            this.lblName.Text = Localize.GetString("STR_RC_NAME");
            this.grpMode.Text = Localize.GetString("STR_RC_THEME_DESIGNER_MODE");
            this.radioBasic.Text = Localize.GetString("STR_RC_THEME_DESIGNER_BASIC_MODE");
            this.radioAdvanced.Text = Localize.GetString("STR_RC_THEME_DESIGNER_ADVANCED_MODE");
            this.grpTemplateType.Text = Localize.GetString("STR_RC_TEMPLATE_TYPE");
            this.grpThemePart.Text = Localize.GetString("STR_RC_THEME_PART");
            this.grpPreview.Text = Localize.GetString("STR_RC_PREVIEW");

            //buttons
            this.btnNew.Text = "&" + Localize.GetString("STR_RC_NEW");
            this.btnDuplicate.Text = "&" + Localize.GetString("STR_RC_DUPLICATE");
            this.btnSave.Text = "&" + Localize.GetString("STR_RC_SAVE");
            this.btnClose.Text = "&" + Localize.GetString("STR_RC_CLOSE");
            this.btnLoad.Text = Localize.GetString("STR_RC_LOAD");
            this.btnReset.Text = Localize.GetString("STR_RC_LOAD_DEFAULT");

            //label strings
            this.lblGenerating.Text = Localize.GetString("STR_RC_THEME_DESIGNER_GENERATING_PREVIEW");
        }

        /// <summary>
        /// Reads in the mode and template specified in the Management Console configuration file
        /// </summary>
        private void LoadConfigurationSettings()
        {
            string advancedMode = ConfigurationManager.AppSettings["ThemeDesignerAdvancedMode"];
            // `TryParse` writes `false` to `_advancedMode` when parsing fails. In that case the
            // designer default, Basic, stays checked.
            if (!string.IsNullOrEmpty(advancedMode) && Boolean.TryParse(advancedMode, out _advancedMode))
            {
                if (_advancedMode) { this.radioAdvanced.Checked = true; }
            }

            string template = ConfigurationManager.AppSettings["ThemeDesignerTemplate"];
            if (!string.IsNullOrEmpty(template))
            {
                // The stored value has the form "<TemplateType>.aspx", as written by
                // `SaveSelectedTemplate`. The match ignores case. Any other non-empty value falls
                // back to the control template.
                if (string.Equals(template, TemplateType.DatasourceTemplate.ToString() + ".aspx", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.radioDatasourceTemplate.Checked = true;
                    _template = TemplateType.DatasourceTemplate;
                }
                else
                {
                    this.radioControlTemplate.Checked = true;
                    _template = TemplateType.ControlTemplate;
                }
            }
        }

        /// <summary>
        /// Generates a new example HTML page reflecting the selected template and theme
        /// </summary>
        private void GeneratePreview()
        {
            this.lblGenerating.Visible = true;
            this.previewBrowser.Visible = false;
            this.themePanel.Visible = false;
            // Pumps messages so the "generating" label paints before the preview generation blocks
            // the UI thread.
            System.Windows.Forms.Application.DoEvents();

            _previewGen.InitializeWebBrowserControl(_template, themePartList);

            themePanel.Visible = true;
            previewBrowser.Visible = true;
            lblGenerating.Visible = false;
        }

        #endregion

        #region Button Control Methods

        /// <summary>
        /// Closes the designer
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Prompts user to save changes, if they exist. Then discards the changes made
        /// to the current theme and creates a brand new one from the default theme file
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            // The method continues only when the prompt was not cancelled. The name of the local
            // does not match that meaning.
            bool validTheme = PromptToSaveChanges();
            if (!validTheme)
            {
                // `true` keeps `LoadDefaultTheme` from selecting the loaded file's entry, so the
                // default file is not selected as the edited theme.
                this.LoadDefaultTheme(true);
                // Setting the name raises `txtName_TextChanged`, which marks the theme dirty. The
                // flag is reset afterwards so an untouched new theme does not prompt.
                txtName.Text = Localize.GetString("STR_RC_PAV_NEW_THEME");
                // An empty path marks the item as unsaved, so `RemoveUnsavedTheme` can later drop
                // it.
                ThemeDropDownItem newTheme = new ThemeDropDownItem(txtName.Text, String.Empty, this._template);
                this.SelectTheme(newTheme);
                _changesMade = false;
            }
        }

        /// <summary>
        /// Prompts user to save changes, if they exist. Then makes a duplicate of the
        /// selected theme (with the changes made) to "Save As" a new file.
        /// </summary>
        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            bool validTheme = PromptToSaveChanges();
            if (!validTheme)
            {
                this.Cursor = Cursors.WaitCursor;
                // Appends a localized suffix to the current name. For example, "Blue" becomes
                // "Blue (Copy)" when the noun is "Copy". The current style values carry over
                // unchanged.
                txtName.Text += String.Format(" ({0})", Localize.GetString("STR_RC_COPY_NOUN"));
                ThemeDropDownItem duplicateTheme = new ThemeDropDownItem(txtName.Text, String.Empty, this._template);
                this.SelectTheme(duplicateTheme);

                // The copy has no file yet, so its template type can still be changed, and it
                // cannot be duplicated again until it is saved.
                this.radioControlTemplate.Enabled = true;
                this.radioDatasourceTemplate.Enabled = true;
                this.btnDuplicate.Enabled = false;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves the current theme based on the current template settings. 
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            bool themeValid = CheckForValidTheme();
            if (themeValid) 
            {
                string name = txtName.Text.Trim();
                string path = String.Empty;
                // The save reads the live panel controls and their mapping. The fields must
                // therefore still reflect the current theme at this point.
                bool saveSuccessful = ThemeFileIO.SaveTheme(name, this._template, this._resourcesPath, this.GetAllControlsFromGroupBoxes(), this.themeDictionary, out path);                
                if (saveSuccessful)
                {
                    this.UpdateSavedTheme(name, this._template, path);
                }
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Handler for the "Load" button, prompts any user changes are saved, then
        /// examines other existing css files to load an existing theme into the designer
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            bool validTheme = PromptToSaveChanges();
            if (!validTheme)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.Multiselect = false;
                    dialog.CheckFileExists = true;
                    dialog.AddExtension = true;
                    dialog.DefaultExt = ".css";
                    dialog.Filter = "CSS Stylesheets (*.css)|*.css";
                    dialog.InitialDirectory = _resourcesPath;

                    DialogResult result = dialog.ShowDialog();
                    if (result == DialogResult.OK) 
                    { 
                        this.Cursor = Cursors.WaitCursor;
                        string fileName = dialog.FileName;
                        // The template type comes from the file itself and overrides the radio
                        // selection. If no type is returned, nothing is loaded.
                        TemplateType? templateType = ThemeFileIO.GetFileTemplateType(fileName);
                        if (templateType.HasValue)
                        {
                            _template = templateType.Value;
                            if (_template == TemplateType.ControlTemplate) { radioControlTemplate.Checked = true; }
                            else if (_template == TemplateType.DatasourceTemplate) { radioDatasourceTemplate.Checked = true; }

                            // The part list must match the file's template before `LoadTheme`
                            // fills it.
                            LoadThemeParts();

                            // Remove new theme created with New button, if it is still in the dropdown.
                            this.RemoveUnsavedTheme();

                            ThemeDropDownItem loadedTheme = ThemeFileIO.LoadTheme(fileName, themePartList);
                            if (loadedTheme != null)
                            {
                                UpdateThemeFromLoadedFile(loadedTheme, false);
                            }
                        }
                        this.Cursor = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Prompts user to save changes, if they exist, then loads either the Default Control Template style
        /// or the Default Datasource Template style, depending on the currently selected Template designation.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            bool validTheme = PromptToSaveChanges();
            if (!validTheme)
            {
                // Reloading raises text-changed events that set the dirty flag, so the flag is
                // cleared after the load.
                LoadDefaultTheme(false);
                _changesMade = false;
            }
        }

        /// <summary>
        /// Prompts user to save the changes made to the current theme
        /// </summary>
        /// <returns>True if the function should be aborted as a result of the user cancelling changes</returns>
        private bool PromptToSaveChanges()
        {
            bool cancelEvent = false;
            // When nothing changed, this returns `false` without asking.
            if(this._changesMade == true)
            {
                DialogResult result = MessageBox.Show(Localize.GetString("STR_RC_SAVE_CHANGES_TO_THEME"), Localize.GetString("STR_RC_SAVECHANGES"), 
                                                      MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    this.Cursor = Cursors.WaitCursor;
                    bool themeValid = CheckForValidTheme();
                    if (themeValid)
                    {
                        string name = txtName.Text.Trim();
                        string path = String.Empty;
                        bool saveSuccessful = ThemeFileIO.SaveTheme(name, this._template, this._resourcesPath, this.GetAllControlsFromGroupBoxes(), this.themeDictionary, out path);
                        if (saveSuccessful)
                        {
                            this.UpdateSavedTheme(name, this._template, path);
                        }
                        else
                        {
                            // If wasn't able to save the theme, then the method should be aborted to give user opportunity to correct issue
                            cancelEvent = true;
                        }
                    }
                    else
                    {
                        cancelEvent = true;
                    }
                    this.Cursor = Cursors.Default;
                }
                else if (result == DialogResult.No)
                {
                    // Discarding the changes clears the flag so the caller's later reload does not
                    // prompt again.
                    this._changesMade = false;
                }
                else if (result == DialogResult.Cancel)
                {
                    cancelEvent = true;
                }
            }
            return cancelEvent;
        }

        /// <summary>
        /// Validates the theme name and all the entered field values in the theme
        /// </summary>
        /// <returns>True if the theme has a unique name and all field values are valid</returns>
        private bool CheckForValidTheme()
        {
            bool themeValid = false;
            string name = txtName.Text.Trim();
            // The name is trimmed first, so a name of only spaces counts as missing.
            if (String.IsNullOrEmpty(name))
            {
                MessageBox.Show(Localize.GetString("STR_RC_ENTER_THEME_NAME"), Localize.GetString("STR_RC_MISSING_VALUE"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (CheckForDuplicateThemeName(name))
            {
                MessageBox.Show(Localize.GetString("STR_RC_PAV_THEMEDUPLICATENAMEERROR"), Localize.GetString("STR_RC_PAV_DUPLICATE_THEME"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Check if there are any field values that are still invalid (yellow)
                themeValid = true;
                List<Control> controlsList = this.GetAllControlsFromGroupBoxes();
                foreach (Control control in controlsList)
                {
                    ComboBox cb = control as ComboBox;
                    if (cb != null)
                    {
                        // This throws if a combo box on the panel is missing from
                        // `themeDictionary`. `AddColorThemePart`, `AddBorderThemePart` and
                        // `AddFontThemePart` always register the combo boxes they create.
                        ThemePart value = themeDictionary[cb];
                        if (value != null && value.TextField != null)
                        {
                            if (value.TextField.BackColor == Color.Yellow)
                            {
                                MessageBox.Show(Localize.GetString("STR_RC_PAV_THEME_DESIGNER_INVALID_FIELD"), 
                                                Localize.GetString("STR_RC_INVALID_VALUE"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                themeValid = false;
                                break;
                            }
                        }
                    }
                }
            }
            return themeValid;
        }

        /// <summary>
        /// Checks whether another theme in the dropdown has the same name and template type
        /// </summary>
        /// <param name="name">Theme name to check</param>
        /// <returns>True if a different theme with the same name and template type exists</returns>
        private bool CheckForDuplicateThemeName(string name)
        {
            bool duplicateFound = false;
            foreach (ThemeDropDownItem item in cbTheme.Items)
            {
                // The tracked theme's entry is skipped so a theme can be saved under its own name.
                // The name match is case-sensitive and applies only within the same template type.
                if (!item.Equals(selectedTheme) && item.ThemeName.Equals(name) && item.TemplateType == this._template)
                {
                    duplicateFound = true;
                    break;
                }
            }
            return duplicateFound;
        }

        /// <summary>
        /// Loads the default Theme style for the currently selected Template into the designer.
        /// </summary>
        private void LoadDefaultTheme(bool newTheme)
        {
            this.Cursor = Cursors.WaitCursor;

            // Remove new theme created with New button, if it is still in the dropdown.
            this.RemoveUnsavedTheme();

            // Load Default for currently select template
            StringBuilder fileName = new StringBuilder();
            fileName.Append(_resourcesPath);
            fileName.Append("\\");
            if (_template == TemplateType.ControlTemplate) { fileName.Append(DEFAULT_THEME_PATH_CONTROL); }
            else { fileName.Append(DEFAULT_THEME_PATH_DATASOURCE); }

            // The part list must be reloaded for the current template and mode before `LoadTheme`
            // fills it.
            LoadThemeParts();
            ThemeDropDownItem loadedTheme = ThemeFileIO.LoadTheme(fileName.ToString(), themePartList);
            if (loadedTheme != null)
            {
                UpdateThemeFromLoadedFile(loadedTheme, newTheme);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// If the loadedTheme is not a new theme, selects it in the dropdown list and 
        /// updates the theme name. Regenerates the preview html and recreates the style
        /// fields, then adjusts the buttons to the correct state
        /// </summary>
        private void UpdateThemeFromLoadedFile(ThemeDropDownItem loadedTheme, bool newTheme)
        {
            if (loadedTheme != null)
            {
                if (!newTheme)
                {
                    this.SelectTheme(loadedTheme);
                    txtName.Text = loadedTheme.ThemeName;
                }
                // The preview is built from `themePartList` and the fields are rebuilt from it, so
                // both must follow the load.
                this.GeneratePreview();
                this.CreateStyleFields();

                // A new theme has no file yet, so its template can still change. A theme loaded
                // from a file keeps the file's template.
                if (newTheme)
                {
                    this.radioControlTemplate.Enabled = true;
                    this.radioDatasourceTemplate.Enabled = true;
                    this.btnDuplicate.Enabled = false;
                }
                else
                {
                    // Newly loaded themes should always be the same template designation
                    this.radioControlTemplate.Enabled = false;
                    this.radioDatasourceTemplate.Enabled = false;
                    this.btnDuplicate.Enabled = true;
                }
                // Persists the template radio state to the configuration so the next session opens
                // with it.
                this.SaveSelectedTemplate();
            }
            // Cleared even when `loadedTheme` is null.
            _changesMade = false;
        }

        /// <summary>
        /// Updates the selected theme in the dropdown to reflect the saved theme values
        /// </summary>
        /// <param name="name">Name of the saved theme</param>
        /// <param name="template">Template type of the saved theme</param>
        /// <param name="path">Path of the saved theme file</param>
        private void UpdateSavedTheme(string name, TemplateType template, string path)
        {
            // The tracked theme's entry is found by value, so it is removed before the theme
            // changes. The combo box may show another entry, picked in the dropdown.
            object shownItem = cbTheme.SelectedIndex == cbTheme.Items.IndexOf(selectedTheme) ? null : cbTheme.SelectedItem;
            cbTheme.Items.Remove(selectedTheme);
            selectedTheme.ThemeName = name;
            selectedTheme.TemplateType = template;
            selectedTheme.Path = path;

            // The item is re-added so the sorted combo box re-sorts it and shows the new name.
            // `SelectTheme` re-adds it because it is no longer contained.
            SelectTheme(selectedTheme);
            if (shownItem != null)
            {
                cbTheme.SelectedIndexChanged -= new EventHandler(cbTheme_SelectedIndexChanged);
                cbTheme.SelectedItem = shownItem;
                cbTheme.SelectedIndexChanged += new EventHandler(cbTheme_SelectedIndexChanged);
            }

            // A saved theme has a file, so its template is fixed and Duplicate becomes available.
            radioControlTemplate.Enabled = false;
            radioDatasourceTemplate.Enabled = false;
            btnDuplicate.Enabled = true;

            this._changesMade = false;
        }

        #endregion

        #region Mode or Template Change

        /// <summary>
        /// Checks if there are any changes made to the mode selection before changing the view and
        /// copying any cached values to the new view. Prompts user if change should be made if attempting
        /// to view basic mode from advanced mode (values will be lost from not switching over)
        /// </summary>
        private void radioMode_Click(object sender, EventArgs e)
        {
            bool abortEvent = false;
            if (this.themePartList != null)
            {
                // `_advancedMode` still holds the mode in effect before this click, because
                // `SaveSelectedMode` has not run yet. `true` therefore means the user is leaving
                // advanced mode, where values without a basic counterpart are lost.
                if (this._advancedMode)  // changed from advanced to basic mode so need to prompt user
                {
                    DialogResult result = MessageBox.Show(Localize.GetString("STR_RC_THEME_DESIGNER_BASIC_MODE_PROMPT"), 
                                          Localize.GetString("STR_RC_THEME_DESIGNER_CHANGE_MODE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.No)
                    {
                        abortEvent = true;
                        // Re-checks Advanced to undo the radio change the click already made.
                        this.radioAdvanced.Checked = true;
                    }
                }
            }

            if (!abortEvent)
            {
                this.SaveSelectedMode();
                if (this.themePartList != null) 
                { 
                    // A mode change always copies the current values into the new part list.
                    this.UpdateThemeAndPreviewPanels(false, true); 
                }
            }
        }

        /// <summary>
        /// Saves the selected template and updates the view for the new template
        /// </summary>
        private void radioTemplate_Click(object sender, EventArgs e)
        {
            this.SaveSelectedTemplate();
            if (this.themePartList != null)
            {
                // A template change copies values only when there are unsaved edits.
                this.UpdateThemeAndPreviewPanels(true, this._changesMade);
            }
        }

        /// <summary>
        /// Saves the selected mode to the configuration file so any selections are retained
        /// </summary>
        private void SaveSelectedMode()
        {
            if (this.radioBasic.Checked)
            {
                _advancedMode = false;
                // The mode is stored as a lower-case boolean string, which
                // `LoadConfigurationSettings` reads back with `Boolean.TryParse`.
                _xmleditor.EditAppConfig("ThemeDesignerAdvancedMode", "false");
            }
            else
            {
                _advancedMode = true;
                _xmleditor.EditAppConfig("ThemeDesignerAdvancedMode", "true");
            }
        }

        /// <summary>
        /// Saves the selected template type to the configuration file so any selections are retained
        /// </summary>
        private void SaveSelectedTemplate()
        {
            if (this.radioDatasourceTemplate.Checked)
            {
                _xmleditor.EditAppConfig("ThemeDesignerTemplate", TemplateType.DatasourceTemplate.ToString() + ".aspx");
            }
            else
            {
                _xmleditor.EditAppConfig("ThemeDesignerTemplate", TemplateType.ControlTemplate.ToString() + ".aspx");
            }
        }

        /// <summary>
        /// Resets the control panel to show a new view based on the selected mode and template choices.
        /// Indicates if copyStyles needs to be performed for the new list of theme parts determined by
        /// the new mode/template, and recopies into the new theme part list the appropriate values. 
        /// Fields already changed and regenerates the preview HTML file.
        /// </summary>
        private void UpdateThemeAndPreviewPanels(bool templateChanged, bool copyStyles)
        {
            this.Cursor = Cursors.WaitCursor;
            // The current list is copied before `LoadThemeParts` replaces `themePartList`, because
            // `CopyStyleValues` reads the old values from this copy.
            List<ThemePart> oldThemePartList = new List<ThemePart>();
            oldThemePartList.AddRange(this.themePartList);

            if (this.radioControlTemplate.Checked)
            {
                _template = TemplateType.ControlTemplate;
            }
            else if (this.radioDatasourceTemplate.Checked)
            {
                _template = TemplateType.DatasourceTemplate;
            }

            // This must follow the `_template` update above, because `LoadThemeParts` chooses the
            // XML file from it.
            this.LoadThemeParts();
            if (templateChanged)
            {
                ThemeDropDownItem selectedItem = this.cbTheme.SelectedItem as ThemeDropDownItem;
                if (selectedItem != null && selectedItem.TemplateType != this._template)
                {
                    selectedItem.TemplateType = this._template;
                    int index = this.cbTheme.SelectedIndex;
                    // The mutated item is removed and re-inserted so the combo box refreshes its
                    // displayed text. Selection events are suppressed by `SelectTheme`.
                    this.cbTheme.Items.RemoveAt(index);
                    this.cbTheme.Items.Insert(index, selectedItem);
                    this.SelectTheme(selectedItem);
                }
            }
            // The copy happens before the preview and fields are rebuilt, so both show the copied
            // values.
            if (copyStyles) { this.CopyStyleValues(oldThemePartList); }

            this.GeneratePreview();
            this.CreateStyleFields();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Copies the style values from previous mode or template selection into the new list
        /// </summary>
        /// <param name="oldThemePartList">List of old theme parts to be copied from into the new mode/template ones</param>
        private void CopyStyleValues(List<ThemePart> oldThemePartList)
        {
            foreach (ThemePart theme in oldThemePartList)
            {
                // The new part is matched by exact type first, then by the old part's `BasicPart`,
                // which maps an advanced part onto its basic equivalent. If several old parts map
                // to one new part, the last one in the list wins.
                ThemePart part = themePartList.Find(delegate(ThemePart t) { return (t.ThemePartType == theme.ThemePartType); });
                if (part == null && theme.BasicPart != null)
                {
                    part = themePartList.Find(delegate(ThemePart t) { return (t.ThemePartType == theme.BasicPart); });
                }
                if (part != null) { part.StyleValue = theme.StyleValue; }

                // Going from basic to advanced, each type in `AdvancedTypes` inherits the basic
                // part's value.
                foreach (ThemePartType advancedType in theme.AdvancedTypes)
                {
                    part = themePartList.Find(delegate(ThemePart t) { return (t.ThemePartType == advancedType); });
                    if (part != null) { part.StyleValue = theme.StyleValue; }
                }
            }
        }

        /// <summary>
        /// Sets the values entered in the text field into the themePartList by identifying the associated
        /// field with the theme part value. Will also validate changes by calling the ThemeValidator and
        /// updates the preview styles.
        /// </summary>
        private void textFieldChanged(object sender, EventArgs e)
        {
            // Any keystroke marks the theme dirty, including one that leaves the field invalid.
            this._changesMade = true;
            TextBox textField = sender as TextBox;
            if (textField != null)
            {
                string style = textField.Text.Trim();
                if (!String.IsNullOrEmpty(style))
                {
                    // Only the last space-separated token is checked. For example, "1px solid
                    // #FFF" yields "#FFF", whose length of 4 is less than 7, so the field is
                    // flagged. "#FFFFFF" has length 7 and passes. Values that are not hex colours
                    // are left to `ThemeValidator`.
                    string[] values = style.Split(new char[] { ' ' });
                    string lastItem = values[values.Length - 1];
                    if (lastItem.StartsWith("#") && lastItem.Length < 7)
                    {
                        // Flagged values are not stored in the part, so the preview keeps the last
                        // valid value.
                        textField.BackColor = Color.Yellow;
                    }
                    else
                    {
                        ThemePart theme = null;
                        // Strips the "txt" prefix added in `CreateThemePartTextBox`. The rest is
                        // matched to the part type ignoring case, so that naming scheme must stay
                        // in step.
                        string name = textField.Name.Remove(0, 3);
                        foreach (ThemePart si in themePartList)
                        {
                            if (si.ThemePartType.ToString().Equals(name, StringComparison.OrdinalIgnoreCase))
                            {
                                theme = si;
                                break;
                            }
                        }
                        if (theme != null)
                        {
                            // The value is stored and previewed only when the validator accepts
                            // it.
                            if (ThemeValidator.ValidateThemePart(this.themePanel, theme))
                            {
                                theme.StyleValue = style;
                                _previewGen.UpdatePreviewStyles(theme);
                            }
                        }
                    }
                }
                else
                {
                    // An empty or all-space field is flagged and not stored.
                    textField.BackColor = Color.Yellow;
                }
            }
        }
        #endregion

        #region ThemeDesigner Form Controls methods

        /// <summary>
        /// Method iterates through the list of ThemeParts and dynamically creates and positions
        /// labels, comboboxes, fonts, and colors. Group boxes are created for the container it
        /// will dynamically render.
        /// </summary>
        private void CreateStyleFields()
        {
            // The controls are cleared and a fresh dictionary is created so that no stale combo
            // box keys outlive their controls.
            themePanel.Controls.Clear(); //removes all existing controls
            this.themePanel.SuspendLayout(); // perform next iteration of control adding more efficiently
            themeDictionary = new Dictionary<ComboBox, ThemePart>();

            // Holds the y position, within the current group, returned by the last `Add*` call. It
            // is used to place the next top-level element below a group.
            int height = 0;

            partGroup = null;
            foreach (ThemePart part in themePartList)
            {
                int xpos = 0;  //initial x position for controls
                int ypos = 0;  //initial y position for controls

                // Positions are derived from the last control added to the panel. For example, if
                // the last element is a group at y=0 and the last part returned 50, the next y is
                // 50 + 17 + 0 + 16 = 83.
                if (themePanel.Controls.Count > 0)  //calculate new ypos location for panel
                {
                    Control last = themePanel.Controls[themePanel.Controls.Count - 1];
                    if(last is GroupBox) { ypos = height + (CONTROL_HEIGHT) + last.Location.Y + SPACING; }
                    else { ypos = last.Height + last.Location.Y + SPACING; }
                }

                partGroup = null;
                if (!String.IsNullOrEmpty(part.GroupName))
                {
                    // The search is non-recursive and by name, so parts that share a `GroupName`
                    // join one group even when they are not adjacent in the list.
                    Control[] controls = themePanel.Controls.Find(part.GroupName, false);
                    if (controls.Length > 0) { partGroup = controls[0] as GroupBox; }

                    if (partGroup == null)
                    {
                        // A new group starts its inner height at 0, so the next top-level position
                        // is measured from this group.
                        height = 0;
                        partGroup = new GroupBox();
                        partGroup.Click += new EventHandler(themePanel_Click);
                        partGroup.Name = part.GroupName;
                        partGroup.Font = new Font(themePanel.Font, FontStyle.Bold);
                        partGroup.Location = new Point(xpos, ypos);
                        partGroup.AutoSize = true;
                        partGroup.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                        // Right padding leaves room for the dropdown column. Font parts reduce it
                        // to 10.
                        partGroup.Padding = new Padding(0, 0, COMBOBOX_WIDTH, 0);
                        partGroup.Text = part.GroupName;

                        themePanel.Controls.Add(partGroup);
                    }

                    // The first row in a group sits at y = 17 + 16 = 33, below the group caption.
                    xpos = CONTROL_XPOS; ypos = CONTROL_HEIGHT;
                    if (partGroup.Controls.Count > 0)
                    {
                        Control last = partGroup.Controls[partGroup.Controls.Count - 1];
                        ypos = last.Height + last.Location.Y + SPACING;
                    }
                    else { ypos += SPACING; }
                }

                CreateThemePartLabel(part, xpos, ypos);
                // The text box starts at x = 8 + 150 + 8 = 166 in a group. The dropdown follows at
                // 166 + 135 + 4 = 305.
                xpos += (LABEL_WIDTH + CONTROL_XPOS);

                CreateThemePartTextBox(part, xpos, ypos);
                xpos += (TEXTBOX_WIDTH + CONTROL_XPOS / 2);

                // `Default` is treated as a colour property.
                if (part.CSS_Property == CSSPropertyName.Default || part.CSS_Property == CSSPropertyName.Color)
                {
                    height = AddColorThemePart(part, xpos, ypos);
                }
                else if (part.CSS_Property == CSSPropertyName.Border)
                {
                    height = AddBorderThemePart(part, xpos, ypos);
                }
                else if (part.CSS_Property == CSSPropertyName.Font)
                {
                    height = AddFontThemePart(part, xpos, ypos);
                }
            }

            // Layout was suspended above so the many additions are laid out once.
            this.themePanel.ResumeLayout();
        }
        #endregion

        #region New/Existing Theme Handling Methods

        /// <summary>
        /// Handler for combo box switching, first checks to make sure any changes are not lost
        /// before changing themes and resumes normal state
        /// </summary>
        private void cbTheme_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool saveResult = this.PromptToSaveChanges();
            if (saveResult)
            {
                // The handler is detached while the old item is restored, so the revert does not
                // prompt or load again.
                cbTheme.SelectedIndexChanged -= new EventHandler(cbTheme_SelectedIndexChanged);
                cbTheme.SelectedItem = selectedTheme;
                cbTheme.SelectedIndexChanged += new EventHandler(cbTheme_SelectedIndexChanged);
            }
            else
            {
                this.Cursor = Cursors.WaitCursor;
                // An abandoned New or Duplicate entry is dropped before the new selection is
                // loaded.
                this.RemoveUnsavedTheme(); //removes theme from dropdown if new theme was abandoned
                _changesMade = true;
                ThemeDropDownItem theme = cbTheme.SelectedItem as ThemeDropDownItem;
                // Items without a path are unsaved entries and have no file to load.
                if (theme != null && !string.IsNullOrEmpty(theme.Path))  //theme exists, load selected choice
                {
                    TemplateType? templateType = ThemeFileIO.GetFileTemplateType(theme.Path);
                    if (templateType.HasValue)
                    {
                        this._template = templateType.Value;
                        if (this._template == TemplateType.ControlTemplate) { radioControlTemplate.Checked = true; }
                        else if (this._template == TemplateType.DatasourceTemplate) { radioDatasourceTemplate.Checked = true; }

                        LoadThemeParts();
                        ThemeDropDownItem loadedTheme = ThemeFileIO.LoadTheme(theme.Path, themePartList);
                        if (loadedTheme != null)
                        {
                            UpdateThemeFromLoadedFile(loadedTheme, false);
                        }
                    }

                    // Entries loaded from a file have a fixed template and can be duplicated.
                    txtName.Enabled = true;
                    btnSave.Enabled = true;
                    btnDuplicate.Enabled = true;
                    radioControlTemplate.Enabled = false;
                    radioDatasourceTemplate.Enabled = false;
                    _changesMade = false;
                }
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Flags that changes have been made when the theme name is edited
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            this._changesMade = true;
        }

        /// <summary>
        /// Selects the given theme in the themes dropdown menu, adding it first if it is not
        /// already present, and enables the name field and save button.
        /// </summary>
        private void SelectTheme(ThemeDropDownItem theme)
        {
            // Adds the item only if the combo box does not already contain it, so repeated
            // selection does not duplicate entries.
            if (theme != null && !cbTheme.Items.Contains(theme))
            {
                cbTheme.Items.Add(theme);
            }

            // Programmatic selection must not trigger the save prompt or a reload, so the handler
            // is detached around it.
            cbTheme.SelectedIndexChanged -= new EventHandler(cbTheme_SelectedIndexChanged);
            cbTheme.SelectedItem = theme;
            cbTheme.SelectedIndexChanged += new EventHandler(cbTheme_SelectedIndexChanged);
            selectedTheme = theme;

            txtName.Enabled = true;
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Removes the selected theme from the dropdown if it was created with the New or
        /// Duplicate button and has not been saved
        /// </summary>
        private void RemoveUnsavedTheme()
        {
            // An empty path marks an item created by New or Duplicate that was never saved.
            if (selectedTheme != null && String.IsNullOrEmpty(selectedTheme.Path))
            {
                cbTheme.Items.Remove(selectedTheme);
            }
        }

        #endregion

        #region Generic Methods

        /// <summary>
        /// Loads the particular stylesheet theme parts based on the template and displaymode
        /// </summary>
        private void LoadThemeParts()
        {
            // The XML file chosen depends on both the template and the Basic radio. Any other
            // template value leaves the list unchanged.
            if (_template == TemplateType.ControlTemplate)
            {
                if (radioBasic.Checked) { this.themePartList = _xmleditor.GetThemeParts(CONTROL_TEMPLATE_XML_BASIC); }
                else { this.themePartList = _xmleditor.GetThemeParts(CONTROL_TEMPLATE_XML_ADVANCED); }
            }
            else if (_template == TemplateType.DatasourceTemplate)
            {
                if (radioBasic.Checked) { this.themePartList = _xmleditor.GetThemeParts(DATASOURCE_TEMPLATE_XML_BASIC); }
                else { this.themePartList = _xmleditor.GetThemeParts(DATASOURCE_TEMPLATE_XML_ADVANCED); }
            }
        }

        /// <summary>
        /// Helper method to select all the controls present on the theme panel, including
        /// the controls contained in its group boxes
        /// </summary>
        /// <returns>Collection of all the controls in the group boxes</returns>        
        private List<Control> GetAllControlsFromGroupBoxes()
        {
            List<Control> controlList = new List<Control>();
            // Flattens one level only: the children of group boxes, plus top-level controls that
            // are not group boxes.
            foreach (Control control in themePanel.Controls)
            {
                GroupBox group = control as GroupBox;
                if (group != null)
                {
                    foreach (Control ctrl in group.Controls) 
                    { 
                        controlList.Add(ctrl);
                    }
                }
                else { controlList.Add(control); }
            }

            return controlList;
        }

        /// <summary>
        /// Method to add a highlighted background on preview sections when a preview value
        /// field has focus (if the modified preview selector exists on the html page theme)
        /// </summary>
        private void partField_GotFocus(object sender, EventArgs e)
        {
            foreach (ThemePart part in themePartList)
            {
                // Matches by reference against the text box stored in `part.TextField` in
                // `CreateThemePartTextBox`.
                if (part.TextField == sender)
                {
                    _previewGen.DisplayHighlight(part);
                    break;
                }
            }
        }

        /// <summary>
        /// Method to remove the highlighted background on preview sections after a preview value
        /// field has lost focus (if the modified preview selector exists on the html page theme)
        /// </summary>
        private void partField_LostFocus(object sender, EventArgs e)
        {
            foreach (ThemePart part in themePartList)
            {
                if (part.TextField == sender)
                {
                    _previewGen.RemoveHighlight(part);
                    break;
                }
            }
        }

        #endregion

        #region Font and Color Creation Methods

        /// <summary>
        /// Creates a new label displaying the name of the theme part
        /// </summary>
        private void CreateThemePartLabel(ThemePart part, int xPos, int yPos)
        {
            partLabel = new Label();
            partLabel.Location = new Point(xPos, yPos);
            partLabel.Size = new Size(LABEL_WIDTH, CONTROL_HEIGHT);
            partLabel.Font = new Font(themePanel.Font, FontStyle.Regular);
            partLabel.Text = part.Name;

            AddControlToThemePanel(partLabel);
        }

        /// <summary>
        /// Creates a new textfield for each theme part using data from "part" required for the Theme Part's settings
        /// to be displayed. Textfields are named by prepending "txt" to the theme part type.
        /// </summary>
        private void CreateThemePartTextBox(ThemePart part, int xPos, int yPos)
        {
            partField = new TextBox();
            partField.Location = new Point(xPos, yPos);
            partField.Size = new Size(TEXTBOX_WIDTH, CONTROL_HEIGHT);
            // The "txt" prefix is stripped again in `textFieldChanged` to find the part.
            partField.Name = "txt" + part.ThemePartType.ToString();

            partField.Font = new Font(themePanel.Font, FontStyle.Regular);
            partField.Text = part.StyleValue;
            partField.TextChanged += new EventHandler(textFieldChanged);
            partField.GotFocus += new EventHandler(partField_GotFocus); //highlight selected item in preview area
            partField.LostFocus += new EventHandler(partField_LostFocus); //remove highlight in preview area

            // Links the part to its field so validation and focus handling can find it.
            part.TextField = partField;

            AddControlToThemePanel(partField);
        }

        /// <summary>
        /// Adds the new color control to the theme panel 
        /// </summary>
        /// <returns>Returns the new y position for the next element to be added to the theme panel</returns>
        private int AddColorThemePart(ThemePart part, int xPos, int yPos)
        {
            String colorName = "cbColor" + part.ThemePartType.ToString();
            // The dropdown name is "cbColor" followed by the part type.
            partDropDown = new ColorDropDown(colorName, this.themePanel, part, xPos, yPos);
            AddControlToThemePanel(partDropDown);
            themeDictionary.Add(partDropDown, part);

            // Returns the bottom edge of the row, `yPos` + 17, which `CreateStyleFields` stores as
            // the group height.
            return yPos += CONTROL_HEIGHT;
        }

        /// <summary>
        /// Adds the new border control to the theme panel, which consists of a size and a color dropdown
        /// </summary>
        /// <returns>Returns the new y position for the next element to be added to the theme panel</returns>
        private int AddBorderThemePart(ThemePart part, int xPos, int yPos)
        {
            string themePart = part.ThemePartType.ToString();
            // The colour dropdown goes on the first row. The size and style dropdowns go on a
            // second row.
            AddColorThemePart(part, xPos, yPos);

            // x = 150 + 16 = 166, which lines the second row up with the text box column inside a
            // group (8 + 150 + 8). y moves down by 16 + 17 = 33.
            xPos = LABEL_WIDTH + (CONTROL_XPOS * 2);
            yPos += SPACING + CONTROL_HEIGHT;

            partDropDown = new BorderSizeDropDown("cbBorderSize" + themePart, this.themePanel, part, xPos, yPos);
            AddControlToThemePanel(partDropDown);
            themeDictionary.Add(partDropDown, part);

            xPos += COMBOBOX_WIDTH + CONTROL_XPOS;

            partDropDown = new BorderTypeDropDown("cbBorder" + themePart, this.themePanel, part, xPos, yPos);
            AddControlToThemePanel(partDropDown);
            themeDictionary.Add(partDropDown, part);

            return yPos += CONTROL_HEIGHT;
        }

        /// <summary>
        /// Adds the new font control to the theme panel, which consists of a size and a family dropdown
        /// </summary>
        /// <returns>Returns the new y position for the next element to be added to the theme panel</returns>
        private int AddFontThemePart(ThemePart part, int xPos, int yPos)
        {
            String themePart = part.ThemePartType.ToString();

            // This uses the same second-row offsets as the border case, so the font dropdowns sit
            // under the text box.
            xPos = LABEL_WIDTH + (CONTROL_XPOS * 2);
            yPos += SPACING + CONTROL_HEIGHT;

            partDropDown = new FontSizeDropDown("cbFontSize" + themePart, this.themePanel, part, xPos, yPos);
            AddControlToThemePanel(partDropDown);
            themeDictionary.Add(partDropDown, part);

            xPos += COMBOBOX_WIDTH + CONTROL_XPOS;

            partDropDown = new FontFamilyDropDown("cbFontFamily" + themePart, this.themePanel, part, xPos, yPos);
            AddControlToThemePanel(partDropDown);
            themeDictionary.Add(partDropDown, part);

            // A font part narrows its group's right padding, overriding the `COMBOBOX_WIDTH`
            // padding set when the group was created.
            if (partGroup != null) { partGroup.Padding = new Padding(0, 0, 10, 0); }
            return yPos += CONTROL_HEIGHT;
        }

        /// <summary>
        /// Method to add a control that has already been initialized to the current group box,
        /// or to the theme panel when there is no group
        /// </summary>
        /// <param name="control">Control that has already been initialized with its values and state</param>
        private void AddControlToThemePanel(Control control)
        {
            // The target depends on the `partGroup` value set in `CreateStyleFields`, so this must
            // be called while that field still refers to the current part's group.
            if (partGroup != null) { partGroup.Controls.Add(control); }
            else { themePanel.Controls.Add(control); }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.lblTheme = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.themePanel = new System.Windows.Forms.Panel();
            this.grpThemePart = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblGenerating = new System.Windows.Forms.Label();
            this.previewBrowser = new System.Windows.Forms.WebBrowser();
            this.grpPreview = new System.Windows.Forms.GroupBox();
            this.radioControlTemplate = new System.Windows.Forms.RadioButton();
            this.radioDatasourceTemplate = new System.Windows.Forms.RadioButton();
            this.grpTemplateType = new System.Windows.Forms.GroupBox();
            this.cbTheme = new System.Windows.Forms.ComboBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnDuplicate = new System.Windows.Forms.Button();
            this.radioBasic = new System.Windows.Forms.RadioButton();
            this.radioAdvanced = new System.Windows.Forms.RadioButton();
            this.grpMode = new System.Windows.Forms.GroupBox();
            this.grpThemePart.SuspendLayout();
            this.grpPreview.SuspendLayout();
            this.grpTemplateType.SuspendLayout();
            this.grpMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(1188, 648);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(92, 23);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblTheme
            // 
            this.lblTheme.AutoSize = true;
            this.lblTheme.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTheme.Location = new System.Drawing.Point(500, 6);
            this.lblTheme.Name = "lblTheme";
            this.lblTheme.Size = new System.Drawing.Size(48, 16);
            this.lblTheme.TabIndex = 4;
            this.lblTheme.Text = "Theme";
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.Location = new System.Drawing.Point(1185, 65);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(92, 23);
            this.btnReset.TabIndex = 7;
            this.btnReset.Text = "Load Default";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoad.Location = new System.Drawing.Point(1078, 65);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(92, 23);
            this.btnLoad.TabIndex = 6;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // themePanel
            // 
            this.themePanel.AutoScroll = true;
            this.themePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.themePanel.Location = new System.Drawing.Point(3, 19);
            this.themePanel.Name = "themePanel";
            this.themePanel.Size = new System.Drawing.Size(469, 515);
            this.themePanel.TabIndex = 10;
            // 
            // grpThemePart
            // 
            this.grpThemePart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.grpThemePart.Controls.Add(this.themePanel);
            this.grpThemePart.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpThemePart.Location = new System.Drawing.Point(12, 105);
            this.grpThemePart.Name = "grpThemePart";
            this.grpThemePart.Size = new System.Drawing.Size(475, 537);
            this.grpThemePart.TabIndex = 13;
            this.grpThemePart.TabStop = false;
            this.grpThemePart.Text = "Theme Part";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(1078, 648);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(92, 23);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblGenerating
            // 
            this.lblGenerating.BackColor = System.Drawing.Color.White;
            this.lblGenerating.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGenerating.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGenerating.Location = new System.Drawing.Point(3, 19);
            this.lblGenerating.Name = "lblGenerating";
            this.lblGenerating.Size = new System.Drawing.Size(778, 515);
            this.lblGenerating.TabIndex = 16;
            this.lblGenerating.Text = "Generating Preview...";
            this.lblGenerating.Visible = false;
            // 
            // previewBrowser
            // 
            this.previewBrowser.AllowWebBrowserDrop = false;
            this.previewBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewBrowser.IsWebBrowserContextMenuEnabled = false;
            this.previewBrowser.Location = new System.Drawing.Point(3, 19);
            this.previewBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.previewBrowser.Name = "previewBrowser";
            this.previewBrowser.ScriptErrorsSuppressed = true;
            this.previewBrowser.Size = new System.Drawing.Size(778, 515);
            this.previewBrowser.TabIndex = 11;
            // 
            // grpPreview
            // 
            this.grpPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPreview.Controls.Add(this.previewBrowser);
            this.grpPreview.Controls.Add(this.lblGenerating);
            this.grpPreview.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpPreview.Location = new System.Drawing.Point(496, 105);
            this.grpPreview.Name = "grpPreview";
            this.grpPreview.Size = new System.Drawing.Size(784, 537);
            this.grpPreview.TabIndex = 0;
            this.grpPreview.TabStop = false;
            this.grpPreview.Text = "Preview";
            // 
            // radioControlTemplate
            // 
            this.radioControlTemplate.AutoSize = true;
            this.radioControlTemplate.Checked = true;
            this.radioControlTemplate.Enabled = false;
            this.radioControlTemplate.Location = new System.Drawing.Point(6, 19);
            this.radioControlTemplate.Name = "radioControlTemplate";
            this.radioControlTemplate.Size = new System.Drawing.Size(273, 17);
            this.radioControlTemplate.TabIndex = 0;
            this.radioControlTemplate.TabStop = true;
            this.radioControlTemplate.Text = "controltemplate.aspx / fulltextcontroltemplate.aspx";
            this.radioControlTemplate.UseVisualStyleBackColor = true;
            this.radioControlTemplate.Click += new System.EventHandler(this.radioTemplate_Click);
            // 
            // radioDatasourceTemplate
            // 
            this.radioDatasourceTemplate.AutoSize = true;
            this.radioDatasourceTemplate.Enabled = false;
            this.radioDatasourceTemplate.Location = new System.Drawing.Point(6, 42);
            this.radioDatasourceTemplate.Name = "radioDatasourceTemplate";
            this.radioDatasourceTemplate.Size = new System.Drawing.Size(148, 17);
            this.radioDatasourceTemplate.TabIndex = 1;
            this.radioDatasourceTemplate.Text = "datasourcetemplate.aspx";
            this.radioDatasourceTemplate.UseVisualStyleBackColor = true;
            this.radioDatasourceTemplate.Click += new System.EventHandler(this.radioTemplate_Click);
            // 
            // grpTemplateType
            // 
            this.grpTemplateType.Controls.Add(this.radioDatasourceTemplate);
            this.grpTemplateType.Controls.Add(this.radioControlTemplate);
            this.grpTemplateType.Location = new System.Drawing.Point(200, 12);
            this.grpTemplateType.Name = "grpTemplateType";
            this.grpTemplateType.Size = new System.Drawing.Size(287, 69);
            this.grpTemplateType.TabIndex = 1;
            this.grpTemplateType.TabStop = false;
            this.grpTemplateType.Text = "Template Type";
            // 
            // cbTheme
            // 
            this.cbTheme.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTheme.FormattingEnabled = true;
            this.cbTheme.Location = new System.Drawing.Point(503, 27);
            this.cbTheme.Name = "cbTheme";
            this.cbTheme.Size = new System.Drawing.Size(513, 21);
            this.cbTheme.Sorted = true;
            this.cbTheme.TabIndex = 2;
            this.cbTheme.SelectedIndexChanged += new System.EventHandler(this.cbTheme_SelectedIndexChanged);
            // 
            // btnNew
            // 
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNew.Location = new System.Drawing.Point(1078, 23);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(92, 23);
            this.btnNew.TabIndex = 4;
            this.btnNew.Text = "&New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.lblName.Location = new System.Drawing.Point(503, 51);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(41, 16);
            this.lblName.TabIndex = 15;
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Enabled = false;
            this.txtName.Location = new System.Drawing.Point(503, 70);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(513, 20);
            this.txtName.TabIndex = 3;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // btnDuplicate
            // 
            this.btnDuplicate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDuplicate.Enabled = false;
            this.btnDuplicate.Location = new System.Drawing.Point(1185, 23);
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.Size = new System.Drawing.Size(92, 23);
            this.btnDuplicate.TabIndex = 5;
            this.btnDuplicate.Text = "&Duplicate";
            this.btnDuplicate.UseVisualStyleBackColor = true;
            this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
            // 
            // radioBasic
            // 
            this.radioBasic.AutoSize = true;
            this.radioBasic.Checked = true;
            this.radioBasic.Location = new System.Drawing.Point(6, 19);
            this.radioBasic.Name = "radioBasic";
            this.radioBasic.Size = new System.Drawing.Size(49, 17);
            this.radioBasic.TabIndex = 0;
            this.radioBasic.TabStop = true;
            this.radioBasic.Text = "Basic";
            this.radioBasic.UseVisualStyleBackColor = true;
            this.radioBasic.Click += new System.EventHandler(this.radioMode_Click);
            // 
            // radioAdvanced
            // 
            this.radioAdvanced.AutoSize = true;
            this.radioAdvanced.Location = new System.Drawing.Point(6, 42);
            this.radioAdvanced.Name = "radioAdvanced";
            this.radioAdvanced.Size = new System.Drawing.Size(73, 17);
            this.radioAdvanced.TabIndex = 1;
            this.radioAdvanced.Text = "Advanced";
            this.radioAdvanced.UseVisualStyleBackColor = true;
            this.radioAdvanced.Click += new System.EventHandler(this.radioMode_Click);
            // 
            // grpMode
            // 
            this.grpMode.Controls.Add(this.radioAdvanced);
            this.grpMode.Controls.Add(this.radioBasic);
            this.grpMode.Location = new System.Drawing.Point(12, 12);
            this.grpMode.Name = "grpMode";
            this.grpMode.Size = new System.Drawing.Size(180, 69);
            this.grpMode.TabIndex = 0;
            this.grpMode.TabStop = false;
            this.grpMode.Text = "Mode";
            // 
            // ThemeDesigner
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1291, 677);
            this.Controls.Add(this.btnDuplicate);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.grpTemplateType);
            this.Controls.Add(this.grpMode);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.cbTheme);
            this.Controls.Add(this.grpPreview);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.grpThemePart);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.lblTheme);
            this.Controls.Add(this.btnClose);
            this.MinimumSize = new System.Drawing.Size(850, 200);
            this.Name = "ThemeDesigner";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Theme Designer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ThemeDesigner_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ThemeDesigner_Unload);
            this.Load += new System.EventHandler(this.ThemeDesigner_Load);
            this.grpThemePart.ResumeLayout(false);
            this.grpPreview.ResumeLayout(false);
            this.grpTemplateType.ResumeLayout(false);
            this.grpTemplateType.PerformLayout();
            this.grpMode.ResumeLayout(false);
            this.grpMode.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
