/*
 * A modal Windows Forms dialog that collects the definition of a new key: its name, display name,
 * value type, enumeration values, category and help text. The caller builds it with the schema
 * file path, fills the category list through setCategories, shows it, and on DialogResult.OK reads
 * the getters. OK validates the entry, checking the name against the element names declared in the
 * schema file through DoesKeyExist. The dialog only reads that file and returns what the user
 * entered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Schema;
using System.IO;
using Meldanix.Localization;

namespace Meldanix.Web.ManagementConsole
{
	public class AddKeyDialog : System.Windows.Forms.Form
	{
		// Variables
		string _schemaPath = String.Empty;
		
		// Buttons, Lists etc.
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ListBox lstCategory;
		private System.Windows.Forms.Label lblChooseCategory;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.GroupBox gbxType;
		private System.Windows.Forms.RadioButton radString;
		private System.Windows.Forms.RadioButton radEnum;
		private System.Windows.Forms.RadioButton radBool;
		private System.Windows.Forms.RadioButton radInt;
		private System.Windows.Forms.TextBox txtAddCat;
		private System.Windows.Forms.Button btnAddCat;
		private System.Windows.Forms.ListBox lstValues;
		private System.Windows.Forms.Button btnAddValue;
		private System.Windows.Forms.TextBox txtAddValue;
		private System.Windows.Forms.Label lblAddValue;
		private ErrorProvider errorProvider1;
		private TextBox txtHelp;
		private Label lblHelp;
		private Label lblRebuild;
		private HelpProvider helpProvider1;
		private TextBox txtDisplayName;
		private Label lblDisplayName;
		/// <summary>
		/// Owns the error provider, and Dispose releases it through this container.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The path is only stored here and is not opened until OK is clicked, so a bad path shows
		/// up then as a message box.
		/// </summary>
		public AddKeyDialog(string adminschemaPath)
		{
			InitializeComponent();
            _schemaPath = adminschemaPath;
		}

		private void CancelButton_Click(System.Object sender, System.EventArgs e)
		{
			// Because btnCancel carries DialogResult.Cancel, the modal caller sees Cancel and
			// should ignore the getters.
			this.Close();
		}

		private void OKButton_Click(System.Object sender, System.EventArgs e)
		{
			// Whitespace-only names pass this check, since only zero length is rejected.
			if (txtName.Text.Length == 0)
			{
				MessageBox.Show((Localize.GetString("STR_RC_ENTER_KEY_NAME")), (Localize.GetString("STR_RC_MISSING_VALUE")),
								MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
			{
				// The schema file is re-read on every OK click, so keys added on disk while the
				// dialog is open are also caught.
				bool keyExists;
				try
				{
					keyExists = DoesKeyExist(txtName.Text);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					// Returning leaves the dialog open, so the user can retry or cancel after a
					// schema read error.
					return;
				}
				if (keyExists)
				{
					MessageBox.Show((Strings.GetString("STR_RC_KEY_ALREADY_EXISTS", new object[] { txtName.Text })), (Localize.GetString("STR_RC_DUPLICATE_KEYS")),
						MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				else if (radEnum.Checked && lstValues.Items.Count == 0)
				{
					// Enumeration values are required only when radEnum is checked, and any other
					// type ignores lstValues here.
					MessageBox.Show((Localize.GetString("STR_RC_ENTER_ALL_POSSIBLE_ENUM_VALS")), (Localize.GetString("STR_RC_NO_ENUM_VALS")),
						MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				else
				{	
					// Setting DialogResult before Close is what tells the caller to read the
					// getters. Cancel leaves the result as Cancel through the button's own
					// DialogResult.
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
		}

		private bool DoesKeyExist(string keyName)
		{
			bool isInAdmin = false;
			
			XmlSchema schema = new XmlSchema();
			
			// try to open admin.xsd for parsing
			try
			{
				// Any failure here, whether a missing file, unreadable XML or a particle that is
				// not xs:all, is passed on to the caller.
				using ( FileStream fsAdmin = new FileStream(_schemaPath, FileMode.Open, FileAccess.Read) )
				{
					// With a null validation handler, schema errors are raised as exceptions
					// instead of being reported through a callback.
					schema = XmlSchema.Read(fsAdmin, null);
				}
				// look at each item in admin.xsd - should be complexType
				foreach (XmlSchemaObject item in schema.Items)
				{
					// Only complexType items are searched, and an element found under any
					// complexType counts as an existing key.
					if (item is XmlSchemaComplexType)
					{
						XmlSchemaComplexType complex = (XmlSchemaComplexType)item;
						// complexType items without a particle are skipped and cannot hold a
						// matching key.
						if (complex.Particle != null)
						{
							// root complexType should be xs:all - element should be child of this
							XmlSchemaAll child = (XmlSchemaAll)complex.Particle;
							
							// look at each element within the xs:all tag
							foreach (XmlSchemaObject curElement in child.Items)
							{
								// Every child of xs:all is taken to be an element. Any other item
								// throws and ends the search, and the error reaches the caller.
								XmlSchemaElement elem = (XmlSchemaElement)curElement;
								// see if key already exists
								if (String.Compare(elem.Name, keyName, StringComparison.CurrentCulture) == 0)
								{
									// The match is case-sensitive, so "Timeout" and "timeout"
									// count as different keys.
									isInAdmin = true;
									// Only the inner loop ends here; the outer loop keeps scanning
									// items, but the result stays true.
									break;
								}
							}	// foreach curElement
						}
					}
				}
			}
			catch	// error opening file
			{
				// A bare throw keeps the original stack trace, and OKButton_Click shows the
				// message.
				throw;
			}

			return isInAdmin;
		}
		
		/// <summary>
		/// ListBox Contains compares whole strings with case-sensitive equality, so "Config" and
		/// "config" can both be added.
		/// </summary>
		private void AddButton_Click(System.Object sender, System.EventArgs e)
		{
			// check to see if already in the list - no duplicates
			if (lstCategory.Items.Contains(txtAddCat.Text))
			{
				MessageBox.Show((Strings.GetString("STR_RC_CATEGORY_ALREADY_EXISTS", new object[] { txtAddCat.Text })), (Localize.GetString("STR_RC_DUPLICATE_CATEGORIES")),
								MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
			{
				// The new category is not selected automatically, so getCategory still returns
				// whatever the user last picked.
				lstCategory.Items.Add(txtAddCat.Text);
				txtAddCat.Text = String.Empty;
			}
		}
		
		/// <summary>
		/// Only radEnum is wired to this handler. The enum controls still update when another type
		/// is picked, because unchecking radEnum also raises CheckedChanged.
		/// </summary>
		private void OtherType_CheckedChanged(object sender, System.EventArgs e)
		{
			// Hiding these controls does not clear lstValues, so values entered before switching
			// type are still returned by getAllValues.
			lblAddValue.Visible = radEnum.Checked;
			lstValues.Visible = radEnum.Checked;
			txtAddValue.Visible = radEnum.Checked;
			btnAddValue.Visible = radEnum.Checked;
		}

		private void AddValueButton_Click(object sender, System.EventArgs e)
		{
			// An empty value is rejected with a message, while a duplicate is silently ignored and
			// stays in the text box.
			if (txtAddValue.Text.Length > 0)
			{
				// see if value is already in list - don't allow dupes
				if (!lstValues.Items.Contains(txtAddValue.Text))
				{
					lstValues.Items.Add(txtAddValue.Text);
					txtAddValue.Text = String.Empty;
				}
			}
			else
			{
				MessageBox.Show((Localize.GetString("STR_RC_ENTER_ENUM_VALUE")), (Localize.GetString("STR_RC_MISSING_VALUE")),
								MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		
		public void setCategories(List<string> categoryList)
		{
			// AddRange appends, so calling this twice lists each category twice.
			lstCategory.Items.AddRange(categoryList.ToArray());
			// Index 0 throws if the list is empty, so callers must pass at least one category.
			lstCategory.SelectedIndex = 0;
		}
		
		public string getCategory()
		{
			// This returns null-dereferences if no category is selected. setCategories is what
			// ensures a selection.
			return lstCategory.SelectedItem.ToString();
		}
		
		public string getKeyName()
		{
			// The name is returned as typed, with no trimming, so surrounding spaces become part
			// of the key.
			return txtName.Text;
		}
		
		public string getKeyDisplayName()
		{
			// The display name is never validated and may be empty.
			return txtDisplayName.Text;
		}
		
		/// <summary>
		/// The enumeration type is reported as "other". If no radio is checked the result is empty,
		/// but radString starts checked.
		/// </summary>
		public string getKeyType()
		{
			string retVal = String.Empty;
			if (radString.Checked)
				retVal = "string";
			else if (radInt.Checked)
				retVal = "int";
			else if (radBool.Checked)
				retVal = "boolean";
			else if (radEnum.Checked)
				retVal = "other";
			
			return retVal;
		}
		
		public List<string> getAllValues()
		{
			// Each call returns a new list in the order shown, so changing it does not affect the
			// dialog's list box.
			List<string> retVal = new List<string>();
			foreach (string s in lstValues.Items)
			{
				// Each item comes from a text box through AddValueButton_Click, so every element
				// is a string.
				retVal.Add(s);
			}
			
			return retVal;
		}
		
		public string getHelpComment()
		{
			return txtHelp.Text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When called from a finalizer, disposing is false and the managed container is left
			// alone.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddKeyDialog));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lstCategory = new System.Windows.Forms.ListBox();
			this.lblChooseCategory = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblType = new System.Windows.Forms.Label();
			this.gbxType = new System.Windows.Forms.GroupBox();
			this.radEnum = new System.Windows.Forms.RadioButton();
			this.radBool = new System.Windows.Forms.RadioButton();
			this.radInt = new System.Windows.Forms.RadioButton();
			this.radString = new System.Windows.Forms.RadioButton();
			this.txtAddCat = new System.Windows.Forms.TextBox();
			this.btnAddCat = new System.Windows.Forms.Button();
			this.lstValues = new System.Windows.Forms.ListBox();
			this.btnAddValue = new System.Windows.Forms.Button();
			this.txtAddValue = new System.Windows.Forms.TextBox();
			this.lblAddValue = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.txtHelp = new System.Windows.Forms.TextBox();
			this.lblHelp = new System.Windows.Forms.Label();
			this.lblRebuild = new System.Windows.Forms.Label();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.lblDisplayName = new System.Windows.Forms.Label();
			this.txtDisplayName = new System.Windows.Forms.TextBox();
			this.gbxType.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(274, 426);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 13;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.OKButton_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(396, 426);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 14;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.CancelButton_Click);
			//
			// lstCategory
			//
			this.lstCategory.FormattingEnabled = true;
			this.helpProvider1.SetHelpString(this.lstCategory, "Select a category for the new key to belong to.");
			this.lstCategory.Location = new System.Drawing.Point(28, 273);
			this.lstCategory.Name = "lstCategory";
			this.helpProvider1.SetShowHelp(this.lstCategory, true);
			this.lstCategory.Size = new System.Drawing.Size(194, 134);
			this.lstCategory.TabIndex = 9;
			//
			// lblChooseCategory
			//
			this.lblChooseCategory.AutoSize = true;
			this.helpProvider1.SetHelpString(this.lblChooseCategory, "Select a category for the new key to belong to. You can create a new category by typing a category name into the box below and clicking Add.");
			this.lblChooseCategory.Location = new System.Drawing.Point(25, 248);
			this.lblChooseCategory.Name = "lblChooseCategory";
			this.helpProvider1.SetShowHelp(this.lblChooseCategory, true);
			this.lblChooseCategory.Size = new System.Drawing.Size(197, 13);
			this.lblChooseCategory.TabIndex = 3;
			this.lblChooseCategory.Text = "Choose a category or create a new one:";
			//
			// lblName
			//
			this.lblName.AutoSize = true;
			this.helpProvider1.SetHelpString(this.lblName, "Enter a name for the new key.");
			this.lblName.Location = new System.Drawing.Point(12, 28);
			this.lblName.Name = "lblName";
			this.helpProvider1.SetShowHelp(this.lblName, true);
			this.lblName.Size = new System.Drawing.Size(59, 13);
			this.lblName.TabIndex = 4;
			this.lblName.Text = "Key Name:";
			//
			// txtName
			//
			this.helpProvider1.SetHelpString(this.txtName, "Enter a name for the new key.");
			this.txtName.Location = new System.Drawing.Point(77, 25);
			this.txtName.Name = "txtName";
			this.helpProvider1.SetShowHelp(this.txtName, true);
			this.txtName.Size = new System.Drawing.Size(128, 20);
			this.txtName.TabIndex = 0;
			//
			// lblType
			//
			this.lblType.AutoSize = true;
			this.helpProvider1.SetHelpString(this.lblType, "Select the type of values that are allowed for this key: string, integer, boolean" +
					", or custom enumeration.");
			this.lblType.Location = new System.Drawing.Point(25, 87);
			this.lblType.Name = "lblType";
			this.helpProvider1.SetShowHelp(this.lblType, true);
			this.lblType.Size = new System.Drawing.Size(34, 13);
			this.lblType.TabIndex = 6;
			this.lblType.Text = "Type:";
			//
			// gbxType
			//
			this.gbxType.Controls.Add(this.radEnum);
			this.gbxType.Controls.Add(this.radBool);
			this.gbxType.Controls.Add(this.radInt);
			this.gbxType.Controls.Add(this.radString);
			this.helpProvider1.SetHelpString(this.gbxType, "Select the type of values that are allowed for this key: string, integer, boolean" +
					", or custom enumeration.");
			this.gbxType.Location = new System.Drawing.Point(77, 73);
			this.gbxType.Name = "gbxType";
			this.helpProvider1.SetShowHelp(this.gbxType, true);
			this.gbxType.Size = new System.Drawing.Size(128, 117);
			this.gbxType.TabIndex = 7;
			this.gbxType.TabStop = false;
			//
			// radEnum
			//
			this.radEnum.AutoSize = true;
			this.radEnum.Location = new System.Drawing.Point(19, 83);
			this.radEnum.Name = "radEnum";
			this.radEnum.Size = new System.Drawing.Size(83, 17);
			this.radEnum.TabIndex = 5;
			this.radEnum.TabStop = true;
			this.radEnum.Text = "enumeration";
			this.radEnum.UseVisualStyleBackColor = true;
			this.radEnum.CheckedChanged += new System.EventHandler(this.OtherType_CheckedChanged);
			//
			// radBool
			//
			this.radBool.AutoSize = true;
			this.radBool.Location = new System.Drawing.Point(18, 60);
			this.radBool.Name = "radBool";
			this.radBool.Size = new System.Drawing.Size(63, 17);
			this.radBool.TabIndex = 4;
			this.radBool.TabStop = true;
			this.radBool.Text = "boolean";
			this.radBool.UseVisualStyleBackColor = true;
			//
			// radInt
			//
			this.radInt.AutoSize = true;
			this.radInt.Location = new System.Drawing.Point(18, 37);
			this.radInt.Name = "radInt";
			this.radInt.Size = new System.Drawing.Size(36, 17);
			this.radInt.TabIndex = 3;
			this.radInt.TabStop = true;
			this.radInt.Text = "int";
			this.radInt.UseVisualStyleBackColor = true;
			//
			// radString
			//
			this.radString.AutoSize = true;
			this.radString.Checked = true;
			this.radString.Location = new System.Drawing.Point(18, 14);
			this.radString.Name = "radString";
			this.radString.Size = new System.Drawing.Size(50, 17);
			this.radString.TabIndex = 2;
			this.radString.TabStop = true;
			this.radString.Text = "string";
			this.radString.UseVisualStyleBackColor = true;
			//
			// txtAddCat
			//
			this.helpProvider1.SetHelpString(this.txtAddCat, "To create a new category, type a category name in this box, then click Add.");
			this.txtAddCat.Location = new System.Drawing.Point(28, 429);
			this.txtAddCat.Name = "txtAddCat";
			this.helpProvider1.SetShowHelp(this.txtAddCat, true);
			this.txtAddCat.Size = new System.Drawing.Size(130, 20);
			this.txtAddCat.TabIndex = 10;
			//
			// btnAddCat
			//
			this.helpProvider1.SetHelpString(this.btnAddCat, "Adds a new category");
			this.btnAddCat.Location = new System.Drawing.Point(168, 426);
			this.btnAddCat.Name = "btnAddCat";
			this.helpProvider1.SetShowHelp(this.btnAddCat, true);
			this.btnAddCat.Size = new System.Drawing.Size(54, 23);
			this.btnAddCat.TabIndex = 11;
			this.btnAddCat.Text = "&Add";
			this.btnAddCat.UseVisualStyleBackColor = true;
			this.btnAddCat.Click += new System.EventHandler(this.AddButton_Click);
			//
			// lstValues
			//
			this.lstValues.FormattingEnabled = true;
			this.helpProvider1.SetHelpString(this.lstValues, "Type each possible key value into the box below and click Add.");
			this.lstValues.Location = new System.Drawing.Point(274, 95);
			this.lstValues.Name = "lstValues";
			this.helpProvider1.SetShowHelp(this.lstValues, true);
			this.lstValues.Size = new System.Drawing.Size(206, 95);
			this.lstValues.TabIndex = 6;
			this.lstValues.Visible = false;
			//
			// btnAddValue
			//
			this.helpProvider1.SetHelpString(this.btnAddValue, "Adds a new possible key value to this enumeration.");
			this.btnAddValue.Location = new System.Drawing.Point(419, 209);
			this.btnAddValue.Name = "btnAddValue";
			this.helpProvider1.SetShowHelp(this.btnAddValue, true);
			this.btnAddValue.Size = new System.Drawing.Size(61, 23);
			this.btnAddValue.TabIndex = 8;
			this.btnAddValue.Text = "Add";
			this.btnAddValue.UseVisualStyleBackColor = true;
			this.btnAddValue.Visible = false;
			this.btnAddValue.Click += new System.EventHandler(this.AddValueButton_Click);
			//
			// txtAddValue
			//
			this.helpProvider1.SetHelpString(this.txtAddValue, "Type each possible key value into the box and click Add.");
			this.txtAddValue.Location = new System.Drawing.Point(274, 209);
			this.txtAddValue.Name = "txtAddValue";
			this.helpProvider1.SetShowHelp(this.txtAddValue, true);
			this.txtAddValue.Size = new System.Drawing.Size(139, 20);
			this.txtAddValue.TabIndex = 7;
			this.txtAddValue.Visible = false;
			//
			// lblAddValue
			//
			this.lblAddValue.AutoSize = true;
			this.helpProvider1.SetHelpString(this.lblAddValue, "Type each possible key value into the box below and click Add.");
			this.lblAddValue.Location = new System.Drawing.Point(271, 73);
			this.lblAddValue.Name = "lblAddValue";
			this.helpProvider1.SetShowHelp(this.lblAddValue, true);
			this.lblAddValue.Size = new System.Drawing.Size(168, 13);
			this.lblAddValue.TabIndex = 13;
			this.lblAddValue.Text = "List all possible values for this key:";
			this.lblAddValue.Visible = false;
			//
			// errorProvider1
			//
			this.errorProvider1.ContainerControl = this;
			//
			// txtHelp
			//
			this.helpProvider1.SetHelpString(this.txtHelp, "Enter a helpful comment to be displayed in this key\'s tool tip and context-sensit" +
					"ive help in the web application management console.");
			this.txtHelp.Location = new System.Drawing.Point(274, 312);
			this.txtHelp.Multiline = true;
			this.txtHelp.Name = "txtHelp";
			this.helpProvider1.SetShowHelp(this.txtHelp, true);
			this.txtHelp.Size = new System.Drawing.Size(197, 71);
			this.txtHelp.TabIndex = 12;
			//
			// lblHelp
			//
			this.lblHelp.AutoSize = true;
			this.helpProvider1.SetHelpString(this.lblHelp, "Enter a helpful comment to be displayed in this key\'s tool tip and context-sensit" +
					"ive help in the web application management console.");
			this.lblHelp.Location = new System.Drawing.Point(271, 273);
			this.lblHelp.Name = "lblHelp";
			this.helpProvider1.SetShowHelp(this.lblHelp, true);
			this.lblHelp.Size = new System.Drawing.Size(203, 26);
			this.lblHelp.TabIndex = 15;
			this.lblHelp.Text = "Enter a descriptive comment to appear as\r\nthe tool tip text for this key:";
			//
			// lblRebuild
			//
			this.lblRebuild.AutoSize = true;
			this.lblRebuild.Location = new System.Drawing.Point(48, 477);
			this.lblRebuild.Name = "lblRebuild";
			this.lblRebuild.Size = new System.Drawing.Size(404, 13);
			this.lblRebuild.TabIndex = 16;
			this.lblRebuild.Text = "Please rebuild Meldanix.Applications.Web.Client in order for this change to take ef" +
					"fect.";
			//
			// lblDisplayName
			//
			this.lblDisplayName.AutoSize = true;
			this.lblDisplayName.Location = new System.Drawing.Point(271, 28);
			this.lblDisplayName.Name = "lblDisplayName";
			this.lblDisplayName.Size = new System.Drawing.Size(75, 13);
			this.lblDisplayName.TabIndex = 17;
			this.lblDisplayName.Text = "Display Name:";
			//
			// txtDisplayName
			//
			this.txtDisplayName.Location = new System.Drawing.Point(352, 25);
			this.txtDisplayName.Name = "txtDisplayName";
			this.txtDisplayName.Size = new System.Drawing.Size(128, 20);
			this.txtDisplayName.TabIndex = 1;
			//
			// AddKeyDialog
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(502, 499);
			this.Controls.Add(this.txtDisplayName);
			this.Controls.Add(this.lblDisplayName);
			this.Controls.Add(this.lblRebuild);
			this.Controls.Add(this.lblHelp);
			this.Controls.Add(this.txtHelp);
			this.Controls.Add(this.lblAddValue);
			this.Controls.Add(this.btnAddValue);
			this.Controls.Add(this.txtAddValue);
			this.Controls.Add(this.lstValues);
			this.Controls.Add(this.btnAddCat);
			this.Controls.Add(this.txtAddCat);
			this.Controls.Add(this.gbxType);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblChooseCategory);
			this.Controls.Add(this.lstCategory);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddKeyDialog";
			this.Text = "Add a Key";
			this.gbxType.ResumeLayout(false);
			this.gbxType.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
