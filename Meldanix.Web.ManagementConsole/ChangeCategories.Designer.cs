namespace Meldanix.Web.ManagementConsole
{
    partial class ChangeCategories
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.ComboBox lstMoveFrom;
        private System.Windows.Forms.Label lblFromCat;
        private System.Windows.Forms.ListBox lstKey;
        private System.Windows.Forms.Label lblKey;
        private System.Windows.Forms.Label lblToCat;
        private System.Windows.Forms.ComboBox lstMoveTo;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblNewCat;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label lblRebuild;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Label lblName;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeCategories));
            this.lblInstructions = new System.Windows.Forms.Label();
            this.lstMoveFrom = new System.Windows.Forms.ComboBox();
            this.lblFromCat = new System.Windows.Forms.Label();
            this.lstKey = new System.Windows.Forms.ListBox();
            this.lblKey = new System.Windows.Forms.Label();
            this.lblToCat = new System.Windows.Forms.Label();
            this.lstMoveTo = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblNewCat = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lblRebuild = new System.Windows.Forms.Label();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.lblName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(65, 9);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(313, 32);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "Select a key by finding its current category,\r\nthen select the category you would" +
    " like to move it to.";
            this.lblInstructions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lstMoveFrom
            // 
            this.lstMoveFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstMoveFrom.FormattingEnabled = true;
            this.helpProvider1.SetHelpString(this.lstMoveFrom, "Select the old key category.");
            this.lstMoveFrom.Location = new System.Drawing.Point(15, 91);
            this.lstMoveFrom.Name = "lstMoveFrom";
            this.helpProvider1.SetShowHelp(this.lstMoveFrom, true);
            this.lstMoveFrom.Size = new System.Drawing.Size(148, 21);
            this.lstMoveFrom.TabIndex = 0;
            this.lstMoveFrom.SelectedIndexChanged += new System.EventHandler(this.categoryDropDown_SelectedIndexChanged);
            // 
            // lblFromCat
            // 
            this.lblFromCat.AutoSize = true;
            this.helpProvider1.SetHelpString(this.lblFromCat, "Select the old key category.");
            this.lblFromCat.Location = new System.Drawing.Point(12, 65);
            this.lblFromCat.Name = "lblFromCat";
            this.helpProvider1.SetShowHelp(this.lblFromCat, true);
            this.lblFromCat.Size = new System.Drawing.Size(63, 13);
            this.lblFromCat.TabIndex = 2;
            this.lblFromCat.Text = "Move From:";
            // 
            // lstKey
            // 
            this.lstKey.FormattingEnabled = true;
            this.helpProvider1.SetHelpString(this.lstKey, "Select the key to be moved.");
            this.lstKey.Location = new System.Drawing.Point(15, 167);
            this.lstKey.Name = "lstKey";
            this.helpProvider1.SetShowHelp(this.lstKey, true);
            this.lstKey.Size = new System.Drawing.Size(148, 108);
            this.lstKey.TabIndex = 1;
            // 
            // lblKey
            // 
            this.lblKey.AutoSize = true;
            this.helpProvider1.SetHelpString(this.lblKey, "Select the key to be moved.");
            this.lblKey.Location = new System.Drawing.Point(21, 142);
            this.lblKey.Name = "lblKey";
            this.helpProvider1.SetShowHelp(this.lblKey, true);
            this.lblKey.Size = new System.Drawing.Size(28, 13);
            this.lblKey.TabIndex = 4;
            this.lblKey.Text = "Key:";
            // 
            // lblToCat
            // 
            this.lblToCat.AutoSize = true;
            this.helpProvider1.SetHelpString(this.lblToCat, "Select the new key category.");
            this.lblToCat.Location = new System.Drawing.Point(211, 65);
            this.lblToCat.Name = "lblToCat";
            this.helpProvider1.SetShowHelp(this.lblToCat, true);
            this.lblToCat.Size = new System.Drawing.Size(53, 13);
            this.lblToCat.TabIndex = 5;
            this.lblToCat.Text = "Move To:";
            // 
            // lstMoveTo
            // 
            this.lstMoveTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstMoveTo.FormattingEnabled = true;
            this.helpProvider1.SetHelpString(this.lstMoveTo, "Select the new key category.");
            this.lstMoveTo.Location = new System.Drawing.Point(214, 91);
            this.lstMoveTo.Name = "lstMoveTo";
            this.helpProvider1.SetShowHelp(this.lstMoveTo, true);
            this.lstMoveTo.Size = new System.Drawing.Size(148, 21);
            this.lstMoveTo.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(88, 293);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(225, 293);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // lblNewCat
            // 
            this.lblNewCat.AutoSize = true;
            this.helpProvider1.SetHelpString(this.lblNewCat, "You can create a new category by typing the category name below and clicking the " +
        "Add button.");
            this.lblNewCat.Location = new System.Drawing.Point(210, 142);
            this.lblNewCat.Name = "lblNewCat";
            this.helpProvider1.SetShowHelp(this.lblNewCat, true);
            this.lblNewCat.Size = new System.Drawing.Size(120, 13);
            this.lblNewCat.TabIndex = 9;
            this.lblNewCat.Text = "Create a New Category:";
            // 
            // txtName
            // 
            this.helpProvider1.SetHelpString(this.txtName, "You can create a new category by typing the category name here and clicking the A" +
        "dd button.");
            this.txtName.Location = new System.Drawing.Point(255, 167);
            this.txtName.Name = "txtName";
            this.helpProvider1.SetShowHelp(this.txtName, true);
            this.txtName.Size = new System.Drawing.Size(148, 20);
            this.txtName.TabIndex = 3;
            // 
            // btnAdd
            // 
            this.helpProvider1.SetHelpString(this.btnAdd, "Adds a new category to the Move To drop-down menu.");
            this.btnAdd.Location = new System.Drawing.Point(255, 203);
            this.btnAdd.Name = "btnAdd";
            this.helpProvider1.SetShowHelp(this.btnAdd, true);
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "&Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.AddBtn_Click);
            // 
            // lblRebuild
            // 
            this.lblRebuild.AutoSize = true;
            this.lblRebuild.Location = new System.Drawing.Point(12, 334);
            this.lblRebuild.Name = "lblRebuild";
            this.lblRebuild.Size = new System.Drawing.Size(404, 13);
            this.lblRebuild.TabIndex = 17;
            this.lblRebuild.Text = "Please rebuild Meldanix.Applications.Web.Client in order for this change to take ef" +
    "fect.";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(211, 170);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 18;
            this.lblName.Text = "Name:";
            // 
            // ChangeCategories
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 357);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblRebuild);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblNewCat);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstMoveTo);
            this.Controls.Add(this.lblToCat);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.lstKey);
            this.Controls.Add(this.lblFromCat);
            this.Controls.Add(this.lstMoveFrom);
            this.Controls.Add(this.lblInstructions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeCategories";
            this.Text = "Change Categories";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
