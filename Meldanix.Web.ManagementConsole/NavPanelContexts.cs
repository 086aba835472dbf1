using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Meldanix.Applications.Web.UI.Menu;

namespace Meldanix.Web.ManagementConsole
{
	/// <summary>
	/// This class is responsible for anything that has to do with the Navigation Panel. 
	/// </summary>
	public class NavPanelContexts : System.Windows.Forms.Form
	{
		/// <summary>
		/// The wheel handler scrolls only when Delta is above this value, by Delta / 120 units; a
		/// Delta of 240 moves the scroll value by 2.
		/// </summary>
		private const int WHEEL_DELTA = 120;
		private const int XPOS_ONE = 8;
    private const int XPOS_TWO = 197;
		private const int SPACING = 16;
		private const int PADDING = 15;
		private const int CONTROL_HEIGHT = 17;
		private const int LABEL_WIDTH = 175;
		private const int CHECKBOX_WIDTH = 100;
		private const int TEXTBOX_WIDTH = 270;
    private System.Windows.Forms.TabPage newTab;
		private System.Windows.Forms.Label lblDefaultContext;
		private System.Windows.Forms.Label lblDefaultContextID;
    private System.Windows.Forms.TextBox txtBoxDefaultContextID;
		private System.Windows.Forms.Label lblContext;
		private System.Windows.Forms.Label lblContextField;
		private System.Windows.Forms.CheckBox chkContext;
		private System.Windows.Forms.Label lblDefaultControlBar;
		private System.Windows.Forms.Label lblControlBar;
		private System.Windows.Forms.Label lblControlBars;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.TabControl ContextTabControl;
    private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem addContextToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem addControlBarToolStripMenuItem;
    private System.Windows.Forms.HelpProvider helpProvider1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem editContextToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem editControlBarToolStripMenuItem;

		/// <summary>
		/// Supplies WebConfigPath, the file that every save, add and edit in this window writes to,
		/// even when an import file is shown.
		/// </summary>
		private XmlEditor _xmleditor = null;
		private bool _showConfirm = true;
		private int _highestDisplayOrder = 0;
    private bool _modified = false;
		private bool _saved = false;
    private string _rootDirectory = string.Empty;
    private string _filePath = string.Empty;

    /// <summary>
    /// After LoadContexts this is the same list object as navContextsFromFile, so clearing one
    /// clears the other.
    /// </summary>
    private List<ContextMenuOption> navContexts = null;
    private List<ContextMenuOption> navContextsFromFile = null;
    /// <summary>
    /// Option names whose enabled value differs between the import file and web.config, or that
    /// exist only in the import file; their labels are highlighted.
    /// </summary>
    private List<string> modifiedValues = null;
    private ComboBox defaultContextDropDown = null;
    private ComboBox defaultControlBarDropDown = null;
    private string defaultContextID = string.Empty; 
    /// <summary>
    /// Index 0 of both drop-downs; its empty Value is saved as "no default".
    /// </summary>
    private readonly KeyValuePair<string, string> emptyDropDownItem = new KeyValuePair<string, string>("", "");
		/// <summary>
		/// Option name to enabled flag, for contexts, control bars and the help context in one
		/// dictionary; on a duplicate name the first one read is kept.
		/// </summary>
		private Dictionary<string, bool> navSettingsWebConfig = new Dictionary<string, bool>();
		private Dictionary<string, bool> navSettingsImport = new Dictionary<string, bool>();
    private System.ComponentModel.IContainer components = null;

    #region Initialization
    public NavPanelContexts(XmlEditor xmlEditor, bool showConfirm, string filepath = null)
		{
			InitializeComponent();
			LocalizeStrings();
      navContexts = new List<ContextMenuOption>();
			navContextsFromFile = new List<ContextMenuOption>();
			modifiedValues = new List<string>();
      _xmleditor = xmlEditor;
			_showConfirm = showConfirm;
			// With no file path the window edits web.config directly; any other path is treated as
			// an import, compared against web.config.
			_filePath = filepath ?? _xmleditor.WebConfigPath;
      _rootDirectory = ConfigurationManager.AppSettings["WAMConLocalPath"];
      if (_rootDirectory != null)
      {
        // Trailing separators are removed so the value can be joined with a relative path without
        // doubling the separator.
        _rootDirectory = _rootDirectory.TrimEnd(Path.DirectorySeparatorChar);
      }
		}

    private void LocalizeStrings()
    {
      this.Text = Localize.GetString("STR_RC_NAVIGATION_PANEL");
      editToolStripMenuItem.Text = "&" + Localize.GetString("STR_RC_EDIT");
      fileToolStripMenuItem.Text = "&" + Localize.GetString("STR_RC_FILE");
      saveToolStripMenuItem.Text = Localize.GetString("STR_RC_SAVE");
      exitToolStripMenuItem.Text = Localize.GetString("STR_RC_CLOSE_WINDOW");
      addContextToolStripMenuItem.Text = Localize.GetString("STR_RC_ADD_CONTEXT");
      addControlBarToolStripMenuItem.Text = Localize.GetString("STR_RC_ADD_CONTROL_BAR");
      editContextToolStripMenuItem.Text = Localize.GetString("STR_RC_EDIT_CONTEXT");
      editControlBarToolStripMenuItem.Text = Localize.GetString("STR_RC_EDIT_CONTROL_BAR");
    }
    #endregion

		#region Events
		private void Form_Load(object sender, EventArgs e)
		{
			Reload();
		}

