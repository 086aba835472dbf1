/*
 * A fixed dialog with no control box that shows a localized wait message from Localize.GetString
 * in place of the designer's English text, and switches the cursor to a wait cursor once the form
 * loads.
 */
using System;
using System.Windows.Forms;


namespace Meldanix.Web.ManagementConsole
{
    public class CopyAppProgress : System.Windows.Forms.Form
    {
        System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblProgress;

        public CopyAppProgress()
        {
            // InitializeComponent must run first because it creates lblProgress; setting its text
            // before this would throw a NullReferenceException.
            InitializeComponent();
        
            this.Text = Localize.GetString("STR_RC_COPY_APPLICATION");
            
            lblProgress.Text = Localize.GetString("STR_RC_COPYINGAPP_PLEASEWAIT");
        }

        private void DuplicationProgress_Load(object sender, EventArgs e)
        {
            // Nothing in this form sets the cursor back, so it stays a wait cursor for as long as
            // the form is shown.
            this.Cursor = Cursors.WaitCursor;
        }


        #region Code: Boilerplate

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblProgress = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblProgress
            // 
            this.lblProgress.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgress.Location = new System.Drawing.Point(2, 9);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(353, 62);
            this.lblProgress.TabIndex = 0;
            this.lblProgress.Text = "Copying application. Please wait.";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CopyAppProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 78);
            this.ControlBox = false;
            this.Controls.Add(this.lblProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DuplicationProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Copy Application";
            this.Load += new System.EventHandler(this.DuplicationProgress_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
