using System;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.Identity_Provider
{
    partial class TrustedClients
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.trustedClientsList = new System.Windows.Forms.ListBox();
            this.lblTrustedClients = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.groupTrustedClients = new System.Windows.Forms.GroupBox();
            this.txtTCDesc = new System.Windows.Forms.TextBox();
            this.txtTCFindValue = new System.Windows.Forms.TextBox();
            this.cbTCFindType = new System.Windows.Forms.ComboBox();
            this.cbTCStoreName = new System.Windows.Forms.ComboBox();
            this.cbTCStoreLocation = new System.Windows.Forms.ComboBox();
            this.lblTCDesc = new System.Windows.Forms.Label();
            this.lblTCFindValue = new System.Windows.Forms.Label();
            this.lblTCFindType = new System.Windows.Forms.Label();
            this.lblTCStoreName = new System.Windows.Forms.Label();
            this.lblTCStoreLocation = new System.Windows.Forms.Label();
            this.chkTrustMode = new System.Windows.Forms.CheckBox();
            this.groupTrustedClients.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(54, 378);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 7;
            this.btnAdd.Text = "&Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Enabled = false;
            this.btnRemove.Location = new System.Drawing.Point(167, 378);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 8;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // trustedClientsList
            // 
            this.trustedClientsList.FormattingEnabled = true;
            this.trustedClientsList.Location = new System.Drawing.Point(15, 66);
            this.trustedClientsList.Name = "trustedClientsList";
            this.trustedClientsList.Size = new System.Drawing.Size(268, 290);
            this.trustedClientsList.TabIndex = 1;
            this.trustedClientsList.SelectedIndexChanged += new System.EventHandler(this.trustedClientsList_SelectedIndexChanged);
            //
            // lblTrustedClients
            // 
            this.lblTrustedClients.AutoSize = true;
            this.lblTrustedClients.Location = new System.Drawing.Point(12, 50);
            this.lblTrustedClients.Name = "lblTrustedClients";
            this.lblTrustedClients.Size = new System.Drawing.Size(77, 13);
            this.lblTrustedClients.TabIndex = 0;
            this.lblTrustedClients.Text = "Trusted Clients";
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(410, 377);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 14;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(516, 377);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 15;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // groupTrustedClients
            // 
            this.groupTrustedClients.Controls.Add(this.txtTCDesc);
            this.groupTrustedClients.Controls.Add(this.txtTCFindValue);
            this.groupTrustedClients.Controls.Add(this.cbTCFindType);
            this.groupTrustedClients.Controls.Add(this.cbTCStoreName);
            this.groupTrustedClients.Controls.Add(this.cbTCStoreLocation);
            this.groupTrustedClients.Controls.Add(this.lblTCDesc);
            this.groupTrustedClients.Controls.Add(this.lblTCFindValue);
            this.groupTrustedClients.Controls.Add(this.lblTCFindType);
            this.groupTrustedClients.Controls.Add(this.lblTCStoreName);
            this.groupTrustedClients.Controls.Add(this.lblTCStoreLocation);
            this.groupTrustedClients.Location = new System.Drawing.Point(322, 66);
            this.groupTrustedClients.Name = "groupTrustedClients";
            this.groupTrustedClients.Size = new System.Drawing.Size(269, 293);
            this.groupTrustedClients.TabIndex = 10;
            this.groupTrustedClients.TabStop = false;
            this.groupTrustedClients.Text = "Trusted Clients";
            // 
            // txtTCDesc
            // 
            this.txtTCDesc.Enabled = false;
            this.txtTCDesc.Location = new System.Drawing.Point(18, 258);
            this.txtTCDesc.Name = "txtTCDesc";
            this.txtTCDesc.Size = new System.Drawing.Size(232, 20);
            this.txtTCDesc.TabIndex = 13;
            this.txtTCDesc.TextChanged += new System.EventHandler(this.txtTCDesc_TextChanged);
            // 
            // txtTCFindValue
            // 
            this.txtTCFindValue.Enabled = false;
            this.txtTCFindValue.Location = new System.Drawing.Point(18, 209);
            this.txtTCFindValue.Name = "txtTCFindValue";
            this.txtTCFindValue.Size = new System.Drawing.Size(232, 20);
            this.txtTCFindValue.TabIndex = 12;
            this.txtTCFindValue.TextChanged += new System.EventHandler(this.txtTCFindValue_TextChanged);
            // 
            // cbTCFindType
            // 
            this.cbTCFindType.DisplayMember = "Name";
            this.cbTCFindType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTCFindType.Enabled = false;
            this.cbTCFindType.FormattingEnabled = true;
            this.cbTCFindType.Location = new System.Drawing.Point(18, 157);
            this.cbTCFindType.Name = "cbTCFindType";
            this.cbTCFindType.Size = new System.Drawing.Size(232, 21);
            this.cbTCFindType.TabIndex = 11;
            this.cbTCFindType.ValueMember = "Value";
            this.cbTCFindType.SelectedIndexChanged += new System.EventHandler(this.cbTCFindType_SelectedIndexChanged);
            // 
            // cbTCStoreName
            // 
            this.cbTCStoreName.DisplayMember = "Name";
            this.cbTCStoreName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTCStoreName.Enabled = false;
            this.cbTCStoreName.FormattingEnabled = true;
            this.cbTCStoreName.Location = new System.Drawing.Point(18, 099);
            this.cbTCStoreName.Name = "cbTCStoreName";
            this.cbTCStoreName.Size = new System.Drawing.Size(232, 21);
            this.cbTCStoreName.TabIndex = 10;
            this.cbTCStoreName.ValueMember = "Value";
            this.cbTCStoreName.SelectedIndexChanged += new System.EventHandler(this.cbTCStoreName_SelectedIndexChanged);
            // 
            // cbTCStoreLocation
            // 
            this.cbTCStoreLocation.DisplayMember = "Name";
            this.cbTCStoreLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTCStoreLocation.Enabled = false;
            this.cbTCStoreLocation.FormattingEnabled = true;
            this.cbTCStoreLocation.Location = new System.Drawing.Point(18, 45);
            this.cbTCStoreLocation.Name = "cbTCStoreLocation";
            this.cbTCStoreLocation.Size = new System.Drawing.Size(232, 21);
            this.cbTCStoreLocation.TabIndex = 9;
            this.cbTCStoreLocation.ValueMember = "Value";
            this.cbTCStoreLocation.SelectedIndexChanged += new System.EventHandler(this.cbTCStoreLocation_SelectedIndexChanged);
            // 
            // lblTCDesc
            // 
            this.lblTCDesc.AutoSize = true;
            this.lblTCDesc.Location = new System.Drawing.Point(15, 242);
            this.lblTCDesc.Name = "lblTCDesc";
            this.lblTCDesc.Size = new System.Drawing.Size(60, 13);
            this.lblTCDesc.TabIndex = 14;
            this.lblTCDesc.Text = "Description";
            // 
            // lblTCFindValue
            // 
            this.lblTCFindValue.AutoSize = true;
            this.lblTCFindValue.Location = new System.Drawing.Point(15, 191);
            this.lblTCFindValue.Name = "lblTCFindValue";
            this.lblTCFindValue.Size = new System.Drawing.Size(57, 13);
            this.lblTCFindValue.TabIndex = 12;
            this.lblTCFindValue.Text = "Find Value";
            // 
            // lblTCFindType
            // 
            this.lblTCFindType.AutoSize = true;
            this.lblTCFindType.Location = new System.Drawing.Point(15, 137);
            this.lblTCFindType.Name = "lblTCFindType";
            this.lblTCFindType.Size = new System.Drawing.Size(54, 13);
            this.lblTCFindType.TabIndex = 10;
            this.lblTCFindType.Text = "Find Type";
            // 
            // lblTCStoreName
            // 
            this.lblTCStoreName.AutoSize = true;
            this.lblTCStoreName.Location = new System.Drawing.Point(15, 83);
            this.lblTCStoreName.Name = "lblTCStoreName";
            this.lblTCStoreName.Size = new System.Drawing.Size(63, 13);
            this.lblTCStoreName.TabIndex = 8;
            this.lblTCStoreName.Text = "Store Name";
            // 
            // lblTCStoreLocation
            // 
            this.lblTCStoreLocation.AutoSize = true;
            this.lblTCStoreLocation.Location = new System.Drawing.Point(15, 29);
            this.lblTCStoreLocation.Name = "lblTCStoreLocation";
            this.lblTCStoreLocation.Size = new System.Drawing.Size(76, 13);
            this.lblTCStoreLocation.TabIndex = 6;
            this.lblTCStoreLocation.Text = "Store Location";
            // 
            // chkTrustMode
            // 
            this.chkTrustMode.AutoSize = true;
            this.chkTrustMode.Checked = true;
            this.chkTrustMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTrustMode.Location = new System.Drawing.Point(15, 12);
            this.chkTrustMode.Name = "chkTrustMode";
            this.chkTrustMode.Size = new System.Drawing.Size(80, 17);
            this.chkTrustMode.TabIndex = 17;
            this.chkTrustMode.Text = "Trust Mode";
            this.chkTrustMode.UseVisualStyleBackColor = true;
            this.chkTrustMode.CheckedChanged += new System.EventHandler(this.chkTrustMode_CheckedChanged);
            // 
            // TrustedClients
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(609, 412);
            this.Controls.Add(this.chkTrustMode);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.groupTrustedClients);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.trustedClientsList);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblTrustedClients);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrustedClients";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Trusted Certificates";
            this.FormClosing += new FormClosingEventHandler(this.TrustedClients_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TrustedClients_Unload);
            this.groupTrustedClients.ResumeLayout(false);
            this.groupTrustedClients.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private ToolTip trustModeTooltip;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ListBox trustedClientsList;
        private System.Windows.Forms.Label lblTrustedClients;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.GroupBox groupTrustedClients;
        private System.Windows.Forms.TextBox txtTCDesc;
        private System.Windows.Forms.TextBox txtTCFindValue;
        private System.Windows.Forms.ComboBox cbTCFindType;
        private System.Windows.Forms.ComboBox cbTCStoreName;
        private System.Windows.Forms.ComboBox cbTCStoreLocation;
        private System.Windows.Forms.Label lblTCDesc;
        private System.Windows.Forms.Label lblTCFindValue;
        private System.Windows.Forms.Label lblTCFindType;
        private System.Windows.Forms.Label lblTCStoreName;
        private System.Windows.Forms.Label lblTCStoreLocation;
        private System.Windows.Forms.CheckBox chkTrustMode;
    }
}