    private void Form_Shown(object sender, EventArgs e)
    {
      // The import summary is shown only for an import file that actually differs from web.config.
      if (_filePath != _xmleditor.WebConfigPath && modifiedValues.Count > 0)
      {
        MessageBox.Show(Localize.GetString("STR_RC_WAMCON_NAVPANEL_IMPORT_COMPLETE"),
                        Localize.GetString("STR_RC_NAVPANEL_FINISHED_IMPORTING"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
      }
    }

		/// <summary>
		/// This method reloads the navigation panel contexts.
		/// </summary>
		public void Reload()
		{
			LoadContexts();
			LoadTabs();
		}

		/// <summary>
		/// This method closes the Navigation Panel contexts window.
		/// </summary>
		private void CloseMenu_Click(object sender, EventArgs e)
		{
			Close();
		}
		
    private void NavPanelClosing(object sender, FormClosingEventArgs e)
    {
			// An import with differences and no save counts as unsaved, even though the user has
			// changed nothing by hand.
			if (_modified || (_filePath != _xmleditor.WebConfigPath && !_saved && modifiedValues.Count > 0))
			{
				DialogResult result = Utility.ConfirmUnsavedChanges(this, Localize.GetString("STR_RC_SAVE_CHANGES_BEFORE_CLOSING"));
				if (result == DialogResult.Yes)
				{
					SaveNavPanel();
					if (_modified || (_filePath != _xmleditor.WebConfigPath && !_saved && modifiedValues.Count > 0))
					{
						e.Cancel = true; //the save failed, so keep the window open with its changes
					}
				}
				else if (result == DialogResult.Cancel)
				{
					// Cancel keeps the window open; No closes it and discards the changes.
					e.Cancel = true; //we're canceling the close event from happening so this window doesn't close
				}
			}
    }

		private void newTab_MouseWheel(object sender, MouseEventArgs e)
		{
			TabPage tab = (TabPage)sender;
			// Deltas of 120 or less, a single notch, are ignored here.
			if (e.Delta > WHEEL_DELTA)
			{
				tab.VerticalScroll.Value += Convert.ToInt32(e.Delta / WHEEL_DELTA);
			}
		}

		private void newTab_MouseClick(object sender, EventArgs e)
		{
			TabPage tab = (TabPage)sender;
			// The tab must have focus before it receives MouseWheel events.
			tab.Select(); //brings focus to the correct tab, selects it, and enables the mouse scroll
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// This method highlights the Control that has been modified and adds
		/// the '*' mark next to its tab.
		/// </summary>
		private void highlightKeys(Label label, TabPage tab)
		{
			label.BackColor = Color.Yellow;
			//add highlight to this text
			if (!tab.Text.EndsWith("*", StringComparison.Ordinal))
			{
				tab.Text = tab.Text + "*";
			}
		}

		/// <summary>
		/// Fills list with option name to enabled flag and rebuilds navContextsFromFile from the
		/// file at path. On any read or parse failure, including a non-numeric displayOrder or a
		/// non-boolean enabled value, the user is told and the window closes.
		/// </summary>
		private void readSettings(string path, Dictionary<string, bool> list)
		{
      try
      {
        list.Clear();
        // Both lists are cleared on every call, so the second call during an import drops whatever
        // the first call loaded.
        navContexts.Clear();
        navContextsFromFile.Clear();
        XPathDocument xmlDocument = new XPathDocument(path);
        XPathNavigator nav = xmlDocument.CreateNavigator();
        XPathNavigator root = nav.SelectSingleNode("configuration/NavigationPanel/DefaultContextInfo");

        string defaultContext = string.Empty;
        string defaultControlBar = string.Empty;

        if (root != null)
        {
          XPathNavigator defaultContextNav = root.SelectSingleNode(@"defaultContext");
          XPathNavigator defaultControlBarNav = root.SelectSingleNode(@"defaultControlBar");
          XPathNavigator defaultContextIDNav = root.SelectSingleNode(@"defaultContextID");
          defaultContext = defaultContextNav != null ? defaultContextNav.Value : String.Empty;
          defaultControlBar = defaultControlBarNav != null ? defaultControlBarNav.Value : String.Empty;
          // defaultContextID is a field, so the value from the last file read is the one shown on
          // the default tab.
          defaultContextID = defaultContextIDNav != null ? defaultContextIDNav.Value : String.Empty;
        }

        XPathNodeIterator NAVserver = nav.Select("configuration/NavigationPanel/Context");
        if (NAVserver != null)
        {
          while (NAVserver.MoveNext())
          {
            XPathNavigator root2 = NAVserver.Current;
            XPathNavigator root3 = root2.SelectSingleNode(@"ContextInfo");

            if (root3 != null)
            {
              ContextMenuOption option = CreateContextNode(root3);
              // The name comparison ignores case, and an empty defaultContext marks no context as
              // default.
              if (!String.IsNullOrEmpty(defaultContext) && string.Compare(defaultContext, option.Option, StringComparison.OrdinalIgnoreCase) == 0)
              {
                option.IsDefault = true;
              }
              //These are used for context menu enable feature to determine which menus to remove
              if (!list.ContainsKey(option.Option))
              {
                list.Add(option.Option, option.IsEnabled);
              }

              XPathNodeIterator nav2 = root2.Select(@"ControlBar");
              if (nav2 != null)
              {
                while (nav2.MoveNext())
                {
                  ControlBar mbar = CreateControlBarNode(nav2.Current);
                  // A control bar is marked default only inside the default context, so a bar with
                  // the same name under another context is never marked.
                  if (option.IsDefault && !string.IsNullOrEmpty(defaultControlBar))
                  {
                    if (string.Compare(defaultControlBar, mbar.Option, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                      mbar.IsDefault = true;
                    }
                  }
                  option.ControlBars.Add(mbar);
                  //These are used for Control Bar enable feature to determine which control bars to disable
                  if (!list.ContainsKey(mbar.Option))
                  {
                    list.Add(mbar.Option, mbar.IsEnabled);
                  }
                }
              }

              if (!navContextsFromFile.Contains(option))
              {
                navContextsFromFile.Add(option);
              }
            }
          }
        }

        //go through to capture the Help Context
        XPathNavigator helpNode = nav.SelectSingleNode("configuration/NavigationPanel/HelpContextInfo");
        // The help context becomes a tab and a dictionary entry like the others, but is left out
        // of the default context drop-down.
        if (helpNode != null)
        {
          ContextMenuOption contextMenuOption = CreateContextNode(helpNode);
          contextMenuOption.IsHelpContext = true;
          contextMenuOption.DisplayName = Meldanix.Localization.Strings.GetString("STR_RC_HELP");
          if (!list.ContainsKey(contextMenuOption.Option))
          {
            list.Add(contextMenuOption.Option, contextMenuOption.IsEnabled);
          }

          if (!navContextsFromFile.Contains(contextMenuOption))
          {
            navContextsFromFile.Add(contextMenuOption);
          }
        }
      }
      catch
      {
        MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_READ_NAVPANEL_SECTION"),
                        Localize.GetString("STR_RC_ERROR_READING_FROM_WEBCONFIG"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        Close();
      }
		}

    /// <summary>
    /// Builds a context from its ContextInfo element. A missing name or displayName becomes empty,
    /// a missing displayOrder 0 and a missing enabled false; unparsable text throws to the caller.
    /// </summary>
    private ContextMenuOption CreateContextNode(XPathNavigator contextInfoNode)
    {
      XPathNavigator nameNode = contextInfoNode.SelectSingleNode(@"name");
      string name = nameNode != null ? nameNode.Value : String.Empty;

      XPathNavigator displayNameNode = contextInfoNode.SelectSingleNode(@"displayName");
      string displayName = displayNameNode != null ? displayNameNode.Value : String.Empty;

      XPathNavigator displayOrderNode = contextInfoNode.SelectSingleNode(@"displayOrder");
      int displayOrder = displayOrderNode != null ? Convert.ToInt32(displayOrderNode.Value) : 0;

      XPathNavigator enabledNode = contextInfoNode.SelectSingleNode(@"enabled");
      bool enabled = enabledNode != null ? Convert.ToBoolean(enabledNode.Value) : false;

      return new ContextMenuOption(name, displayName, displayOrder, enabled);
    }

    /// <summary>
    /// Same rules as CreateContextNode, for a ControlBar element; a missing path becomes empty.
    /// </summary>
    private Meldanix.Applications.Web.UI.Menu.ControlBar CreateControlBarNode(XPathNavigator controlBarNode)
    {
      XPathNavigator nameNode = controlBarNode.SelectSingleNode(@"name");
      string name = nameNode != null ? nameNode.Value : String.Empty;

      XPathNavigator displayNameNode = controlBarNode.SelectSingleNode(@"displayName");
      string displayName = displayNameNode != null ? displayNameNode.Value : String.Empty;

      XPathNavigator pathNode = controlBarNode.SelectSingleNode(@"path");
      string path = pathNode != null ? pathNode.Value : String.Empty;

      XPathNavigator enabledNode = controlBarNode.SelectSingleNode("enabled");
      bool enabled = enabledNode != null ? Convert.ToBoolean(enabledNode.Value) : false;

      return new Meldanix.Applications.Web.UI.Menu.ControlBar(name, displayName, path, enabled);
    }

    /// <summary>
    /// Rebuilds every tab from navContexts and then puts the default settings tab first. The
    /// default context and control bar are taken from the IsDefault flags set while reading.
    /// </summary>
    private void LoadTabs()
		{
			ContextTabControl.TabPages.Clear();
      string defaultContext = string.Empty;
      string defaultControlBar = string.Empty;

			foreach (ContextMenuOption context in navContexts)
			{
				TabPage newTab = CreateTab(context);

				if (context.ControlBars.Count > 0)
				{
					// The label sits below the context row: after three controls y1 is 3 * 17 + 16
					// = 67, placed at 67 + 15 = 82.
					int y1 = newTab.Controls.Count * CONTROL_HEIGHT + SPACING;

					lblControlBars = new Label();
					lblControlBars.Location = new System.Drawing.Point(XPOS_ONE, y1 + PADDING);
					lblControlBars.Size = new System.Drawing.Size(LABEL_WIDTH, CONTROL_HEIGHT);
          lblControlBars.AutoSize = true;
          lblControlBars.Text = Localize.GetString("STR_RC_CONTROL_BARS");
					newTab.Controls.Add(lblControlBars);
				}

				if (context.IsDefault)
        {
          defaultContext = context.Option;
        }

				foreach (Meldanix.Applications.Web.UI.Menu.ControlBar mbar in context.ControlBars)
				{
					CreateRow(context, mbar, newTab);
					if (mbar.IsDefault)
          {
            defaultControlBar = mbar.Option;
          }
				}
			}

      // Built last because its drop-downs list the contexts collected above; inserted at index 0
      // so it is always the first and selected tab.
      TabPage defaultTab = CreateDefaultContextTab(defaultContext, defaultControlBar, defaultContextID);
      ContextTabControl.TabPages.Insert(0, defaultTab);
      ContextTabControl.SelectTab(0);
		}

    /// <summary>
    /// Keys present in web.config but missing from the import file are not flagged.
    /// </summary>
    private void findModifiedValues()
    {
      foreach (KeyValuePair<string, bool> kvp in navSettingsImport)
      {
        bool webConfigValue;
        if (navSettingsWebConfig.TryGetValue(kvp.Key, out webConfigValue))
        {
          //check to see if they're different
          if (webConfigValue != kvp.Value)
          {
            modifiedValues.Add(kvp.Key);
          }
        }
        //Also check if this is a new value that wasn't in the existing web.config, we want to highlight it
        if (!navSettingsWebConfig.ContainsKey(kvp.Key))
        {
          modifiedValues.Add(kvp.Key);
        }
      }
    }

    /// <summary>
    /// This method loads the navigation panel contexts defined in the web.config.
    /// </summary>
    private void LoadContexts()
		{
			// Web.config must be read before the import file, because the import is compared
			// against navSettingsWebConfig.
			if (_filePath != _xmleditor.WebConfigPath)
			{
				//This should only happen when we've stored a passed in navpanel file path as the filepath and that
				//file is different than the web.config's path. We want to first read settings in order to grab the 
				//existing values set for the certain context menus and control bars. And then we will want to
				//read settings for the passed in file which is an Import from another server
				readSettings(_xmleditor.WebConfigPath, navSettingsWebConfig);
				navContextsFromFile.Clear();
				readSettings(_filePath, navSettingsImport);
				// The tabs show the imported contexts, but saving writes them into web.config by
				// option name.
				navContexts = navContextsFromFile;

        //Now since we've read both, we'll want to find which ones are different so it can be
        //highlighted with a different color from the rest 
        findModifiedValues();
			}
			else
			{
				readSettings(_xmleditor.WebConfigPath, navSettingsWebConfig);
				navContexts = navContextsFromFile;
			}
		}

		/// <summary>
		/// This method creates a new tab and populates it with its corresponding controls.
		/// </summary>
		private TabPage CreateTab(ContextMenuOption context)
		{
			//create the new tab
			newTab = new System.Windows.Forms.TabPage(context.DisplayName);
			newTab.Name = context.Option;
			newTab.BackColor = System.Drawing.SystemColors.Window;
			newTab.AutoScroll = true;
			newTab.MouseWheel += new MouseEventHandler(newTab_MouseWheel);
			newTab.MouseClick += new MouseEventHandler(newTab_MouseClick);
			ContextTabControl.TabPages.Add(newTab);
			
			//set the position of next control to be added to the tab
			int y1 = newTab.Controls.Count * CONTROL_HEIGHT + SPACING;
			
			//add context text
			lblContext = new System.Windows.Forms.Label();
			lblContext.Location = new System.Drawing.Point(XPOS_ONE, y1);
      lblContext.AutoSize = true;
      lblContext.Text = Localize.GetString("STR_RC_CONTEXT");
			newTab.Controls.Add(lblContext);

			//set the position of next control to be added to the tab
			int y2 = newTab.Controls.Count * CONTROL_HEIGHT + SPACING;
			//set the context/tab title
			lblContextField = new System.Windows.Forms.Label();
			lblContextField.Location = new System.Drawing.Point(23, y2 + PADDING);
      lblContextField.AutoSize = true;
      lblContextField.Text = context.DisplayName;
			//we need to highlight the modified keys
			if (modifiedValues.Contains(context.Option))
			{
				highlightKeys(lblContextField, newTab);
			}
			newTab.Controls.Add(lblContextField);

			//add the context/tab checkbox
			chkContext = new System.Windows.Forms.CheckBox();
			chkContext.Location = new System.Drawing.Point(212, y2 + PADDING);
			chkContext.AutoSize = true;
			// The check box name must equal the tab name; checkBox_CheckStateChanged looks up the
			// tab by it, and SaveNavPanel writes the enabled element that matches it.
			chkContext.Name = context.Option; //key
			chkContext.TabIndex = newTab.Controls.Count;
			chkContext.Checked = context.IsEnabled; //value
			chkContext.CheckStateChanged += new EventHandler(checkBox_CheckStateChanged);
			newTab.Controls.Add(chkContext);

			return newTab;
		}

	  /// <summary>
	  /// Builds the default settings tab. The control names defaultContext, defaultControlBar and
	  /// defaultContextID must match the child element names of DefaultContextInfo, since
	  /// SetTextValue compares them case-sensitively.
	  /// </summary>
	  private TabPage CreateDefaultContextTab(string defaultContext, string defaultControlBar, string defaultID)
	  {
      string header = Localize.GetString("STR_RC_DEFAULT_CONTEXT_INFO");

      //create the new tab
      newTab = new System.Windows.Forms.TabPage(header);
      newTab.Name = header;
      newTab.BackColor = System.Drawing.SystemColors.Window;
      newTab.AutoScroll = true;
      newTab.MouseWheel += new MouseEventHandler(newTab_MouseWheel);
      newTab.MouseClick += new MouseEventHandler(newTab_MouseClick);

			//set the position of next control to be added to the tab
			int y1 = newTab.Controls.Count * CONTROL_HEIGHT + SPACING;

			//add default context text
			lblDefaultContext = new System.Windows.Forms.Label();
			lblDefaultContext.Location = new System.Drawing.Point(XPOS_ONE, y1);
			lblDefaultContext.MaximumSize = new System.Drawing.Size(LABEL_WIDTH, 0);
			lblDefaultContext.AutoSize = true;
			lblDefaultContext.Text = Localize.GetString("STR_RC_DEFAULT_CONTEXT");
			newTab.Controls.Add(lblDefaultContext);
			string helpTxt = Localize.GetString("STR_RC_DEFAULT_CONTEXT_DESC");
			SetHelp(lblDefaultContext, helpTxt);

      //add the drop down box to hold all the contexts
      defaultContextDropDown = new System.Windows.Forms.ComboBox();
      defaultContextDropDown.Name = "defaultContext";
      defaultContextDropDown.DropDownStyle = ComboBoxStyle.DropDownList;
      defaultContextDropDown.Location = new System.Drawing.Point(XPOS_TWO, y1);

      //add an initial empty drop down menu item
      defaultContextDropDown.Items.Add(emptyDropDownItem);

      foreach (ContextMenuOption context in navContexts)
      {
        if (!context.IsHelpContext)
        {
          defaultContextDropDown.Items.Add(new KeyValuePair<string, string>(context.DisplayName, context.Option));
        }
      }
      defaultContextDropDown.Width = TEXTBOX_WIDTH;
      newTab.Controls.Add(defaultContextDropDown);

			// create the drop down box for the control bar empty because we'll want to 
			// wait for the context menu to be selected before we fill it up
      int y2 = newTab.Controls.Count * CONTROL_HEIGHT + SPACING;

			//default control bar
			lblDefaultControlBar = new System.Windows.Forms.Label();
			lblDefaultControlBar.Location = new System.Drawing.Point(XPOS_ONE, y2);
			lblDefaultControlBar.MaximumSize = new System.Drawing.Size(LABEL_WIDTH, 0);
			lblDefaultControlBar.AutoSize = true;
			lblDefaultControlBar.Text = Localize.GetString("STR_RC_DEFAULT_CONTROL_BAR");
			newTab.Controls.Add(lblDefaultControlBar);

			//default control bar drop down
			defaultControlBarDropDown = new System.Windows.Forms.ComboBox();
			defaultControlBarDropDown.Name = "defaultControlBar";
			defaultControlBarDropDown.Location = new System.Drawing.Point(XPOS_TWO, y2);
			defaultControlBarDropDown.DropDownStyle = ComboBoxStyle.DropDownList;
			defaultControlBarDropDown.Width = TEXTBOX_WIDTH;
			newTab.Controls.Add(defaultControlBarDropDown);

			defaultContextDropDown.DisplayMember = "Key";
			defaultContextDropDown.ValueMember = "Value";
			// The handler is attached before the selection is set so that selecting the saved
			// default context fills the control bar drop-down.
			defaultContextDropDown.SelectedIndexChanged += new EventHandler(defaultContextDropDown_SelectedIndexChanged);
			// An unmatched default leaves SelectedItem as default(KeyValuePair), which is not in
			// the list, so nothing is selected.
			defaultContextDropDown.SelectedItem = defaultContextDropDown.Items.Cast<KeyValuePair<string, string>>().FirstOrDefault(kvp => kvp.Value.Equals(defaultContext));

		 	defaultControlBarDropDown.DisplayMember = "Key";
			defaultControlBarDropDown.ValueMember = "Value";
			// This has to run after the context selection has filled the list; the handler that
			// marks a change is attached only afterwards.
			defaultControlBarDropDown.SelectedItem = defaultControlBarDropDown.Items.Cast<KeyValuePair<string, string>>().FirstOrDefault(kvp => kvp.Value.Equals(defaultControlBar));
			defaultControlBarDropDown.SelectedIndexChanged += new EventHandler(valueChanged);

      // Add DefaultContextID to allow overriding the default context
      int y3 = newTab.Controls.Count * CONTROL_HEIGHT + SPACING;

      //default context id
      lblDefaultContextID = new System.Windows.Forms.Label();
      lblDefaultContextID.Location = new System.Drawing.Point(XPOS_ONE, y3);
      lblDefaultContextID.MaximumSize = new System.Drawing.Size(LABEL_WIDTH, 0);
      lblDefaultContextID.AutoSize = true;
			lblDefaultContextID.Text = Localize.GetString("STR_RC_DEFAULT_CONTEXT_ID");
			newTab.Controls.Add(lblDefaultContextID);
			// Add Help
			string descStr = Localize.GetString("STR_RC_DEFAULT_CONTEXT_ID_DESC");

      //default context id text box
      txtBoxDefaultContextID = new TextBox();
      txtBoxDefaultContextID.Name = "defaultContextID";
      txtBoxDefaultContextID.Location = new System.Drawing.Point(XPOS_TWO, y3);
      txtBoxDefaultContextID.Width = TEXTBOX_WIDTH;
      txtBoxDefaultContextID.Text = defaultID;
      txtBoxDefaultContextID.TextChanged += new EventHandler(valueChanged);
      newTab.Controls.Add(txtBoxDefaultContextID);
      SetHelp(txtBoxDefaultContextID, descStr);

      // Setting the selections above went through defaultContextDropDown_SelectedIndexChanged,
      // which marks the form as modified; the freshly loaded state is not a change.
      _modified = false;
      return newTab;
    }

		/// <summary>
		/// Refills the control bar choices with the bars of the chosen context and resets the
		/// selection to the empty item, so a bar from another context can never stay selected.
		/// </summary>
		void defaultContextDropDown_SelectedIndexChanged(object sender, EventArgs e)
		{
			defaultControlBarDropDown.Items.Clear();

			if (defaultContextDropDown.SelectedIndex != -1)
			{
				_modified = true;
				saveToolStripMenuItem.Enabled = true;

        // Cast the selected item to KeyValuePair<string, string> so we can get the Value
        string key = ((KeyValuePair<string, string>)defaultContextDropDown.SelectedItem).Value;

				foreach (ContextMenuOption context in navContexts)
				{
					//We only want to fill the control bar drop down box with control bars that
					//belong to the currently selected context....
					//if the value of the selected context menu (which is the key) matches the context's option
					if (string.Compare(key, context.Option, StringComparison.OrdinalIgnoreCase) == 0)
					{
						//add an empty item at the beginning before filling the dropdown
						defaultControlBarDropDown.Items.Add(emptyDropDownItem);
            
            //fill the drop down menu
            foreach (Meldanix.Applications.Web.UI.Menu.ControlBar controlBar in context.ControlBars)
						{
              defaultControlBarDropDown.Items.Add(new KeyValuePair<string, string>(controlBar.DisplayName, controlBar.Option));
						}
            // now select the empty item so the control bar selections don't conflict
            defaultControlBarDropDown.SelectedIndex = 0;
					}
				}
			}
		}

		/// <summary>
		/// Enabling or disabling a context turns its control bar check boxes on or off, without
		/// changing their checked state.
		/// </summary>
		private void checkBox_CheckStateChanged(object sender, EventArgs e)
		{
			_modified = true;
			saveToolStripMenuItem.Enabled = true;
			CheckBox context = (CheckBox)sender; //get the context (property that sets the enabled/disabled state for the entire tab)
			TabPage tab = ContextTabControl.TabPages[context.Name]; //use the context name to get the tab (will be the same)
            
			//to enable/disable the rest of the controls on the tab when the context's checkbox value changes
			for (int i = 0; i < tab.Controls.Count; i++) //for every control on the tab
			{
				if ((tab.Controls[i] is CheckBox) && (tab.Controls[i] != context)) //if the control is a checkbox but not the context
				{
					CheckBox contextCheckbox = (CheckBox)tab.Controls[i]; //cast it to a checkbox
					contextCheckbox.Enabled = context.Checked; //set its enabled state to the context checkbox's checked state
				}
			}
		}

		private void valueChanged(object sender, EventArgs e)
		{
			_modified = true;
			saveToolStripMenuItem.Enabled = true;
		}
		#endregion

		#region UI Methods
		/// <summary>
		/// This method adds a checkbox control next to the label control.
		/// </summary>
		private void CreateRow(ContextMenuOption context, Meldanix.Applications.Web.UI.Menu.ControlBar controlBar, TabPage tab)
		{
			//set the position of next control to be added to the tab
			Control controlAbove = tab.Controls[tab.Controls.Count - 1];
			int y0 = controlAbove.Location.Y + CONTROL_HEIGHT + SPACING;

			//add label
      lblControlBar = new System.Windows.Forms.Label();
      lblControlBar.Location = new System.Drawing.Point(23, y0);
      lblControlBar.MaximumSize = new System.Drawing.Size(LABEL_WIDTH, 0);
      lblControlBar.AutoSize = true;
      lblControlBar.Text = controlBar.DisplayName;
      
			//we need to highlight the modified keys
			if (modifiedValues.Contains(controlBar.Option))
			{
				highlightKeys(lblControlBar, tab);
			}
			tab.Controls.Add(lblControlBar);
			
			//Add the checkbox control after the controlbar name
			chkEnabled = new CheckBox();
			chkEnabled.Location = new System.Drawing.Point(212, y0);
			chkEnabled.Size = new System.Drawing.Size(CHECKBOX_WIDTH, CONTROL_HEIGHT);
			chkEnabled.Name = controlBar.Option; //key
			chkEnabled.TabIndex = tab.Controls.Count;
			chkEnabled.Checked = controlBar.IsEnabled; //value
			// Bars of a disabled context start greyed out, matching what
			// checkBox_CheckStateChanged does later.
			chkEnabled.Enabled = context.IsEnabled;
			chkEnabled.CheckedChanged += new EventHandler(valueChanged);
			tab.Controls.Add(chkEnabled);
		}

		/// <summary>
		/// This method sets the Help string for the giving control.
		/// </summary>
		private void SetHelp(Control ctrl, string helpStr)
		{
			helpProvider1.SetShowHelp(ctrl, true);
			helpProvider1.SetHelpString(ctrl, helpStr);
			toolTip = new ToolTip();
			toolTip.SetToolTip(ctrl, helpStr);
		}
		#endregion

		#region Save Web.config Methods
		/// <summary>
		/// This method saves the Navigation Panel settings, asking for confirmation first if required.
		/// </summary>
		private void saveMenu_Click(object sender, EventArgs e)
		{
			bool save = true;
			if (_showConfirm)
			{
				save = Utility.ConfirmSave(this, Path.GetFileName(_filePath));
			}

			if (save)
			{
				SaveNavPanel();
			}
		}

		/// <summary>
		/// This method saves the changes that were made in the Navigation Panel. It finds
		/// the <NavigationPanel> section in the web.config and saves the settings appropriately.
		/// </summary>
		private void SaveNavPanel()
		{
			XmlDocument doc = new XmlDocument();
			try
			{
				using (XmlReader xtr = XmlReader.Create(_xmleditor.WebConfigPath))
				{
					doc.Load(xtr);
				}
				XmlNodeList nodes = doc.GetElementsByTagName(@"NavigationPanel");
				nodes = nodes[0].ChildNodes; //get <NavigationPanel>'s child nodes

				foreach (TabPage tab in ContextTabControl.TabPages)
				{
					string key = string.Empty;
					string value = string.Empty;
					bool check = true;

					//Remove the '*' from the renamed tab header
					tab.Text = tab.Text.TrimEnd(new char[] { '*' });

					//look at every control on each page
					foreach (Control control in tab.Controls)
					{
						if (control is CheckBox)
						{
							CheckBox chkBox = (CheckBox)control;
							//store away key/value pair
							key = chkBox.Name;
							check = chkBox.Checked;
							UpdateValue(nodes, key, check);
						}
						
            if (control is TextBox)
            {
              TextBox txtBox = (TextBox)control;
              //store away key/value pair
              key = txtBox.Name;
              value = txtBox.Text;
              SetTextValue(nodes, key, value);
            }
            else if (control is ComboBox)
            {
              ComboBox comboBox = (ComboBox)control;
              //store away key/value pair
              key = comboBox.Name;
              if (comboBox.SelectedItem != null)
              {
                // Cast the selected item to KeyValuePair<string, string> so we can get the Value
                value = ((KeyValuePair<string, string>)comboBox.SelectedItem).Value;
              }
              SetTextValue(nodes, key, value);
						}
					}
				}
				doc.Save(_xmleditor.WebConfigPath);
				_modified = false;
				_saved = true;
        saveToolStripMenuItem.Enabled = false;
			}
			catch
			{
				MessageBox.Show(Localize.GetString("STR_RC_ERROR_SAVING_WEBCONFIG"),
												Localize.GetString("STR_RC_ERROR_EDITING_WEBCONFIG"),
												MessageBoxButtons.OK,
												MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// This method changes the bool value of the giving node name.
		/// </summary>
		private void UpdateValue(XmlNodeList nodes, string name, bool enabled)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (string.Compare(nodes[i].Name, "Context", StringComparison.OrdinalIgnoreCase) == 0)
				{
					//get child nodes of the context element; they have to be type xml element and not whitespace nodes
					for (int x = 0; x < nodes[i].ChildNodes.Count; x++) //for every element in the special context
					{
						XmlNode node = nodes[i].ChildNodes[x];
						// Whitespace nodes are skipped when the document keeps its formatting.
						if (node.NodeType == XmlNodeType.Element)
						{
							SetEnabledValue(node, name, enabled);
						}
					}
				}
				else if (string.Compare(nodes[i].Name, "HelpContextInfo", StringComparison.OrdinalIgnoreCase) == 0)
				{
					//Help context is a special case... we don't want to go through to get the child nodes because 
					//we would have to set the mandatory checkboxes to disabled but they're not supposed to be. 
					//Also, we're an add on control and shouldn't have to remove this context or its control bars so
					//we don't even want to write the help context out
					SetEnabledValue(nodes[i], name, enabled);
				}
			}
		}

		/// <summary>
		/// This method sets a control's value to enabled.
		/// </summary>
		private void SetEnabledValue(XmlNode node, string name, bool enabled)
		{
			bool foundNode = false; //see if we've matched its name node and value node
            
			for (int x = 0; x < node.ChildNodes.Count; x++) //for every element in the special context
			{
				XmlNode child = node.ChildNodes[x];
				//if this is the name element and the its value is the same as the name that has been passted in
				if (string.Compare(child.Name, @"name", StringComparison.OrdinalIgnoreCase) == 0)
				{
					if (string.Compare(child.InnerText, name, StringComparison.OrdinalIgnoreCase) == 0)
					{
						foundNode = true;
					}
				}
				//need to update associated enabled node
				else if (string.Compare(child.Name, @"enabled", StringComparison.OrdinalIgnoreCase) == 0 & foundNode)
				{
					try
					{
						child.InnerXml = enabled.ToString();
					}
					catch (XmlException)
					{
						MessageBox.Show(Localize.GetString("STR_RC_ERROR_EDITING_WEBCONFIG", name),
														Localize.GetString("STR_RC_ERROR_EDITING_WEBCONFIG"),
														MessageBoxButtons.OK,
														MessageBoxIcon.Error);
					}
					break;
				}
			}
		}

		/// <summary>
		/// This method changes the text of the giving context node name.
		/// </summary>
		private void SetTextValue(XmlNodeList nodes, string name, string text)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (string.Compare(nodes[i].Name, "DefaultContextInfo", StringComparison.OrdinalIgnoreCase) == 0)
				{
					//get child nodes of the context element; they have to be type xml element and not whitespace nodes
					for (int x = 0; x < nodes[i].ChildNodes.Count; x++) //for every element in the special context
					{
						XmlNode node = nodes[i].ChildNodes[x];
						if (string.Compare(node.Name, name, StringComparison.Ordinal) == 0)
						{
							node.InnerText = text;
						}
					}
				}
			}
		}
		#endregion

		#region Add NavPanel Methods
		private void addContextToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The dialog receives _highestDisplayOrder, which is never changed from 0 in this
			// file.
			using (AddContext addContext = new AddContext(navContexts, _highestDisplayOrder))
			{
				DialogResult result = addContext.ShowDialog();
				if (result == DialogResult.OK)
				{
					string name = addContext.ContextName;
					string displayName = addContext.DisplayName;
					int displayOrder = addContext.DisplayOrder;
					bool isEnabled = addContext.ContextEnabled;

					// The new context is written to web.config at once, independent of the Save
					// command.
					AddContextMenu(name, displayName, displayOrder, isEnabled);

          //reload the contexts
          Reload();

          //select the recently added tab for visual purposes
          foreach (TabPage tab in ContextTabControl.TabPages)
          {
            if (string.Compare(tab.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
            {
              ContextTabControl.SelectedTab = tab;
              break;
            }
          }
				}
			}
		}

		private void addControlBarToolStripMenuItem_Click(object sender, EventArgs e)
		{
			List<string> currentControlBarNames = new List<string>();
			//first grab a list of all current controlbar names because we don't want to add a control bar that's already in the web config
			foreach (TabPage tab in ContextTabControl.TabPages)
			{
				for (int i = 1; i < tab.Controls.Count; i++)
				{
					if (tab.Controls[i] is CheckBox)
					{
						CheckBox chkBox = (CheckBox)tab.Controls[i];
						currentControlBarNames.Add(chkBox.Name);
					}
				}
			}

			using (AddControlBar addControlBar = new AddControlBar(navContexts, _rootDirectory))
			{
				DialogResult result = addControlBar.ShowDialog();
				if (result == DialogResult.OK)
				{
          string ccmName = addControlBar.ParentContextMenu;
          string cbName = addControlBar.CBarName;
					string displayName = addControlBar.DisplayName;
					string path = addControlBar.Path;
					bool isEnabled = addControlBar.CBEnabled;

					//add it to web.config
					AddControlBarToContext(ccmName, cbName, displayName, path, isEnabled);

					//reload the contexts
					Reload();

					//select the corresponding tab for visual purposes
					foreach (TabPage tab in ContextTabControl.TabPages)
					{
						if (string.Compare(tab.Name, ccmName, StringComparison.OrdinalIgnoreCase) == 0)
						{
							ContextTabControl.SelectedTab = tab;
							break;
						}
					}
				}
			}
		}
		#endregion

		#region Edit NavPanel Methods
		private void editContextToolStripMenuItem_Click(object sender, EventArgs e)
		{
			List<string> currentContextNames = new List<string>();
			//first grab a list of all current context names because we don't want to edit to a context that's already in the web config
			foreach (TabPage tab in ContextTabControl.TabPages)
			{
        string name = tab.Name;
        if (string.Compare(name, "Help", StringComparison.OrdinalIgnoreCase) != 0)
        {
          currentContextNames.Add(name);
        }
			}

			using (EditContext editContext = new EditContext(navContexts, _xmleditor.WebConfigPath, this))
			{
				editContext.ShowDialog();
			}
		}

		private void editControlBarToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (EditControlBar editControlBar = new EditControlBar(navContexts, _xmleditor.WebConfigPath, _rootDirectory, this))
			{
				editControlBar.ShowDialog();
			}
		}
		#endregion

		/// <summary>
		/// Adds a new context to the Navigation Panel section of the web.config.
		/// </summary>
		private void AddContextMenu(string name, string displayName, int displayOrder, bool isEnabled)
		{
			XmlDocument doc = new XmlDocument();
			try
			{
				//open up web.config
				using (XmlReader xtr = XmlReader.Create(_xmleditor.WebConfigPath))
				{
					doc.Load(xtr);
				}

				// adding the new context
				XmlNode root = doc.SelectSingleNode(@"configuration/NavigationPanel");
				XmlElement context = doc.CreateElement(@"Context");
				XmlElement contextInfo = doc.CreateElement(@"ContextInfo");
        contextInfo = CreateAttributeNodes(doc, name, displayName, displayOrder.ToString(), null, isEnabled.ToString(), contextInfo);

				root.AppendChild(doc.CreateWhitespace("\t" + Environment.NewLine + "\t\t\t"));
				context.AppendChild(contextInfo);
				context.AppendChild(doc.CreateWhitespace(Environment.NewLine + "\t\t"));
				root.AppendChild(context);
				root.AppendChild(doc.CreateWhitespace(Environment.NewLine + "\t"));
				doc.Save(_xmleditor.WebConfigPath);
			}
			catch
			{
				MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_ADD_CONTEXT"),
												Localize.GetString("STR_RC_ERROR_EDITING_WEBCONFIG"),
												MessageBoxButtons.OK,
												MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Adds a new control bar to the given context in the web.config.
		/// </summary>
		private void AddControlBarToContext(string contextMenuName, string name, string displayName, string path, bool isEnabled)
		{
			XmlDocument doc = new XmlDocument();
			try
			{
				//open up web.config
				using (XmlReader xtr = XmlReader.Create(_xmleditor.WebConfigPath))
				{
					doc.Load(xtr);
				}

				// adding the new control bar
				XmlNode root = doc.SelectSingleNode(@"configuration/NavigationPanel");
				XmlElement newControlBar = doc.CreateElement(@"ControlBar");
        newControlBar = CreateAttributeNodes(doc, name, displayName, null, path, isEnabled.ToString(), newControlBar);
				
				//append it in its appropriate context
				XmlNode context = FindContext(doc, contextMenuName);
				context.AppendChild(newControlBar);
				AddInSpacing(context, doc, false);

				doc.Save(_xmleditor.WebConfigPath);
			}
			catch
			{
				MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_ADD_CONTROL_BAR"),
												Localize.GetString("STR_RC_ERROR_EDITING_WEBCONFIG"),
												MessageBoxButtons.OK,
												MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// This method creates an XML element node for each given parameter and adds it to its parent node, returns node.
		/// </summary>
    private XmlElement CreateAttributeNodes(XmlDocument doc, string name, string displayName, string displayOrder, string path, string isEnabled, XmlElement node)
		{
			XmlElement newElement = node;
			try
			{
				//add name attribute
				XmlElement newAttrName = doc.CreateElement("name");
				// CDATA keeps characters such as '&' or '<' in names from being parsed as markup.
				newAttrName.InnerXml = "<![CDATA[" + name + "]]>";
				
				//add displayName attribute
				XmlElement newAttrDName = doc.CreateElement("displayName");
				newAttrDName.InnerXml = "<![CDATA[" + displayName + "]]>";

        //add displayOrder attribute
        XmlElement newAttrDOrder = null;
			  if (displayOrder != null)
        {
          newAttrDOrder = doc.CreateElement("displayOrder");
          newAttrDOrder.InnerXml = displayOrder;
        }

				//add path attribute
				XmlElement newAttrPath = null;
				if (path != null)
				{
					newAttrPath = doc.CreateElement("path");
					newAttrPath.InnerXml = "<![CDATA[" + path + "]]>";
				}

				//add enabled attribute
				XmlElement newAttrEnabled = doc.CreateElement("enabled");
				// isEnabled comes from bool.ToString, so it is "True" or "False", which
				// Convert.ToBoolean reads back.
				newAttrEnabled.InnerXml = isEnabled;

				AddInSpacing(node, doc, true);
				node.AppendChild(newAttrName);

				AddInSpacing(node, doc, true);
				node.AppendChild(newAttrDName);

        if (newAttrDOrder != null)
        {
          AddInSpacing(node, doc, true);
          node.AppendChild(newAttrDOrder);
        }

				if (newAttrPath != null)
				{
					AddInSpacing(node, doc, true);
					node.AppendChild(newAttrPath);
				}

				AddInSpacing(node, doc, true);
				node.AppendChild(newAttrEnabled);

        AddInSpacing(node, doc, false);
			}
			catch (XmlException xe)
			{
				MessageBox.Show(Localize.GetString("STR_RC_ERROR_ADDING_ATTRIBUTES") + xe.Message, Localize.GetString("STR_RC_ERROR_ADDING_TO_NAVPANEL"),
												MessageBoxButtons.OK,
												MessageBoxIcon.Error);
			}
			catch
			{
				MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_CREATE_NEW_ELEMENT"), Localize.GetString("STR_RC_ERROR_ADDING_TO_NAVPANEL"),
												MessageBoxButtons.OK,
												MessageBoxIcon.Error);
			}
			return newElement;
		}

		/// <summary>
		/// This method will add the new line and whitespace characters to write out when a node is added to the xml page. 
		/// Since XmlDocument doesn't automatically keep formatting on the page, we need to force the new node to be
		/// written out on a new line and indented properly.
		/// </summary>
		private void AddInSpacing(XmlNode node, XmlDocument doc, bool indented)
		{
			XmlWhitespace space = doc.CreateWhitespace(Environment.NewLine);
			XmlWhitespace tab = doc.CreateWhitespace("\t\t\t");

			node.AppendChild(space);
			node.AppendChild(tab);

			if (indented)
			{
        tab = doc.CreateWhitespace("\t");
        node.AppendChild(doc.CreateWhitespace("\t"));
			}
		}

		/// <summary>
		/// This method searches the xml doc to find the location of the context whose name matches the giving string.
		/// If it does find it, it returns the node, if it doesn't, it returns null;
		/// </summary>
		private XmlNode FindContext(XmlDocument doc, string name)
		{
			XmlNode newNode = null;
			XmlNodeList nodes = doc.GetElementsByTagName(@"NavigationPanel");
			if (nodes.Count > 0)
			{
				nodes = nodes[0].ChildNodes; //get <NavigationPanel>'s child nodes
				for (int i = 0; i < nodes.Count; i++)
				{
					if (string.Compare(nodes[i].Name, "Context", StringComparison.OrdinalIgnoreCase) == 0)
					{
						for (int x = 0; x < nodes[i].ChildNodes.Count; x++)
						{
							XmlNode node = nodes[i].ChildNodes[x];
							for (int y = 0; y < node.ChildNodes.Count; y++)
							{
								XmlNode child = node.ChildNodes[y];
								//if this is the name element and the its value is the same as the name that has been passted in
								if (string.Compare(child.Name, @"name", StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(child.InnerText, name, StringComparison.OrdinalIgnoreCase) == 0)
								{
									newNode = nodes[i]; //then we've found the node that belongs to the name we were searching for
									break;
								}
							}
						}
					}
				}
			}
			return newNode; //will only be null if no matching context was found
		}

		/// <summary>
		/// Releases the dynamically created controls still held in fields; only the last instance
		/// of each is held.
		/// </summary>
		private void NavPanel_Unload(object sender, FormClosedEventArgs e)
		{
			//destory *all* the controls
			if (newTab != null)
			{
				newTab.Dispose();
				newTab = null;
			}
			if (lblDefaultContext != null)
			{
				lblDefaultContext.Dispose();
				lblDefaultContext = null;
			}
			if (lblDefaultContextID != null)
			{
				lblDefaultContextID.Dispose();
				lblDefaultContextID = null;
			}
			if (txtBoxDefaultContextID != null)
			{
				txtBoxDefaultContextID.Dispose();
				txtBoxDefaultContextID = null;
			}
			if (lblContext != null)
			{
				lblContext.Dispose();
				lblContext = null;
			}
			if (chkContext != null)
			{
				chkContext.Dispose();
				chkContext = null;
			}
			if (lblDefaultControlBar != null)
			{
				lblDefaultControlBar.Dispose();
				lblDefaultControlBar = null;
			}
			if (lblControlBar != null)
			{
				lblControlBar.Dispose();
				lblControlBar = null;
			}

			if (lblControlBars != null)
			{
				lblControlBars.Dispose();
				lblControlBars = null;
			}

			if (chkContext != null)
			{
				chkContext.Dispose();
				chkContext = null;
			}

			if (toolTip != null)
			{
				toolTip.Dispose();
				toolTip = null;
			}
		}

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavPanelContexts));
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.addContextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.addControlBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.editContextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.editControlBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ContextTabControl = new System.Windows.Forms.TabControl();
      this.helpProvider1 = new System.Windows.Forms.HelpProvider();
      this.menuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
      this.menuStrip1.Size = new System.Drawing.Size(876, 24);
      this.menuStrip1.TabIndex = 0;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // fileToolStripMenuItem
      // 
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.exitToolStripMenuItem});
      this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      this.fileToolStripMenuItem.Size = new System.Drawing.Size(12, 20);
      // 
      // saveToolStripMenuItem
      // 
      this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
      this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
      this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
      this.saveToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
      this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveMenu_Click);
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      this.exitToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
      this.exitToolStripMenuItem.Click += new System.EventHandler(this.CloseMenu_Click);
      // 
      // editToolStripMenuItem
      // 
      this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addContextToolStripMenuItem,
            this.addControlBarToolStripMenuItem,
            this.toolStripSeparator1,
            this.editContextToolStripMenuItem,
            this.editControlBarToolStripMenuItem});
      this.editToolStripMenuItem.Name = "editToolStripMenuItem";
      this.editToolStripMenuItem.Size = new System.Drawing.Size(12, 20);
      // 
      // addContextToolStripMenuItem
      // 
      this.addContextToolStripMenuItem.Name = "addContextToolStripMenuItem";
      this.addContextToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
      this.addContextToolStripMenuItem.Click += new System.EventHandler(this.addContextToolStripMenuItem_Click);
      // 
      // addControlBarToolStripMenuItem
      // 
      this.addControlBarToolStripMenuItem.Name = "addControlBarToolStripMenuItem";
      this.addControlBarToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
      this.addControlBarToolStripMenuItem.Click += new System.EventHandler(this.addControlBarToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(64, 6);
      // 
      // editContextToolStripMenuItem
      // 
      this.editContextToolStripMenuItem.Name = "editContextToolStripMenuItem";
      this.editContextToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
      this.editContextToolStripMenuItem.Click += new System.EventHandler(this.editContextToolStripMenuItem_Click);
      // 
      // editControlBarToolStripMenuItem
      // 
      this.editControlBarToolStripMenuItem.Name = "editControlBarToolStripMenuItem";
      this.editControlBarToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
      this.editControlBarToolStripMenuItem.Click += new System.EventHandler(this.editControlBarToolStripMenuItem_Click);
      // 
      // ContextTabControl
      // 
      this.ContextTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ContextTabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ContextTabControl.Location = new System.Drawing.Point(0, 31);
      this.ContextTabControl.Name = "ContextTabControl";
      this.ContextTabControl.Padding = new System.Drawing.Point(10, 3);
      this.ContextTabControl.SelectedIndex = 0;
      this.ContextTabControl.Size = new System.Drawing.Size(876, 534);
      this.ContextTabControl.TabIndex = 1;
      // 
      // NavPanelContexts
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(876, 562);
      this.Controls.Add(this.ContextTabControl);
      this.Controls.Add(this.menuStrip1);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.HelpButton = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.menuStrip1;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "NavPanelContexts";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NavPanelClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NavPanel_Unload);
      this.Load += new System.EventHandler(this.Form_Load);
      this.Shown += new System.EventHandler(this.Form_Shown);
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion
	}
}
