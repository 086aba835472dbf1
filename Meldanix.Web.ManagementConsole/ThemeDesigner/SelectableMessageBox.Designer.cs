using System.Windows.Forms;
namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
	partial class SelectableMessageBox
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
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
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.btnCopy = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtMessage
			// 
			this.txtMessage.Location = new System.Drawing.Point( 12, 12 );
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.ReadOnly = true;
			this.txtMessage.Size = new System.Drawing.Size( 413, 163 );
			this.txtMessage.TabIndex = 2;
			// 
			// btnCopy
			// 
			this.btnCopy.Location = new System.Drawing.Point( 76, 197 );
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size( 102, 23 );
			this.btnCopy.TabIndex = 0;
			this.btnCopy.Text = "&Copy Link";
			this.btnCopy.UseVisualStyleBackColor = true;
			this.btnCopy.Click += new System.EventHandler( this.btnCopy_Click );
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point( 258, 197 );
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size( 102, 23 );
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
			// 
			// SelectableMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 437, 231 );
			this.Controls.Add( this.btnOK );
			this.Controls.Add( this.btnCopy );
			this.Controls.Add( this.txtMessage );
			this.Font = new System.Drawing.Font("Tahoma", 9.75F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectableMessageBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Theme Saved Successfully";
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox txtMessage;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Button btnOK;
	}
}
