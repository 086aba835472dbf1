/*
 * Base combo box for the font editors of one theme part. Its UpdateFontTextBox handler reads the
 * size and family pickers for that part by name and writes them into the part's text field as one
 * font value. Subclasses fill in the items and attach the handler.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    public class FontDropDown : ComboBox
    {
        protected Panel themePanel = null;
        protected ThemePart associatedTheme = null;

        public FontDropDown( string name, Panel themePanel, ThemePart theme, int xPos, int yPos )
        {
            this.themePanel = themePanel;
            this.associatedTheme = theme;

            this.Name = name;
            this.Location = new Point( xPos, yPos );
            this.Font = new Font( themePanel.Font, FontStyle.Regular );
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.TabStop = false;
        }

        /// <summary>
        /// The family is wrapped in double quotes after the size, so "12px" and "Times New Roman"
        /// give 12px "Times New Roman". A picker that is not found adds an empty string in its
        /// place.
        /// </summary>
        protected void UpdateFontTextBox( object sender, System.EventArgs e )
        {
            string fontSize = GetComboBoxSelection( "cbFontSize" + associatedTheme.ThemePartType.ToString() );
            string fontFamily = GetComboBoxSelection( "cbFontFamily" + associatedTheme.ThemePartType.ToString() );

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append( fontSize );
            builder.Append( " \"" );
            builder.Append( fontFamily );
            builder.Append( "\"" );

            associatedTheme.TextField.Text = builder.ToString();
        }

        private string GetComboBoxSelection( string comboboxName )
        {
            string result = string.Empty;

            // Passing true also searches nested child controls, and only the first match is read.
            var controlArray = themePanel.Controls.Find( comboboxName, true );
            if( controlArray.Length > 0 )
            {
                var cb = controlArray[0] as ComboBox;
                if( cb != null )
                {
                    result = cb.Text;
                }
            }
            return result;
        }
    }
}
